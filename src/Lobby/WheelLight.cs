/*
 * Builds a ring of lamp sprites around this object and can make them blink. Awake picks coloured
 * mode when maxColor is 2 or more, or alternating on/off mode otherwise, and then clones
 * lightCount lamps. If isPlay is set, Update toggles every lamp at a fixed real-time interval.
 */
using UnityEngine;

namespace Lobby
{
    public class WheelLight : MonoBehaviour
    {
        public GameObject lightPrefab;

        /// <summary>
        /// Read only in Awake, inside the build loop, so it starts the blinking only when
        /// lightCount is at least 1.
        /// </summary>
        public bool isPlay;
        public bool isAnticlockwise;
        public float PosY;
        /// <summary>
        /// Degrees between neighbouring lamps; imgAngles is added only to each lamp's own rotation,
        /// not to its position.
        /// </summary>
        public float angles;
        public int lightCount;
        public int maxColor;
        public string spriteName;
        public float aniSpeed;
        public float imgAngles;

        private bool isPlayAni;
        private bool isShowColor;
        private float lastChangeTime = 0;
        private GameObject[] lightItem = null;
        void Awake()
        {
            if (maxColor < 2)
                isShowColor = false;
            else
                isShowColor = true;
            lightItem = new GameObject[lightCount];
            BuildLightItem();
        }

        void Start()
        {
            lastChangeTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (isPlayAni)
            {
                SetAlternateColorAni();
            }
        }

        //生产灯座
        private void BuildLightItem()
        {
            for (int i = 0; i < lightCount; i++)
            {
                GameObject lightClone = Instantiate(lightPrefab) as GameObject;
                lightClone.transform.parent = gameObject.transform;
                lightClone.transform.localEulerAngles = new Vector3(0, 0, angles * i + imgAngles);
                lightClone.transform.localScale = new Vector3(1f, 1f, 1f);
                // Lamp i sits PosY units from the centre, turned angles*i degrees; with angles of
                // 30, lamp 3 is turned 90 degrees.
                lightClone.transform.localPosition = RotatePointAroundPivot(new Vector3(0, PosY, 0), Vector3.zero, new Vector3(0, 0, angles * i));
                lightClone.name = i.ToString();
                lightItem[i] = lightClone;

                if (isShowColor)
                {
                    SetColor(i,lightClone);
                }

                if (isPlay)
                {
                    isPlayAni = true;
                    
                }
            }
            //不是多种颜色需要关闭亮灯
            if (!isShowColor)
            {
                CloseLight();
            }
        }

        //奇偶交替动画
        private void SetAlternateColorAni()
        {
            // Adding aniSpeed, rather than setting the current time, keeps the blinking on a fixed
            // beat; if several intervals were missed, one toggle happens per frame until it
            // catches up.
            if (Time.realtimeSinceStartup - lastChangeTime > aniSpeed)
            {
                lastChangeTime += aniSpeed;
                for (int i = 0; i < lightCount; i++)
                {
                    // In alternating mode this swaps the lit odd and even lamps; in coloured mode
                    // every lamp starts lit, so they all blink together.
                    if (lightItem[i].activeSelf)
                        lightItem[i].SetActive(false);
                    else
                        lightItem[i].SetActive(true);
                }
            }
        }

        //关灯
        private void CloseLight()
        {
            for (int i = 0; i < lightCount; i++)
            {
                // Clockwise mode lights the odd lamps and anticlockwise mode lights the even ones.
                if (!isAnticlockwise)
                    lightItem[i].SetActive(i % 2 == 0 ? false : true);
                else
                    lightItem[i].SetActive(i % 2 == 0 ? true : false);
            }
        }

        //变色
        private void SetColor(int Index, GameObject lightClone) 
        {
            // The colour cycles with the index: with maxColor 3, lamp 4 uses spriteName followed
            // by 1.
            int ColorIndex = Index % maxColor;
            lightClone.GetComponent<UISprite>().spriteName = string.Format(spriteName + "{0}", ColorIndex);
        }

        //旋转灯泡
        private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot; //获取方向
            dir = Quaternion.Euler(angles) * dir; //绕Z轴旋转   
            point = dir + pivot; //重新获取点坐标
            return point;
        }
    }
}
