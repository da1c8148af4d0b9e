/*
 * CVSCatchUnit wraps a unit made of an orb, an icon animation, a burst animation and a CLoseFuZhou
 * child. updateShack jitters the unit and scales the orb by a power value, and it stops when the
 * power reaches 1. updateMove pulls the unit from its base toward the parent origin while spinning
 * it. CLoseFuZhou moves its upper and lower sprites apart by one unit per call and fades out
 * during the second half of its time.
 */
namespace Dalnetia
{
    using UnityEngine;

    public class CVSCatchUnit
    {
        public Transform m_tm;

        public UIWidget m_widget;

        public UIWidget m_widgetBall;

        public UISprite m_spriteIcon;

        public CSpriteAni m_aniBurst;

        public CLoseFuZhou m_loseFuZhou;

        //------------------------------------------

        bool m_bAction;

        CSpriteAni m_aniBoss;

        Transform m_tmBall;

        Transform m_tmLoseFuZhou;

        Vector2 m_v2Base;

        Vector2 m_v2ActionPos;

        Vector2 m_v2Scale;

        //================================================================================

        public CVSCatchUnit(GameObject obj)
        {
            m_tm = obj.transform;

            m_widget = obj.GetComponent<UIWidget>();

            m_widgetBall = m_tm.FindChild("SpriteOrb").GetComponent<UIWidget>();

            m_spriteIcon = m_tm.FindChild("SpriteIcon").GetComponent<UISprite>();

            m_aniBurst = m_tm.FindChild("SpriteBurst").GetComponent<CSpriteAni>();

            m_aniBoss = m_spriteIcon.GetComponent<CSpriteAni>();

            m_v2Scale = Vector2.one;
            
            m_tmBall = m_widgetBall.transform;

            m_tmLoseFuZhou = m_tm.FindChild("loseFuZhou");

            m_loseFuZhou = new CLoseFuZhou(m_tmLoseFuZhou.gameObject);
            // The lose effect stays invisible until setShack makes it opaque.
            m_loseFuZhou.m_widget.alpha = 0;

            // Resting position: updateShack returns to it, and updateMove interpolates from it.
            m_v2Base = m_tm.localPosition;
        }

        public void playIcon()
        {
            m_aniBoss.setPlay();
        }

        public void setShack()
        {
            m_bAction = true;

            m_loseFuZhou.m_widget.alpha = 1;
        }

        public void updateShack(float fPower)
        {
            if (m_bAction == false) { return; }

            // Power of exactly 1 ends the shake at the base position, which leaves the orb at
            // scale 1.25.
            if (fPower == 1)
            {
                m_tm.localPosition = m_v2Base;
                m_bAction = false;
            }
            else
            {
                // The integer Random.Range overload returns −5 to 4, scaled by power; for example,
                // at 0.4 the offset is −2 to 1.6.
                m_v2ActionPos.x = m_v2Base.x + UnityEngine.Random.Range(-5, 5) * fPower;
                m_v2ActionPos.y = m_v2Base.y + UnityEngine.Random.Range(-5, 5) * fPower;

                m_tm.localPosition = m_v2ActionPos;
            }

            m_v2Scale.x = fPower;
            m_v2Scale.y = fPower;

            // Orb scale is power × 1.25 and is applied even on the call that ends the shake.
            m_tmBall.localScale = m_v2Scale * 1.25f;          
        }

        public void updateMove(float fTime)
        {
            // Linear from the base at fTime 0 to the origin at 1; at fTime 0.5 the unit sits at
            // half its base position.
            m_v2ActionPos.x = (1 - fTime) * m_v2Base.x;
            m_v2ActionPos.y = (1 - fTime) * m_v2Base.y;

            m_tm.localPosition = m_v2ActionPos;

            // Spins 5 degrees per call, independent of fTime.
            m_tm.Rotate(Vector3.back * 5);
        }
    }

    //================================================================================
    //================================================================================
    //================================================================================


    //敗北フゾロ

    public class CLoseFuZhou
    {
        /// <summary>
        /// Its alpha controls the whole lose effect.
        /// </summary>
        public UIWidget m_widget;

        Transform m_tmFuZhouUp;

        Transform m_tmFuZhouDown;

        /// <summary>
        /// Captured at construction and advanced on every updateLoseAni call, and never reset.
        /// </summary>
        Vector2 m_v2Up;

        Vector2 m_v2Down;

        //================================================================================

        public CLoseFuZhou(GameObject obj)
        { 
            m_widget = obj.GetComponent<UIWidget>();

            m_tmFuZhouUp = obj.transform.FindChild("SpriteFuZhouUp").transform;

            m_tmFuZhouDown = obj.transform.FindChild("SpriteFuZhouDown").transform;

            m_v2Up = m_tmFuZhouUp.localPosition;
            m_v2Down = m_tmFuZhouDown.localPosition;
        }
    
        public void updateLoseAni(float fTime)
        {
            //透明度
            if (fTime >= 0.5f)
            {
                // Alpha goes from 1 at fTime 0.5 to 0 at fTime 1, so 0.75 gives 0.5; before 0.5 it
                // is left unchanged.
                m_widget.alpha = 2 * (1 - fTime);
            }

            //フゾロ
            m_v2Up.x -= 1;
            // One unit per call regardless of fTime, so the two sprites separate by 2 per call.
            m_v2Down.x += 1;

            m_tmFuZhouUp.localPosition = m_v2Up;
            m_tmFuZhouDown.localPosition = m_v2Down;
        }
    }
}
