/*
 * Shows the round banner, a fill sprite plus a row of digit sprites, animated by m_iType in
 * Update. SetStart fills m_FreeSpin over 10 frames, then SetNum lays out the number and fades its
 * digits in over 10 frames. The banner stays until SetAlphaFadeOut fades everything or SetEnd
 * hides it at once; SetMoveDown drops it instead. The NumberCount digit sprites are created once
 * in Start and reused.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evrolia
{
    using NumberUnit = BonusRoundMgr.Number;
    
    public class BonusRoundMgr : MonoBehaviour
    {
        public int NumberCount = 8;
        public GameObject m_NumberPrefab;
        public string NumberName;
        private float m_fWidth = 0;
        private int m_iWidth = 0;
        private int ii;
        private List<NumberUnit> m_NumberList = new List<NumberUnit>();
        private int Timer = 0;
        /// <summary>
        /// -1 idle, 0 fill, 1 digits fade in, 2 drop, 3 fade out.
        /// </summary>
        public int m_iType = -1;
        public UISprite m_FreeSpin;
        private float speed = 10;
        public GameObject m_Shine;
        private float m_Alpha = 0;
        private int m_Num;

        private int Tick = 0;
        private Transform m_Transform;

        private string NumString = string.Empty;

        private Vector2 m_Pos = new Vector2();
        
        void Start()
        {
            m_iWidth = m_NumberPrefab.GetComponent<UISprite>().width;
            for (ii = 0; ii < NumberCount; ii++)
            {
                GameObject newObj = Instantiate(m_NumberPrefab) as GameObject;
                newObj.transform.parent = this.transform;
                m_NumberList.Add(new NumberUnit(newObj));
            }
            m_FreeSpin.fillAmount = 0;


            m_Transform = gameObject.transform;

            m_Pos = m_Transform.localPosition;
        }

        void Update()
        {
            if (m_iType == -1)
            {
                return;
            }
            else if (m_iType == 0)
            {
                Timer++;
                if (Timer <= Tick)
                {
                    // Adding 1/Tick per frame fills the sprite over Tick (10) frames. The next
                    // frame sets the fill to exactly 1, plays the count sound and switches to the
                    // digits.
                    m_FreeSpin.fillAmount += 1f/ Tick;
                }
                else
                {
                    m_FreeSpin.fillAmount = 1;
                    SoundMgr.m_Instance.PlaySound((int)eMSKSound.ENV_RESPIN_COUNT);
                    SetNum(m_Num);
                }
            }
            else if (m_iType == 1)
            {
                Timer++;
                if (Timer <= Tick)
                {
                    // Digits fade in over Tick frames and then stay at 1 until another call
                    // changes the mode.
                    m_Alpha += 1f / Tick;
                }
                else
                {
                    m_Alpha = 1;
                }
                for (ii = 0; ii < NumString.Length; ii++)
                {
                    m_NumberList[ii].SetAlpha(m_Alpha);
                }
            }
            else if (m_iType == 2)
            {
                // Speed grows 1.5 times per frame from 10, so the banner has moved 15, 37.5, 71.25
                // and so on, and hits the -350 clamp on the seventh frame. The exact clamp makes
                // the equality test hold, and SetEnd then moves it back to y 0.
                speed *= 1.5f;
                m_Pos.y -= speed;
                if (m_Pos.y <= -350f)
                {
                    m_Pos.y = -350f;
                }
                m_Transform.localPosition = m_Pos;
                if (m_Transform.localPosition.y == -350f)
                {
                    SetEnd();
                }
            }
            else if (m_iType == 3)
            {
                // Fades 0.04 per frame from 1, about 25 frames, then goes idle.
                if (m_Alpha > 0)
                    m_Alpha -= 0.04f;
                else
                {
                    m_iType = -1;
                    m_Alpha = 0;
                }
                for (ii = 0; ii < NumString.Length; ii++)
                {
                    m_NumberList[ii].SetAlpha(m_Alpha);
                }

                m_FreeSpin.alpha = m_Alpha;
            }
        }

        public void SetStart(int num)
        {
            m_Num = num;
            Timer = 0;
            m_FreeSpin.fillAmount = 0;
            Tick = 10;
            m_iType = 0;
            speed = 10;
            m_Alpha = 0;
        }

        void SetNum(int num)
        {
            Timer = 0;
            m_iType = 1;
            m_Alpha = 0;
            Tick = 10;
            for (ii = 0; ii < m_NumberList.Count; ii++)
            {
                m_NumberList[ii].Init();
            }
            NumString = num.ToString();

            // Digits narrow as the number grows: full prefab width for one digit, 75% for two, 60%
            // for three. Longer numbers keep the width from the previous call.
            if (NumString.Length == 1)
            {
                m_fWidth = m_iWidth * 1f;
            }
            else if (NumString.Length == 2)
            {
                m_fWidth = m_iWidth * 0.75f;
            }
            else if (NumString.Length == 3)
            {
                m_fWidth = m_iWidth * 0.6f;
            }


            for (ii = 0; ii < NumString.Length; ii++)
            {
                // Digits are centred on 0: with two digits and a 100-wide prefab, the width is 75
                // and x is -37 and 37 after the int cast truncates.
                m_NumberList[ii].SetPos((int)(ii * m_fWidth - ((NumString.Length - 1) * m_fWidth) / 2));
                m_NumberList[ii].SetNumber(NumberName, NumString.Substring(ii, 1), (int)m_fWidth);
                m_NumberList[ii].SetAlpha(m_Alpha);
            }

            m_FreeSpin.alpha = 1;
        }

        public void SetMoveDown()
        {
            Timer = 0;
            m_iType = 2;
            
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;
        }

        public void SetAlphaFadeOut()
        {
            m_Alpha = 1;
            m_iType = 3;
            for (ii = 0; ii < NumString.Length; ii++)
            {
                m_NumberList[ii].SetAlpha(m_Alpha);
            }
            m_FreeSpin.alpha = m_Alpha;
            Timer = 0;
        }

        public void SetEnd()
        {
            Timer = 0;
            m_iType = -1;
            m_FreeSpin.fillAmount = 0;
            m_Alpha = 0;
            for (ii = 0; ii < NumString.Length; ii++)
            {
                m_NumberList[ii].SetAlpha(m_Alpha);
            }
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;
        }

        public class Number
        {
            private GameObject m_Number;
            private Transform m_Transform;
            private UISprite m_Sprite;

            private Vector2 m_Pos = new Vector2();

            public Number(GameObject obj)
            {
                m_Number = obj;

                m_Transform = obj.transform;
                m_Sprite = m_Number.GetComponent<UISprite>();
                m_Transform.localScale = Vector3.one;
                m_Sprite.alpha = 0;
            }

            public void SetPos(int PosX)
            {

                // Only x changes; y and z keep the current position, which Init set to zero.
                m_Pos = m_Transform.localPosition;
                m_Pos.x = PosX;
                m_Transform.localPosition = m_Pos;

            }

            public void Init()
            {
                m_Number.transform.localScale = Vector3.one;
                
                m_Sprite.alpha = 0;

                m_Number.transform.localPosition = Vector3.zero;
            }

            public void SetNumber(string name, string number, int width)
            {
                // The sprite name is NumberName followed by the single digit character.
                m_Sprite.spriteName = name + number;
                m_Sprite.width = width;
            }

            public void SetAlpha(float e_Alpha)
            {
                m_Sprite.alpha = e_Alpha;
            }
        }
    }
}
