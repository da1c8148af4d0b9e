/*
 * Blinks up to seven child frames, Frame01 to Frame07, for given card codes and later hides the
 * same ones; every frame starts hidden after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game06
{
    public class Game06FrameShine : MonoBehaviour
    {
        GameObject FrameParent;
        Game06FrameUnit[] Frames = new Game06FrameUnit[7];
        List<int> CardsNumber = new List<int>();

        void Awake()
        {
            FrameParent = gameObject;

            for (int i = 0; i < 7; i++)
            {
                Frames[i] = FrameParent.transform.FindChild(string.Format("Frame0{0}", i + 1)).GetComponent<Game06FrameUnit>();
                Frames[i].SetActive(false);
            }
        }

        public void FrameOpen(List<int> CardPos)
        {
            CardsNumber = CardPos;
            for (int i = 0; i < CardPos.Count; i++)
            {
                // Only the last digit picks the frame, so each code must end in 1 to 7: 23 gives
                // index 3 - 1 = 2, which is Frame03.
                Frames[CardPos[i] % 10 - 1].FrameShine();
            }
        }

        public void FrameReset()
        {
            for (int i = 0; i < CardsNumber.Count; i++)
            {
                Frames[CardsNumber[i] % 10 - 1].FrameReset();
            }
        }
    }
}
