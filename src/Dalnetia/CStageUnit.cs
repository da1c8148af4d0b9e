/*
 * Wraps one stage cell, which has a reel sprite animation and a two-digit count display. Its
 * animation steps are driven from outside, once per frame, through updateShack, updateNumShow and
 * updateReset. Each step runs only while the shared m_bAction flag is set, and that flag is raised
 * by setShack, setNumShow or reset. Because all three share one flag, only one phase's update
 * should be driven at a time.
 */
namespace Dalnetia
{
    using UnityEngine;
    
    public class CStageUnit
    {       
        /// <summary>
        /// setNumShow displays it as up to two digits.
        /// </summary>
        public int m_iCount;                //件数

        //--------------------------------------------------

        Transform m_tm;

        CSpriteAni m_aniReel;
        
        UISprite m_spriteReel;

        UIWidget m_widgetNum;

        UISprite[] m_arySpriteNum = new UISprite[2];

        /// <summary>
        /// Resting local position captured at construction; the shake offsets from it and returns
        /// to it.
        /// </summary>
        Vector2 m_v2Base;

        Vector2 m_v2Shack;

        //------------------------------------------

        bool m_bAction;

        float m_fMoveX;

        float m_fMoveY;

        //--------------------------------------------------

        public CStageUnit(GameObject obj)
        {
            m_tm = obj.transform;

            m_aniReel = m_tm.FindChild("SpriteReel").GetComponent<CSpriteAni>();

            m_spriteReel = m_aniReel.GetComponent<UISprite>();

            m_widgetNum = m_tm.FindChild("StageNum").GetComponent<UIWidget>();

            m_arySpriteNum[0] = m_widgetNum.transform.FindChild("SpriteNum0").GetComponent<UISprite>();

            m_arySpriteNum[1] = m_widgetNum.transform.FindChild("SpriteNum1").GetComponent<UISprite>();

            m_v2Base = m_tm.localPosition;
        }

        public void reset()
        {
            // Only a unit that held a count is flagged for the updateReset fade; the count is
            // cleared either way.
            if (m_iCount > 0)
            {
                m_bAction = true;
            }

            m_iCount = 0;
        }

        //回数揺れる演算
        public void setShack(float x, float y)
        {
            m_fMoveX = x;
            m_fMoveY = y;
            m_bAction = true;
            m_aniReel.setPlay();
            // The reel sprite is hidden here, and updateShack fades it back in as 1 − fPower.
            m_spriteReel.alpha = 0;
        }

        public void updateShack(float fPower)
        {
            if (m_bAction == false) { return; }

            // The shake ends only when fPower is exactly 0, which restores the base position and
            // full alpha and clears the flag.
            if (fPower == 0)
            {
                m_tm.localPosition = m_v2Base;
                m_spriteReel.alpha = 1;
                m_bAction = false;
            }
            else
            {
                // The offset is random within ±m_fMoveX scaled by fPower; for example, a range of
                // 10 at power 0.5 gives up to ±5.
                m_v2Shack.x = m_v2Base.x + UnityEngine.Random.Range(-m_fMoveX, m_fMoveX) * fPower;
                m_v2Shack.y = m_v2Base.y + UnityEngine.Random.Range(-m_fMoveY, m_fMoveY) * fPower;

                m_spriteReel.alpha = 1 - fPower;

                m_tm.localPosition = m_v2Shack;
            }
        }

        //回数表示
        public void setNumShow()
        {
            m_bAction = true;
            m_widgetNum.gameObject.SetActive(true);
            m_widgetNum.alpha = 0;

            // A single digit uses the first sprite and hides the second; for example, 23 sets
            // "fs_num_2" and "fs_num_3".
            if (m_iCount < 10)
            {
                m_arySpriteNum[0].spriteName = "fs_num_" + m_iCount.ToString();
                m_arySpriteNum[1].alpha = 0;
            }
            else
            {
                m_arySpriteNum[0].spriteName = "fs_num_" + (m_iCount / 10);
                m_arySpriteNum[1].spriteName = "fs_num_" + (m_iCount % 10);
                m_arySpriteNum[1].alpha = 1;
            }
        }

        public void updateNumShow()
        {
            if (m_bAction == false) { return; }

            m_widgetNum.alpha += 0.1f;

            // This is an equality test, so the flag clears only once alpha reads exactly 1.
            if (m_widgetNum.alpha == 1)
            {
                m_bAction = false;
            }
        }

        public void updateReset()
        {
            if (m_bAction == false) { return; }

            // Both fade together, but only the reel alpha decides when to stop; then both objects
            // are deactivated.
            m_spriteReel.alpha -= 0.1f;
            m_widgetNum.alpha -= 0.1f;

            if (m_spriteReel.alpha <= 0)
            {
                m_bAction = false;
                m_widgetNum.gameObject.SetActive(false);
                m_aniReel.gameObject.SetActive(false);
            }
        }
    }
}
