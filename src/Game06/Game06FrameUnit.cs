/*
 * Blinks one frame sprite on a frame-counted cycle while in its shine state and does nothing while
 * idle. FrameShine shows the object and starts the blink; FrameReset hides it and restores the
 * sprite.
 */
using UnityEngine;

namespace Game06
{
    public class Game06FrameUnit : MonoBehaviour
    {
        GameObject Myself;
        UISprite Mysprite;
        int timeCount;

        enum Anim_State
        {
            IDLE,
            ShineFrame,
        };
        Anim_State m_State;

        public int ShineSpeed;
        

        void Awake()
        {
            Myself = gameObject;
            Mysprite = Myself.GetComponent<UISprite>();
        }

        void Update()
        {
            switch (m_State)
            {
                case Anim_State.IDLE:
                    break;

                case Anim_State.ShineFrame:
                    timeCount++;
                    // With ShineSpeed 10 the sprite clears at frame 10, returns at 20, clears at
                    // 30 and returns at 40, where the count restarts. A ShineSpeed of 0 or less
                    // matches no branch, so nothing blinks.
                    if (timeCount == ShineSpeed)
                    {
                        Mysprite.spriteName = string.Empty;
                    }
                    else if (timeCount == ShineSpeed * 2)
                    {
                        Mysprite.spriteName = "bga_002";
                    }
                    else if (timeCount == ShineSpeed * 3)
                    {
                        Mysprite.spriteName = string.Empty;
                    }
                    else if (timeCount == ShineSpeed * 4)
                    {
                        Mysprite.spriteName = "bga_002";
                        timeCount = 0;
                    }
                    break;


            }
        }
        public void FrameShine()
        {
            Myself.SetActive(true);
            m_State = Anim_State.ShineFrame;
            timeCount = 0;
        }

        public void FrameReset()
        {
            Myself.SetActive(false);
            m_State = Anim_State.IDLE;
            // Restoring the sprite here means a frame hidden in the middle of a blink shows
            // bga_002 when it is next opened.
            Mysprite.spriteName = "bga_002";
            timeCount = 0;
        }

        public void SetActive(bool isOpen)
        { 
            Myself.SetActive(isOpen);
        }
    }
}
