/*
 * Shows a countdown from 0 to 99 using digit sprites named Time_ plus the digit. Single digits use
 * one sprite and larger values use two; init hides all of them.
 */
using UnityEngine;

namespace Game27
{
    public class CountDown : MonoBehaviour 
    {
        public UISprite m_sprCountDown;
        public UISprite m_sprDigit1;
        public UISprite m_sprDigit2_1;
        public UISprite m_sprDigit2_2;

        private int m_nDigit1;
        private int m_nDigit2;
        

        public void init()
        {
            m_sprCountDown.alpha = 0f;
            m_sprDigit1.alpha = 0f;
            m_sprDigit2_1.alpha = 0f;
            m_sprDigit2_2.alpha = 0f;
        }

        void Update()
        {

        }

        public void setNumber(int value)
        {
            // Values outside 0 to 99 are ignored and leave the display as it was.
            if(value > 99 || value < 0)
            {
                return;
            }

            m_sprCountDown.alpha = 1f;
            if(value < 10)
            {
                m_sprDigit1.alpha = 1f;
                m_sprDigit2_1.alpha = 0f;
                m_sprDigit2_2.alpha = 0f;
                m_nDigit1 = value;
                m_sprDigit1.spriteName = "Time_" + m_nDigit1;
            }
            else
            {
                m_sprDigit1.alpha = 0f;
                m_sprDigit2_1.alpha = 1f;
                m_sprDigit2_2.alpha = 1f;
                // The ones digit goes to m_sprDigit2_1 and the tens digit to m_sprDigit2_2. For
                // 27, m_sprDigit2_1 shows Time_7 and m_sprDigit2_2 shows Time_2.
                m_nDigit1 = value / 10;
                m_nDigit2 = value % 10;
                m_sprDigit2_1.spriteName = "Time_" + m_nDigit2;
                m_sprDigit2_2.spriteName = "Time_" + m_nDigit1;
            }            
        }

        public void hide()
        {
            m_sprCountDown.alpha = 0f;
        }
        
    }
}
