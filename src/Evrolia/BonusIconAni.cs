/*
 * Plays a 30-frame sprite sequence once on the attached UISprite, advancing one frame every tick
 * frames as given to PlayBonusIconAni. After the last frame it returns to the first and stops
 * while still visible. StopBonusIconAni hides it and rewinds.
 */
using UnityEngine;

namespace Evrolia
{
    public class BonusIconAni : MonoBehaviour {

        private UISprite m_Sprite;
        private string[] frames = new string[30];
        private int Timer = 0;
        private int m_iIndex = 0;
        private int m_iTick = 0;

        private bool m_bIsPlay = false;

	    // Use this for initialization
        void Start()
        {
            m_Sprite = transform.GetComponent<UISprite>();
            for (int a = 0; a < frames.Length; a++)
            {
                // Each name is the prefix plus a two-digit number from 01 to 30.
                frames[a] = "icon_10_B_00" + (a + 1).ToString("00");
            }
        }
	
	    // Update is called once per frame
        void Update()
        {
            if (m_bIsPlay)
            {
                Timer++;
                // Timer is incremented before the compare, so a tick of 0 or 1 advances the
                // sequence every frame.
                if (Timer >= m_iTick)
                {
                    m_iIndex++;
                    if (m_iIndex > frames.Length - 1)
                    {
                        m_iIndex = 0;
                        m_bIsPlay = false;
                    }
                    m_Sprite.spriteName = frames[m_iIndex];
                    Timer = 0;
                }
            }
        }

        public void PlayBonusIconAni(int tick)
        {
            m_bIsPlay = true;
            m_Sprite.alpha = 1;
            m_iIndex = 0;
            m_Sprite.spriteName = frames[m_iIndex];
            m_iTick = tick;
        }

        public void StopBonusIconAni()
        {
            m_bIsPlay = false;
            m_Sprite.alpha = 0;
            m_iIndex = 0;
            m_Sprite.spriteName = frames[m_iIndex];
        }
    }
}
