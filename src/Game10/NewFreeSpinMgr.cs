/*
 * Shows a number with staged animation: a fill of m_FreeSpin and fade-in of m_BG, then a fade-in
 * of one digit sprite per character, and later an accelerating drop and reset. Update advances
 * whichever phase m_iType names, one step per frame. SetStart enters phase 0, which calls SetNum
 * itself when done to enter phase 1, which ends at idle -1; SetMoveDown enters phase 2, which
 * calls SetEnd at y -350. Digit objects are created once in Start and reused for every number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game10
{
    public class NewFreeSpinMgr : MonoBehaviour
    {
        /// <summary>
        /// How many digit sprites Start creates; a number passed to SetNum may have at most this
        /// many characters, one list entry each.
        /// </summary>
        public int NumberCount = 8;
        public GameObject m_NumberPrefab;
        public string NumberName;
        private int m_iWidth;
        private int ii;

        private List<Number> m_NumberList = new List<Number>();
        /// <summary>
        /// -1 idle, 0 fill and background fade, 1 digit fade, 2 dropping.
        /// </summary>
        public int m_iType = -1;

        private int Timer;
        public UISprite m_FreeSpin;
        public UITexture m_BG;
        public GameObject m_Shine;
        private float m_Alpha;

        private int m_Num;

        /// <summary>
        /// Per-frame drop distance in phase 2; it grows by half each frame and is reset to 10 only
        /// in SetStart.
        /// </summary>
        private float speed = 10;

        private int Tick;

        private string NumString = string.Empty;

        private bool m_bIsShine = false;

        private Vector2 m_Pos = new Vector2();

        private Transform m_Transform;

        

        // Use this for initialization
        void Start()
        {
            m_iWidth = m_NumberPrefab.GetComponent<UISprite>().width;
            for (ii = 0; ii < NumberCount; ii++)
            {
                GameObject obj = GameObject.Instantiate(m_NumberPrefab) as GameObject;
                obj.transform.parent = this.transform;
                m_NumberList.Add(new Number(obj));
            }

            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            m_Transform = this.gameObject.transform;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_iType == -1)
                return;
            if (m_iType == 0)
            {
                Timer++;
                // With Tick 10, frames 1–10 each add 0.1 to fill and alpha. On frame 11 both snap
                // to 1, so the float additions cannot leave them short, and SetNum switches to
                // phase 1.
                if (Timer <= Tick)
                {
                    m_FreeSpin.fillAmount += 1f / Tick;
                    m_BG.alpha += 1f / Tick;
                }
                else
                {
                    m_FreeSpin.fillAmount = 1;
                    m_BG.alpha = 1;
                    if (m_bIsShine)
                    {
                        m_Shine.SetActive(true);
                    }
                    SetNum(m_Num);
                }
            }
            else if (m_iType == 1)
            {
                Timer++;
                if (Timer <= Tick)
                {
                    m_Alpha += 1f /  Tick;
                }
                else
                {
                    m_Alpha = 1;
                    m_iType = -1;
                }

                // Only the entries used by the current number are faded; the rest keep the alpha 0
                // that Init gave them.
                for (ii = 0; ii < NumString.Length; ii++)
                {
                    m_NumberList[ii].SetAlpha(m_Alpha);
                }
            }
            else if (m_iType == 2)
            {
                // The step grows 15, 22.5, 33.75 …, so y would reach -482.6 on the seventh frame;
                // it is clamped to -350 instead, which triggers SetEnd.
                speed *= 1.5f;
                m_Pos.y -= speed;
                if (m_Pos.y <= -350)
                {
                    m_Pos.y = -350;
                }

                m_Transform.localPosition = m_Pos;

                if (m_Transform.localPosition.y == -350f)
                {
                    SetEnd();
                }
            }
        }

        public void SetStart(int num , bool shine = false)
        {
            m_Num = num;
            Timer = 0;
            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            
            Tick = 10;

            m_iType = 0;

            m_bIsShine = shine;

            speed = 10;
        }

        public void SetNum(int num)
        {
            Timer = 0;
            m_iType = 1;
            m_Alpha = 0;
            Tick = 10;

            // Init zeroes the alpha and position of every digit, so leftovers from a longer
            // previous number vanish.
            for (ii = 0; ii < m_NumberList.Count; ii++)
            {
                m_NumberList[ii].Init();
            }

            NumString = num.ToString();
            
            for (ii = 0; ii < NumString.Length; ii++)
            {
                // Digits are centred on x 0: with width 40 and three characters the positions are
                // -40, 0 and 40. Integer division rounds the offset down, so width 41 with two
                // characters gives -20 and 21.
                m_NumberList[ii].SetPos(ii * m_iWidth - ((NumString.Length - 1) * m_iWidth / 2));
                // The sprite name is NumberName followed by the character, including '-' for
                // negative numbers.
                m_NumberList[ii].SetNumber(NumberName, NumString.Substring(ii, 1));
                m_NumberList[ii].SetAlpha(m_Alpha);
            }
        }

        public void SetMoveDown()
        {
            Timer = 0;
            m_iType = 2;

            // Snaps to x 340, y 0 before dropping; SetEnd returns to the same spot.
            m_Pos.x = 340;
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;
        }

        /// <summary>
        /// Hides everything at once, restores the position and leaves phase -1; phase 2 also calls
        /// it on arrival.
        /// </summary>
        public void SetEnd()
        {
            Timer = 0;
            m_iType = -1;

            m_BG.alpha = 0;
            m_FreeSpin.fillAmount = 0;
            m_Alpha = 0;

            for (ii = 0; ii < NumString.Length; ii++)
            {
                m_NumberList[ii].SetAlpha(m_Alpha);
            }

            m_Pos.x = 340;
            m_Pos.y = 0;
            m_Transform.localPosition = m_Pos;
        }

        /// <summary>
        /// Wraps one digit sprite so position, sprite name and alpha can be set without repeated
        /// GetComponent calls.
        /// </summary>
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
            }

            public void SetPos(int PosX)
            {
                // Only x changes; y and z keep their current values.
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

            public void SetNumber(string name, string number)
            {
                m_Sprite.spriteName = name + number;
            }

            public void SetAlpha(float e_Alpha)
            {
                m_Sprite.alpha = e_Alpha;
            }
        }
    }
}
