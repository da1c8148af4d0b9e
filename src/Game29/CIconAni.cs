/*
 * Drives the symbol and frame animations of a 15-cell grid. Start builds the frame-name tables,
 * adds one CGameAnimate to each symbol sprite and to each frame sprite, and shows a default icon
 * list. SetIconList then picks each cell's atlas and frame names from its icon value, and
 * setAniPlay starts the chosen cells. tick must be called from outside to advance all 30
 * animations while playback is on, and StopAll turns it off. The testStart methods feed fixed icon
 * lists through the same path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game29
{
    public class CIconAni : MonoBehaviour
    {
        /// <summary>
        /// SetIconList picks the atlas by icon value: the first for 0 to 3, the second for 4 to 7,
        /// the third for 8 and 9, and the fourth for 10 and above.
        /// </summary>
        public UIAtlas GameAni1;
        public UIAtlas GameAni2;
        public UIAtlas GameAni3;
        public UIAtlas GameAni4;

        private List<string[]> m_listPicName;
        private List<string[]> m_listFrameName;
        /// <summary>
        /// Loop counter shared by Start, StopAll, SetIconList, tick and the test methods. A loop
        /// that uses it must not call another method that loops on it.
        /// </summary>
        private int i;
        /// <summary>
        /// All 15 entries of both arrays must be set, because Start adds a component to each one.
        /// </summary>
        public UISprite[] arySprite = new UISprite[15];
        public UISprite[] aryFrame = new UISprite[15];
        private CGameAnimate[] aryGameAnimate = new CGameAnimate[15];
        private CGameAnimate[] aryFrameAnimate = new CGameAnimate[15];

        private void Start()
        {
            m_listPicName = new List<string[]>();
            List<string> aryPrefix = new List<string>() { "angle_", "devil_", "cup_", "sword_light_", "sword_dark_" , "cross_", "axe_", "staff_", "cane_", "bonus_", "wildEff_00" };

            // Eleven symbol sequences of 30 names each, built as a prefix plus a two-digit frame
            // number, so the first sequence runs from angle_00 to angle_29.
            for (i = 0; i < 11; ++i)
            {
                string[] strPicName = new string[30];
                string strName;
                for (int j = 0; j < strPicName.Length; ++j)
                {
                    strName = aryPrefix[i] + j.ToString("00");
                    if (null != strName)
                        strPicName[j] = strName;
                }
                m_listPicName.Add(strPicName);
            }

            m_listFrameName = new List<string[]>();
            List<string> arySPrefix = new List<string>() { "frame_light_", "frame_dark_", "frame_bonus_","frame_wild_" };

            // Four frame sequences built the same way; SetIconList indexes them 0 to 3.
            for (i = 0; i < 4; ++i)
            {
                string[] strPicName = new string[30];
                string strName;
                for (int j = 0; j < strPicName.Length; ++j)
                {
                    strName = arySPrefix[i] + j.ToString("00");
                    if (null != strName)
                        strPicName[j] = strName;
                }
                m_listFrameName.Add(strPicName);
            }

            for (i = 0; i < 15; ++i)
            {
                // 关键帧动画
                aryGameAnimate[i] = arySprite[i].gameObject.AddComponent<CGameAnimate>();
                // Each animation starts on the first sequence, looping with a step of 2, and stays
                // stopped and hidden until setAniPlay plays it.
                aryGameAnimate[i].setInitAnimate(arySprite[i], m_listPicName[0], true, 2);
                aryGameAnimate[i].stop();
                arySprite[i].gameObject.SetActive(false);

                // 框框動畫
                aryFrameAnimate[i] = aryFrame[i].gameObject.AddComponent<CGameAnimate>();
                aryFrameAnimate[i].setInitAnimate(aryFrame[i], m_listFrameName[0], true, 2);
                aryFrameAnimate[i].stop();
                aryFrame[i].gameObject.SetActive(false);
            }

            StopAll();

            int[] ary = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0, 1, 2, 3 };
            SetIconList(ary);
        }

        bool m_bPlay;

        public void StopAll()
        {
            m_bPlay = false;
            for (i = 0; i < 15; ++i)
            {
                if (aryGameAnimate[i].m_bPlaying) aryGameAnimate[i].stop();
                if (aryFrameAnimate[i].m_bPlaying) aryFrameAnimate[i].stop();
            }
        }

        /// <summary>
        /// For each flagged cell, type 0 plays the frame and the symbol looping, and types 1 and 2
        /// play the symbol once. Type 3 plays the frame and the symbol with whatever loop setting
        /// the symbol last had. ary needs at least 15 entries.
        /// </summary>
        public void setAniPlay(bool[] ary, int iType, int[] aryWild,int[] aryIcon )
        {
            for (int i = 0; i < 15; ++i)
            {
                if (ary[i])
                {
                    if (iType == 0 || iType == 3)
                    {
                        aryFrameAnimate[i].play();
                    }

                    switch (iType)
                    {
                        case 0:
                            aryGameAnimate[i].setLoop(true);
                            break;

                        case 1:
                        case 2:
                            aryGameAnimate[i].setLoop(false);
                            break;
                        case 3:
                            break;
                    }
                    aryGameAnimate[i].play();
                }
            }
            // tick advances the animations only after this flag is set.
            m_bPlay = true;
        }

        /// <summary>
        /// Takes up to 15 icon values, one per cell. Values must be 0 or more, because a negative
        /// value reaches the name list as a negative index. Values above 10 use the last symbol
        /// sequence.
        /// </summary>
        public void SetIconList(int [] ary)
        {
            for (i = 0; i < ary.Length; ++i)
            {
                if (ary[i] <= 3)
                {
                    arySprite[i].atlas = GameAni1;
                }
                else if (ary[i] >= 4 && ary[i] < 8)
                {
                    arySprite[i].atlas = GameAni2;
                }
                else if (ary[i] == 8 || ary[i] == 9)
                {
                    arySprite[i].atlas = GameAni3;
                }
                else if (ary[i] >= 10)
                {
                    arySprite[i].atlas = GameAni4;
                }

                aryGameAnimate[i].setPicStr(m_listPicName[Mathf.Min(ary[i], 10)]);
                // Frame sequence 0 goes to icons 0, 2, 3, 5 and 7, and sequence 1 to icons 1, 4, 6
                // and 8, the same groups that CItem.getSelect reports as 1 and 2. Icon 9 gets
                // sequence 2, and 10 or above gets sequence 3.
                if (ary[i] == 0 || ary[i] == 2 || ary[i] == 3 || ary[i] == 5 || ary[i] == 7) 
                {
                    aryFrameAnimate[i].setPicStr(m_listFrameName[0]);
                }
                else if (ary[i] == 1 || ary[i] == 4 || ary[i] == 6 || ary[i] == 8)
                {
                    aryFrameAnimate[i].setPicStr(m_listFrameName[1]);
                }
                else if (ary[i] == 9)
                {
                    aryFrameAnimate[i].setPicStr(m_listFrameName[2]);
                }
                else if (ary[i] >= 10)
                {
                    aryFrameAnimate[i].setPicStr(m_listFrameName[3]);
                }
            }
        }

		/// <summary>
		/// Each call advances every cell's symbol and frame animation by one step, but only while
		/// setAniPlay has turned playback on.
		/// </summary>
		public void tick()
		{
            if (m_bPlay)
            {
                for (i = 0; i < 15; ++i)
                {
                    aryGameAnimate[i].tick();
                    aryFrameAnimate[i].tick();
                }
            }
		}

        /// <summary>
        /// Demo that plays all 15 cells with looping symbols and frames.
        /// </summary>
        public void testStart()
        {
            int[] gg = new int[] { 4, 5, 1, 2, 8, 0, 10, 11, 7, 5, 3, 6, 7, 0, 0 };
            SetIconList(gg);

            bool[] ary = new bool[] { true,true,true,true,true,true,true,true,true,
                true,true,true,true,true,true};
            
            int[] aryWild = new int[15];
            for (i = 0; i < aryWild.Length; ++i)
            {
                aryWild[i] = getWildMultiple(gg[i]);
            }

            setAniPlay(ary, 0,aryWild, gg);
        }

        /// <summary>
        /// Demo of type 3 on every cell except the twelfth.
        /// </summary>
        public void testStart2()
        {
            int[] gg = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11,9 , 1, 2, 3 };
            SetIconList(gg);

            bool[] ary = new bool[] { true,true,true,true,true,true,true,true,true,
                true,true,false,true,true,true};

            int[] aryWild = new int[15];
            for (i = 0; i < 15; ++i)
            {
                aryWild[i] = getWildMultiple(gg[i]);
            }
             
            setAniPlay(ary, 3, aryWild, gg);
        }

        public void testStart3()
        {
            int[] gg = new int[] { 4, 5, 1, 2, 8, 0, 10, 11, 7, 5, 3, 6, 7, 0, 0 };
            SetIconList(gg);

            bool[] ary = new bool[] { true, true, true, true, true, true, true, true, true,
                true,true,true,true,true,true};

            int[] aryWild = new int[15];
            for (i = 0; i < aryWild.Length; ++i)
            {
                aryWild[i] = getWildMultiple(gg[i]);
                Debug.Log(aryWild[i]);
            }

            setAniPlay(ary, 1, aryWild,gg);
        }

        /// <summary>
        /// Demo in which only the cells holding icons 10 and 11 play, once.
        /// </summary>
        public void testStart4()
        {
            int[] gg = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11,  9, 1, 2, 3 };
            SetIconList(gg);

            bool[] ary = new bool[15];
            int[] aryWild = new int[15];
            for (i = 0; i < 15; ++i)
            {
                if (gg[i] == 10 || gg[i] == 11)
                {
                    ary[i] = true;

                }
                else
                {
                    ary[i] = false;
                }
                aryWild[i] = getWildMultiple(gg[i]);
            }

            setAniPlay(ary, 2, aryWild, gg);
        }

        /// <summary>
        /// Demo in which only the icon 9 cell plays, looping with its frame.
        /// </summary>
        public void testStart5()
        {
            int[] gg = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 9, 1, 2, 3 };
            SetIconList(gg);

            bool[] ary = new bool[15];
            int[] aryWild = new int[15];
            for (i = 0; i < 15; ++i)
            {
                if (gg[i] == 9)
                {
                    ary[i] = true;

                }
                else
                {
                    ary[i] = false;
                }
                aryWild[i] = getWildMultiple(gg[i]);
            }

            setAniPlay(ary, 0, aryWild, gg);
        }

        /// <summary>
        /// Icon 10 gets a random multiple from 0 to 4, because the integer Random.Range excludes
        /// its upper bound; every other icon gets 0.
        /// </summary>
        public int getWildMultiple(int index)
        {
            int iMultiple = 0;
            if (index == 10) iMultiple = Random.Range(0, 5);
            return iMultiple;
        }
    }
}
