/*
 * Wraps one catch-icon prefab instance. setPlay points its TweenTransform at a target transform
 * and picks the icon sprite; tick then fades the widget in and starts the tween, whose finish
 * callback the owner counts.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CMonsCatchUnit
    {
        public UIWidget m_widget;
        public Transform m_tm;
        public TweenTransform m_tweenTm;
        public UISprite m_spriteIcon;

        private int m_iAniType;

        public CMonsCatchUnit(GameObject obj)
        {
            m_widget = obj.GetComponent<UIWidget>();
            m_spriteIcon = obj.transform.GetChild(1).GetComponent<UISprite>();
            m_tweenTm = obj.GetComponent<TweenTransform>();
            m_tm = obj.transform;
            m_widget.alpha = 0.0f;
        }

        public void setPlay(Transform tmEnd, int iconIndex)
        {
            m_tweenTm.to = tmEnd;
            m_spriteIcon.spriteName = "iconBonus_0" + iconIndex.ToString();
            m_tweenTm.ResetToBeginning();
            m_iAniType = 1;
        }

        public void tick()
        {
            if (m_iAniType == 0)
                return;

            if (m_iAniType == 1)
            {
                m_widget.alpha += 0.05f;
                // At 0.05 per tick the fade takes six ticks to reach 0.3; the tween then takes
                // over and the unit stops responding to tick.
                if (m_widget.alpha >= 0.3f)
                {
                    m_tweenTm.Play(true);
                    m_iAniType = 0;
                }
            }
        }


    }
}
