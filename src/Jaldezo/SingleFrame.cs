/*
 * Drives a highlight sprite over an icon through animateType. Mode 1 fades it out after touch,
 * mode 2 blinks it after sbark and then falls into mode 3, and mode 3 pulses it on a sine wave set
 * up by longShine.
 */
using UnityEngine;

namespace Jaldezo
{
    public class SingleFrame : MonoBehaviour
    {
        public UISprite slight;
        public UISprite icon;

        public int animateType;
        int counter;

        float temp;

        // Use this for initialization
        void Start()
        {
            slight.alpha = 0;
            if (icon.spriteName.Equals("bonus8"))
            {
                icon.depth = 52;
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (animateType == 1) //reactive highlight
            {
                // Multiplying by 0.94 each frame takes 75 frames to bring alpha from 1 to below
                // 0.01.
                slight.alpha = slight.alpha * 0.94f;
                if (slight.alpha < 0.01)
                {
                    slight.alpha = 0;
                    animateType = 0;
                }
            }
            else if (animateType == 2) //winning sbark
            {
                // Alpha alternates between 1 and 0 each frame for 30 frames. Mode 3 then begins
                // without resetting temp, so the pulse resumes from its earlier phase.
                if (counter % 2 == 0)
                {
                    slight.alpha = 1;
                }
                else
                {
                    slight.alpha = 0;
                }
                counter++;
                if (counter == 30)
                {
                    slight.alpha = 0;
                    animateType = 3;
                }
            }
            else if (animateType == 3) //highlight of choice
            {
                // temp rises by 0.5 per frame, so one sine period takes about 12.6 frames.
                temp = temp + 0.5f;
                slight.alpha = Mathf.Sin(temp);
            }
        }

        public void touch()
        {
            slight.alpha = 1.0f;
            animateType = 1;
        }

        public void sbark()
        {
            counter = 0;
            slight.alpha = 1.0f;
            animateType = 2;
        }

        public void setIcon(string name)
        {
            icon.spriteName = name;
        }

        public void longShine()
        {
            counter = 0;
            slight.alpha = 0;
            temp = 0;
            animateType = 3;
        }
    }
}
