using UnityEngine;

namespace Jaldezo
{
    // The outer ring of the bonus plate: lights the frame the big pin passes, blinks the one it stops on
    public class OutFrame : MonoBehaviour
    {
        public SingleFrame[] frames; // clockwise from 12 o'clock

        private int current = -1;

        public void bigPinNowAt(float degree)
        {
            int i = indexAt(degree);
            // A frame is touched only when the pin enters it, not on every update.
            if (i != current)
            {
                current = i;
                frames[i].touch();
            }
        }

        public void bigPointSbark(float degree)
        {
            current = indexAt(degree);
            frames[current].sbark();
        }

        int indexAt(float degree)
        {
            // Truncates toward zero, then wraps. With 12 frames, 95° gives 3 and 360° gives 0,
            // while -40° gives -1, which wraps to 11.
            int i = (int)(degree * frames.Length / 360f) % frames.Length;
            return i < 0 ? i + frames.Length : i;
        }
    }
}
