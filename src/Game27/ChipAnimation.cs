/*
 * Moves one pooled chip sprite from a start point to a target with Vector3.SmoothDamp each frame,
 * then hides it, calls the optional finish callback and hands itself back to ChipAnimationMag.
 * init must run before playFly, since it caches the transform and sprite.
 */
using UnityEngine;

namespace Game27
{
    public class ChipAnimation : MonoBehaviour
    {
        private ChipAnimationMag	m_Mother;
        private UISprite			m_Sprite;
        private Transform			m_transChip;
        private Vector3				m_posTarget;

        private float				m_fSmoothTime = 0.1f;

        private Vector3				m_velovity = Vector3.zero;

        private bool				m_bPlayFly;

        private ChipAnimationMag.voidFlyFinished m_voidFlyFinished;

        private int m_nBetAreaIndex;
        private int m_nSelectChipValue;

        public void init(ChipAnimationMag mother)
        {
            m_Mother = mother;

            m_transChip = transform;

            m_Sprite = m_transChip.GetComponent<UISprite>();

            m_Sprite.alpha = 0;
        }

        private bool m_bFlyToWin;

        // Update is called once per frame
        void Update()
        {
            if (m_bPlayFly)
            {
                if (m_bFlyToWin)
                {
                    // Win flights start fading once within 0.2 of the target, losing 0.1 alpha per
                    // frame, and finish when alpha reaches 0; other flights finish within 0.05.
                    if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.2f)
                    {
                        m_Sprite.alpha -= 0.1f;

                        if (m_Sprite.alpha <= 0)
                            finished();
                    }
                }
                else
                {
                    if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.05f)
                        finished();
                }

                // Runs after the distance check, so the chip still moves on the frame it finishes.
                m_transChip.position = Vector3.SmoothDamp(m_transChip.position, m_posTarget, ref m_velovity, m_fSmoothTime);
            }

        }

        public void playFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, ChipAnimationMag.voidFlyFinished flyFinished = null)
        {
            m_nBetAreaIndex = betAreaIndex;
            m_nSelectChipValue = chipValue;

            // Picks the sprite by matching chipValue against Game27Main's chip values, reached
            // through ChipAnimationMag and BetArea; if none match, the previous sprite name stays.
            if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[0])
            {
                m_Sprite.spriteName = "c1";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[1])
            {
                m_Sprite.spriteName = "c2";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[2])
            {
                m_Sprite.spriteName = "c3";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[3])
            {
                m_Sprite.spriteName = "c4";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[4])
            {
                m_Sprite.spriteName = "c5";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_nChipValue[5])
            {
                m_Sprite.spriteName = "c6";
            }

            m_transChip.position = init;
            m_posTarget = target;

            m_Sprite.alpha = 1;
            // Win flights use a 0.3 smooth time instead of 0.1, so they travel more slowly.
            m_fSmoothTime = flyToWin ? 0.3f : 0.1f;
            m_bFlyToWin = flyToWin;
            m_bPlayFly = true;

            m_voidFlyFinished = flyFinished;
        }

        private void finished()
        {
            m_Sprite.alpha = 0;

            m_bPlayFly = false;

            if (m_voidFlyFinished != null)
            {
                m_voidFlyFinished(m_nBetAreaIndex, m_nSelectChipValue);

                // Cleared so the callback fires at most once per flight.
                m_voidFlyFinished = null;
            }
                

            // Returns to the pool last; the next showAndFly may reuse this object.
            m_Mother.recovery(this.gameObject);
        }
    }
}
