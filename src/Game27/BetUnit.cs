/*
 * Draws one betting area: its background highlight, the local stake label, a flashing "+" amount
 * and a Chip stack for the total. BetArea calls setTotalChip, setMyMoney, setMoneyColor and
 * setBgColor, and Update then animates the background and the "+" label frame by frame from flags
 * those calls set.
 */
using UnityEngine;

namespace Game27
{
    public class BetUnit : MonoBehaviour
    {
        public BetArea			m_Mother;
        
        public UISprite			m_sprBg;
        public string[]			m_sBgSprName	= new string[3];

        public UISprite			m_sprMyMoney;
        public UILabel			m_txtMyMoney;

        public Chip				m_TotalChip;

        /// <summary>
        /// Index into BetArea's arrays; Chip reads it to choose its stack layout.
        /// </summary>
        public int				m_nID;

        public UISprite			m_sprAdd;
        public UILabel			m_txtAdd;

        /// <summary>
        /// Alpha step per frame for background fades and flicker.
        /// </summary>
        private float			m_nDecAlpha;

        private bool			m_bPlayAdd;
        private int				m_nPlayAddTime;

        private bool			m_bFadeIn;
        private bool			m_bFadeOut;
        private bool			m_bPingPong;

        // Use this for initialization
        void Start()
        {
        }

        public void init(BetArea mother, int id)
        {
            m_Mother = mother;
            m_nID = id;

            m_sprBg.alpha = 0;
            m_sprMyMoney.alpha = 0;
            m_txtMyMoney.text = string.Empty;

            m_sprAdd.alpha = 0;
            m_txtAdd.text = string.Empty;

            // Passes this unit so the chip stack can read m_nID.
            m_TotalChip.init(this);
        }

        // Update is called once per frame
        void Update()
        {
            // effect block one, fade in
            if (m_bFadeIn)
            {
                // Fade in adds the step each frame and ends by snapping alpha to exactly 1 once it
                // has passed 1.
                if (m_sprBg.alpha <= 1)
                    m_sprBg.alpha += m_nDecAlpha;
                else
                {
                    m_sprBg.alpha = 1;
                    m_bFadeIn = false;
                }
            }

            // effect block one, fade out
            if (m_bFadeOut)
            {
                // Fade out ends by snapping alpha to exactly 0.
                if (m_sprBg.alpha > 0)
                    m_sprBg.alpha -= m_nDecAlpha;
                else
                {
                    m_sprBg.alpha = 0;
                    m_bFadeOut = false;
                }
            }

            // ping-pong
            if (m_bPingPong)
            {
                // Flicker flips direction only at exactly 1 or 0, which the snaps above produce;
                // setBgColor states 2 and 3 start at alpha 1, so the first frame begins a fade
                // out.
                if (m_sprBg.alpha == 1)
                {
                    m_bFadeOut = true;
                    m_bFadeIn = false;
                }
                else if (m_sprBg.alpha == 0)
                {
                    m_bFadeIn = true;
                    m_bFadeOut = false;
                }
            }

            // add win flick
            if (m_bPlayAdd)
            {
                // Text colour toggles every 10 frames: green at 10, yellow at 20, then the count
                // restarts.
                m_nPlayAddTime++;

                if (m_nPlayAddTime == 10)
                {
                    m_txtAdd.color = new Color(0, 1, 0);
                }
                else if (m_nPlayAddTime == 20)
                {
                    m_txtAdd.color = new Color(1, 1, 0);
                    m_nPlayAddTime = 0;
                }
            }
        }

        public void setTotalChip(int value)
        {
            if (m_TotalChip != null)
            {
                m_TotalChip.setChip(value);
            }
        }

        public void setMyMoney(int value)
        {
            // Zero or negative hides both the label and its sprite.
            if (value <= 0)
            {
                m_sprMyMoney.alpha = 0;

                m_txtMyMoney.text = string.Empty;
            }
            else
            {
                m_sprMyMoney.alpha = 1;

                m_txtMyMoney.text = value.ToString();
            }
        }

        public void playFlickAdd(int value)
        {
            m_txtAdd.text = "+" + value.ToString();
            m_sprAdd.alpha = 1;

            m_bPlayAdd = true;
        }
        public void stopFlickAdd()
        {
            m_sprAdd.alpha = 0;

            m_bPlayAdd = false;
            m_nPlayAddTime = 0;
            m_txtAdd.color = new Color(1, 1, 0);
        }

        public void reset()
        {
            // Returns the unit to its init look: empty stack, hidden money, background off, flash
            // stopped with yellow text.
            setTotalChip(0);
            setMyMoney(0);
            stopFlickBG();
            stopFlickAdd();
        }

        private void playFadeBG(bool fadeIn, float decAlpha)
        {
            m_bPingPong = false;
            m_bFadeIn = fadeIn;
            m_bFadeOut = !fadeIn;
            m_nDecAlpha = decAlpha;
        }
        private void playFlickBG(float decAlpha)
        {
            m_bPingPong = true;
            m_nDecAlpha = decAlpha;
        }
        private void stopFlickBG()
        {
            m_bPingPong = false;
            m_bFadeIn = false;
            m_bFadeOut = false;
            m_sprBg.alpha = 0;
        }

        /// <summary>
        /// States: 0 fades out at 0.15 per frame, 1 fades in from 0 with sprite name 0, 2 flickers
        /// at 0.30 with name 1, 3 flickers at 0.10 with name 2; other values do nothing.
        /// m_sBgSprName needs three entries.
        /// </summary>
        public void setBgColor(int state)
        {
            // clear
            if (state == 0)
            {
                playFadeBG(false, 0.15f);
            }
            // win
            else if (state == 1)
            {
                playFadeBG(true, 0.15f);
                // Set after playFadeBG so the fade in always starts from 0.
                m_sprBg.alpha = 0;
                m_sprBg.spriteName = m_sBgSprName[0];
            }
            // win & bet
            else if (state == 2)
            {
                playFlickBG(0.30f);
                m_sprBg.alpha = 1;
                m_sprBg.spriteName = m_sBgSprName[1];
            }
            // win without bet
            else if (state == 3)
            {
                playFlickBG(0.10f);
                m_sprBg.alpha = 1;
                m_sprBg.spriteName = m_sBgSprName[2];
            }
        }

        public void setMoneyColor(int state)
        {
            // pink
            if (state == 0)
            {
                m_txtMyMoney.color = new Color32(251, 107, 246, 255);
            }
            // green
            if (state == 1)
            {
                m_txtMyMoney.color = new Color32(0, 255, 0, 255);
            }
        }
    }
}
