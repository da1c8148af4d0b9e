/*
 * Moves the object around a closed loop of 34 points, one step every 0.1 s, so one lap takes 3.4
 * s.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    public class SingleLight : MonoBehaviour
    {
        /// <summary>
        /// posX and posY are paired by index and must be the same length, since only posX.Length is
        /// checked.
        /// </summary>
        private static float[] posX = { 0f, 16f, 33f, 50f, 66f, 84f, 101f, 113f, 113f, 113f, 113f, 101f, 84f, 66f, 50f, 33f, 16f, 0f, -17f, -34f, -51f, -68f, -84f, -102f, -114f, -114f, -114f, -114f, -102f, -84f, -68f, -51f, -34f, -17f };

        private static float[] posY = { 34f, 34f, 34f, 34f, 34f, 34f, 31f, 22f, 6f, -10f, -26f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -36f, -26f, -10f, 6f, 22f, 31f, 34f, 34f, 34f, 34f, 34f };
        int index = 0;

        void Start()
        {
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        }

        void GraphicUpdate()
        {
            // After the last point, index 33, the next tick wraps back to 0.
            if (index >= posX.Length)
            {
                index = 0;
            }

            transform.localPosition = new Vector3(posX[index], posY[index]);

            index++;
        }
    }
}
