/*
 * Flip-book animation for an NGUI sprite: every Speed Update calls it shows the next name from
 * frames, wrapping to the first frame or stopping at the last when IsLoop is false.
 */
using UnityEngine;

namespace Evrolia
{
    public class SpriteAni : MonoBehaviour
    {
        public bool IsOverDisable;
        public int Speed = 1;

        public bool IsLoop;

        public string[] frames;

        private UISprite m_Sprite;

        int mIndex;
        int Timer;

        void Awake()
        {
            if (m_Sprite == null)
            {
                m_Sprite = gameObject.GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Rewinds so a re-enabled object starts again from the first frame.
        /// </summary>
        private void OnDisable()
        {
            Timer = 0;
            mIndex = 0;
            m_Sprite.spriteName = frames[mIndex];
        }

        void Update()
        {
            if (mIndex >= frames.Length - 1 && !IsLoop)
            {
                if (!IsOverDisable) { return; }
                gameObject.gameObject.SetActive(false);
            }

            Timer++;
            // Speed counts Update calls per frame, so with Speed 3 the name changes on every third
            // call.
            if (Timer == Speed)
            {
                mIndex++;
                if (mIndex > frames.Length - 1)
                {
                    mIndex = 0;
                }

                m_Sprite.spriteName = frames[mIndex];
                Timer = 0;
            }
        }
    }
}
