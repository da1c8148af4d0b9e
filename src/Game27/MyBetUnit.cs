/*
 * Represents one bet slot. It forwards taps to MyBetArea.clickBet with its id, shows this player's
 * amount as a label and a chip stack, and animates a background highlight. Update runs the
 * highlight as a small state machine over three flags: fade in, fade out, and ping-pong, which
 * keeps reversing direction at alpha 0 and 1.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetUnit : MonoBehaviour
    {
        public MyBetArea m_Mother;
        public int m_nID;
        public UISprite m_sprBg;
        public UISprite m_sprMyMoney;
        public UILabel m_txtMyMoney;
        public MyChip m_TotalChip;
        //decrease alpha
        private float m_nDecAlpha = 0;
        //fade in flag
        private bool m_bFadeIn = false;
        //fade out flag
        private bool m_bFadeOut = false;
        //flash flag
        private bool m_bPingPong = false;
        //ping one flag
        private bool m_bPingPongOne = false;

        public void init(MyBetArea mother, int id)
        {
            m_Mother = mother;
            m_nID = id;

            // The click handler is registered here, and the background and money badge start
            // hidden with empty text.
            UIEventListener listener = UIEventListener.Get(this.gameObject);
            listener.onClick = click;
            m_sprBg.alpha = 0;
            m_sprMyMoney.alpha = 0;
            m_txtMyMoney.text = string.Empty;
            m_TotalChip.init(this);
		}

        void Update()
        {
            if (m_bFadeIn == true)
            {
                // Alpha grows by m_nDecAlpha each frame. Once it reads above 1, it is pinned to 1
                // and the fade-in ends; a pending one-shot flag then turns it into a single
                // fade-out.
                if (m_sprBg.alpha <= 1)
                {
                    m_sprBg.alpha += m_nDecAlpha;
                }
                else
                {
                    m_sprBg.alpha = 1;
                    m_bFadeIn = false;
                    if (m_bPingPongOne == true)
                    {
                        m_bFadeOut = true;
                        m_bPingPongOne = false;
                    }
                }
            }

            if (m_bFadeOut == true)
            {
                if (m_sprBg.alpha > 0)
                {
                    // The same step is used on the way down. Reaching 0 or below pins alpha to 0
                    // and ends the fade-out.
                    m_sprBg.alpha -= m_nDecAlpha;
                }
                else
                {
                    m_sprBg.alpha = 0;
                    m_bFadeOut = false;
                }
            }

            if (m_bPingPong == true)
            {
                // Ping-pong only flips direction at exactly 1 or 0, which are the values the fade
                // branches set when they finish.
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
            // Zero or negative amounts hide the badge and clear the text.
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

        public void reset()
        {
            setTotalChip(0);
            setMyMoney(0);
            stopFlickBG();
        }

        public void setMoneyColor(int state)
        {
            // States 0 and 1 each set a fixed text color; any other state leaves the color
            // unchanged.
            if (state == 0)
            {
                m_txtMyMoney.color = new Color32(251, 107, 246, 255);
            }
            if (state == 1)
            {
                m_txtMyMoney.color = new Color32(0, 255, 0, 255);
            }
        }

        private void click(GameObject go)
        {
            UICamera.selectedObject = null;
            m_Mother.clickBet(m_nID);

            // The highlight plays on every tap, even when clickBet rejects the bet.
            playFadeBG(true, true, 0.25f);
        }

        /// <summary>
        /// 淡入淡出背景燈
        /// </summary>
        /// <param name="fadeIn"></param>
        /// <param name="pingPongOne"></param>
        /// <param name="decAlpha"></param>
        private void playFadeBG(bool fadeIn, bool pingPongOne, float decAlpha)
        {
            // Both flags are set from one argument, so starting a fade-in cancels a running
            // fade-out and vice versa. With pingPongOne set, a fade-in with step 0.25 rises over a
            // few frames and then falls back once.
            m_bFadeIn = fadeIn;
            m_bFadeOut = !fadeIn;
            m_bPingPongOne = pingPongOne;
            m_nDecAlpha = decAlpha;
        }

        /// <summary>
        /// 閃爍背景燈
        /// </summary>
        /// <param name="decAlpha"></param>
        private void playFlickBG(float decAlpha)
        {
            // Ping-pong keeps running until stopFlickBG clears it.
            m_bPingPong = true;
            m_nDecAlpha = decAlpha;
        }

        private void stopFlickBG()
        {
            // Stopping clears every fade flag and hides the background at once.
            m_bPingPong = false;
            m_bFadeIn = false;
            m_bFadeOut = false;
            m_sprBg.alpha = 0;
        }
    }
}
