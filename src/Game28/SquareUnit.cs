/*
 * Represents one animated square cell with a symbol image and a translucent dark overlay.
 * initSquareUnit clones pabCube twice, once for the symbol at the given depth and once at depth 5
 * with alpha 0.47 for the overlay, which starts hidden. Getter methods and setter-only properties
 * expose the start flag, state and end level, and the caller drives a movement distance through
 * the distance helpers. Initial resets the frame animation, and tick plays it and reports when it
 * has finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game28
{
    public class SquareUnit : MonoBehaviour
    {
        public GameObject pabCube = null;
        private UISprite sDark = null;
        private UISprite dCurrentImage = null;
        /// <summary>
        /// Static frame names indexed by type: 0 Star, 1 Spade, 2 Heart, 3 Diamond, 4 Club, in the
        /// same order as getTypeName.
        /// </summary>
        private List<string> normalList = null;

        public int iNo;
        int m_iEndLevel;
        int m_iIndex;
        int m_iRepeat;
        float m_fDistance;
        int m_iState;
        bool m_bStart;   

        public void initSquareUnit(int idepth,int no)
        {
            iNo = no;
            GameObject cubeObj = (GameObject)Object.Instantiate(pabCube);
            cubeObj.transform.parent = gameObject.transform;
            cubeObj.transform.localScale = new Vector3(1, 1, 1);
            cubeObj.transform.localPosition = new Vector3(0, 0, 0);
            dCurrentImage = cubeObj.GetComponentInChildren<UISprite>();
            dCurrentImage.spriteName = "Club0";
            dCurrentImage.depth = idepth;
            normalList = new List<string>();
            normalList.Add("Star0");
            normalList.Add("Spade0");
            normalList.Add("Heart0");
            normalList.Add("Diamond0");
            normalList.Add("Club0");

            GameObject cubeObj2 = (GameObject)Object.Instantiate(pabCube);
            cubeObj2.name = "cubeDark";
            cubeObj2.transform.parent = gameObject.transform;
            cubeObj2.transform.localScale = new Vector3(1, 1, 1);
            cubeObj2.transform.localPosition = new Vector3(0, 0, 0);
            sDark = cubeObj2.GetComponentInChildren<UISprite>();
            sDark.depth = 5;
            sDark.name = "sDark";
            sDark.spriteName = "point";
            sDark.alpha = 0.47f;
            sDark.gameObject.SetActive(false);
            m_bStart = false;
            m_iState = 0;
        }
        public bool GetStart()
        {
            return m_bStart;
        }
        public bool SetStart
        {
            set
            {
                m_bStart = value;
            }
        }

        public int GetState()
        {
            return m_iState;
        }
        public int SetState
        {
            set
            {
                m_iState = value;
            }
        }
        public int GetEndLevel()
        {
            return m_iEndLevel;
        }
        public int SetEndLevel
        {
            set
            {
                m_iEndLevel = value;
            }
        }

        /// <summary>
        /// Target y for the end level at 129 units per level: level 1 gives 0, and level 3 gives
        /// -258.
        /// </summary>
        public int GetEndPosition()
        {
            int endPos = (m_iEndLevel-1)*-129;
            return endPos;
        }

        /// <summary>
        /// Distance starts at 5 and grows by 2 or 4 per call; ReboundDistance flips and shrinks it,
        /// so 13 becomes -4.55.
        /// </summary>
        public void InitialDistance()
        {
            m_fDistance = 5;
        }
        public void AddDistance()
        {
            m_fDistance += 2;
        }
        public void AddDistanceDown()
        {
            m_fDistance += 4;
        }
        public float GetDistance()
        {   
            return m_fDistance;
        }
        public void ReboundDistance()
        {
            m_fDistance *= -0.35f;
        }
        public void Set1stPicture()
        {
            if(dCurrentImage.isVisible == false)
                dCurrentImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Resets the frame and loop counters and shows frame 0 of the type, for example Heart0 for
        /// type 2; call it before a tick sequence.
        /// </summary>
        public void Initial(int type)
        {
            m_iIndex = 0 ;
            m_iRepeat = 0;
            if (dCurrentImage.isVisible == false)
                dCurrentImage.gameObject.SetActive(true);
            dCurrentImage.spriteName = getTypeName(type)+m_iIndex;
        }

        /// <summary>
        /// Index must be 0-4 into normalList, or the list indexer throws.
        /// </summary>
        public void AssignPicture(int index)
        {
            dCurrentImage.spriteName = normalList[index];   
        }

        public void ShowDark(bool show)
        {
            if(show == true)
            {
                sDark.gameObject.SetActive(true);
            }
            else
            {
                sDark.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows frame m_iIndex, then advances it. Frames 0-8 play twice: after the first pass the
        /// index resets to 0, and after the second the image settles on frame 9 and 1 is returned.
        /// Counting from Initial, calls 1-17 return 0, and call 18 shows frame 8, switches to frame
        /// 9 and returns 1. Every later call shows frame 9 and returns 1 until Initial runs again.
        /// </summary>
        public int tick(int type)
        {
            dCurrentImage.spriteName = getTypeName(type) + m_iIndex;
            ++m_iIndex;
            if(m_iIndex >= 9)
            {
                ++m_iRepeat;
                if(m_iRepeat >= 2)
                {
                    m_iIndex = 9;             
                    dCurrentImage.spriteName = getTypeName(type) + m_iIndex;
                    return 1 ;
                }
                else
                {
                    m_iIndex = 0;
                }
            }

            return 0;
        }
    
        /// <summary>
        /// Any type outside 0-3 maps to Club.
        /// </summary>
        public string getTypeName(int iType)
        {
            string str = string.Empty;
            switch(iType)
            {
                case 0:
                    str = "Star";
                    break;
                case 1:
                    str = "Spade";
                    break;
                case 2:
                    str = "Heart";
                    break;
                case 3:
                    str = "Diamond";
                    break;
                default:
                    str = "Club";
                    break;
            }
            return str;
        }
    }
}
