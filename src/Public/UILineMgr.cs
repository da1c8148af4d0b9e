/*
 * Builds and plays line graphics laid over a grid of 5 cells across and 3 down. Awake creates a
 * left line panel, and a right one when m_LineData_R has entries, from the m_Panel prefab. It
 * fills each panel with one UILineUnit per TextAsset, and each unit puts together its tiles from
 * atlas sprites and may add a UILineDir. SetLine or SetLine_R shows the chosen lines and starts a
 * reveal that lasts m_iPlayTick frames. During the reveal, Update slides the panel's clip window
 * open, driven by direction progress or by plain time, then calls LinesFinish. ResetLines hides
 * every line and clips the panels again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Public
{
    public class UILinesMgr : MonoBehaviour
    {
        /// <summary>
        /// m_iRow is the horizontal cell count and m_iColumn the vertical one, which is how
        /// UILineUnit uses them.
        /// </summary>
        const int m_iRow = 5;
        const int m_iColumn = 3;
        [SerializeField]
        GameObject m_Unit;
        [SerializeField]
        GameObject m_Panel;
        public UIAtlas m_LineAtlas;

        public int m_iLineDepth;
        public int m_iDirDepth;
        /// <summary>
        /// Reveal length in Update calls. Ticks 0 through m_iPlayTick each draw, so the default of
        /// 20 takes 21 frames before the finish callback.
        /// </summary>
        public int m_iPlayTick = 20;
        public TextAsset[] m_LineData;
        public string m_sLinesName;
        public GameObject m_Dir;
        public bool UseTrail;

        public TextAsset[] m_LineData_R;
        public string m_sLinesName_R;
        public GameObject m_Dir_R;
        public bool UseTrail_R;
        UIPanel m_DirPanel;
        UIPanel m_LinePanel;
        UIPanel m_LinePanel_R;

        [HideInInspector]
        public LinesFinishDelegate LinesFinish;
        [HideInInspector]
        public LinesFinishDelegate LinesFinish_R;

        List<UILineUnit> m_AllLines = new List<UILineUnit>();
        List<UILineUnit> m_AllLines_R = new List<UILineUnit>();

        /// <summary>
        /// In an NGUI clip region, x and y are the centre offset and z and w the size. Setting x =
        /// -z shifts the window one full width to the left and hides the lines, and moving x to 0
        /// shows them.
        /// </summary>
        Vector4 m_ClipRegion = Vector4.zero;
        Vector4 m_ClipRegion_R = Vector4.zero;

        float m_fNowTick;
        bool m_bDraw;
        float m_fNowTick_R;
        bool m_bDraw_R;

        /// <summary>
        /// Indices into m_AllLines of the lines on show. SetLine keeps the caller's list object
        /// itself.
        /// </summary>
        List<int> m_LineList = new List<int>();
        List<int> m_LineList_R = new List<int>();

        float DirProgress;
        float DirProgress_R;

        void Awake()
        {
            m_DirPanel = transform.FindChild("DirPanel").GetComponent<UIPanel>();
            m_DirPanel.depth = m_iDirDepth;

            m_LinePanel = NGUITools.AddChild(gameObject, m_Panel).GetComponent<UIPanel>();
            m_LinePanel.depth = m_iLineDepth;
            m_ClipRegion = m_LinePanel.finalClipRegion;
            // Starts fully clipped, so nothing shows before SetLine.
            m_ClipRegion.x = -m_ClipRegion.z;

            m_LinePanel.baseClipRegion = m_ClipRegion;
            m_LinePanel.transform.name = "LinePanel";
            // Without right-hand data the right panel is never created and m_AllLines_R stays
            // empty.
            if (m_LineData_R.Length > 0)
            {
                m_LinePanel_R = NGUITools.AddChild(gameObject, m_Panel).GetComponent<UIPanel>();
                m_LinePanel_R.depth = m_iLineDepth;
                m_ClipRegion_R = m_LinePanel_R.finalClipRegion;
                // The right panel starts with its window shifted right by twice its width.
                m_ClipRegion_R.x = m_ClipRegion_R.z * 2;

                m_LinePanel_R.baseClipRegion = m_ClipRegion_R;
                m_LinePanel_R.transform.name = "LinePanel_R";
            }
            UILineUnit LineUnit = null;
            for (int i = 0; i < m_LineData.Length; i++)
            {
                // The sprite prefix gets a two-digit number starting at 1, e.g. m_sLinesName +
                // "03" for the third asset. Units keep the asset order, so index i in SetLine
                // means m_LineData[i].
                LineUnit = new UILineUnit(NGUITools.AddChild(m_LinePanel.gameObject, m_Unit),
                    m_LineData[i], m_LineAtlas, m_sLinesName + (i + 1).ToString("00"), m_iRow, m_iColumn, m_Unit,
                    m_ClipRegion.z, m_ClipRegion.w, m_Dir, m_DirPanel.gameObject, UseTrail);
                m_AllLines.Add(LineUnit);
            }

            for (int i = 0; i < m_LineData_R.Length; i++)
            {
                LineUnit = new UILineUnit(NGUITools.AddChild(m_LinePanel_R.gameObject, m_Unit),
                    m_LineData_R[i], m_LineAtlas, m_sLinesName_R + (i + 1).ToString("00"), m_iRow, m_iColumn, m_Unit,
                    m_ClipRegion_R.z, m_ClipRegion_R.w, m_Dir_R, m_DirPanel.gameObject, UseTrail_R, true);
                m_AllLines_R.Add(LineUnit);
            }
        }

        void Update()
        {
            if (m_bDraw)
            {
                // The check is strict, so tick m_iPlayTick itself still draws with progress 1
                // before the reveal ends.
                if (m_fNowTick > m_iPlayTick)
                {
                    m_bDraw = false;
                    if (LinesFinish != null)
                    {
                        LinesFinish();
                    }
                }
                else
                {
                    if (m_Dir != null)
                    {
                        // Each listed line moves its own direction object, and DirProgress ends up
                        // holding the value from the last line in the list. A unit without a
                        // UILineDir returns 0, and an empty list leaves the previous value in
                        // place.
                        for (int i = 0; i < m_LineList.Count; i++)
                        {
                            DirProgress = m_AllLines[m_LineList[i]].DirDraw(m_fNowTick / m_iPlayTick);
                        }
                    }
                    else
                    {
                        DirProgress = m_fNowTick / m_iPlayTick;
                    }
                    // Progress 0 keeps x at -z (hidden) and progress 1 brings it to 0. For
                    // example, a width of 800 at progress 0.5 gives x = -400.
                    m_ClipRegion.x = -Mathf.Lerp(m_ClipRegion.z, 0, DirProgress);
                    m_LinePanel.baseClipRegion = m_ClipRegion;
                    m_fNowTick++;
                }
            }
            if (m_bDraw_R)
            {
                if (m_fNowTick_R > m_iPlayTick)
                {
                    m_bDraw_R = false;
                    if (LinesFinish_R != null)
                    {
                        LinesFinish_R();
                    }
                }
                else
                {
                    if (m_Dir_R != null)
                    {
                        for (int i = 0; i < m_LineList_R.Count; i++)
                        {
                            DirProgress_R = m_AllLines_R[m_LineList_R[i]].DirDraw(m_fNowTick_R / m_iPlayTick);
                        }
                    }
                    else
                    {
                        DirProgress_R = m_fNowTick_R / m_iPlayTick;
                    }
                    // The right side lerps x from +z toward 0 using the absolute progress, so its
                    // window opens from the other edge.
                    m_ClipRegion_R.x = Mathf.Lerp(m_ClipRegion_R.z, 0, Mathf.Abs(DirProgress_R));
                    m_LinePanel_R.baseClipRegion = m_ClipRegion_R;
                    m_fNowTick_R++;
                }
            }

            // Fading and direction updates run every frame for listed lines, even after the reveal
            // has finished.
            for (int i = 0; i < m_LineList.Count; i++)
            {
                m_AllLines[m_LineList[i]].LineUpdate();
            }
            for (int i = 0; i < m_LineList_R.Count; i++)
            {
                m_AllLines_R[m_LineList_R[i]].LineUpdate();
            }
        }

        [HideInInspector]
        public delegate void LinesFinishDelegate();

        public void SetLine(List<int> indexList)
        {
            // Every index must be valid for m_AllLines. The clip x is not rewound here; only
            // ResetLines moves it back to hidden.
            m_LineList = indexList;
            for (int i = 0; i < m_LineList.Count; i++)
            {
                m_AllLines[m_LineList[i]].SetDraw();
            }
            m_bDraw = true;
            m_fNowTick = 0;
        }

        public void StartLinesAlphaAni(int index)
        {
            // Has a visible effect only if index is also in the current list, because LineUpdate
            // runs only for listed lines.
            m_AllLines[index].StartAlphaAni();
        }

        public void SetLine_R(List<int> indexList)
        {
            // Needs the right-hand panel from Awake; every index must be valid for m_AllLines_R.
            m_LineList_R = indexList;
            for (int i = 0; i < m_LineList_R.Count; i++)
            {
                m_AllLines_R[m_LineList_R[i]].SetDraw();
            }
            m_bDraw_R = true;
            m_fNowTick_R = 0;
        }

        public void StartLinesAlpha_R(int index)
        {
            m_AllLines_R[index].StartAlphaAni();
        }

        public void ResetLines()
        {
            // m_AllLines has one unit per m_LineData entry, so this loop covers every unit.
            // m_LineList keeps its indices afterwards.
            for (int i = 0; i < m_LineData.Length; i++)
            {
                m_AllLines[i].Reset();
            }
            m_ClipRegion = m_LinePanel.finalClipRegion;
            m_ClipRegion.x = -m_ClipRegion.z;
            m_LinePanel.baseClipRegion = m_ClipRegion;

            if (m_LineData_R.Length > 0)
            {
                for (int i = 0; i < m_LineData_R.Length; i++)
                {
                    m_AllLines_R[i].Reset();
                }
                m_ClipRegion_R = m_LinePanel_R.finalClipRegion;
                // Both panels go back to x = -z from their final clip regions, and both reveals
                // stop at tick 0.
                m_ClipRegion_R.x = -m_ClipRegion_R.z;
                m_LinePanel_R.baseClipRegion = m_ClipRegion_R;
            }
            m_bDraw = false;
            m_fNowTick = 0;

            m_bDraw_R = false;
            m_fNowTick_R = 0;
        }

        /// <summary>
        /// One line: a root carrying a UIWidget whose alpha fades the whole line, one tile per grid
        /// cell the atlas provides, and an optional UILineDir.
        /// </summary>
        public class UILineUnit
        {
            UILineDir m_LineDir;
            bool m_bfadeOut;
            bool m_bAlpha;
            float m_fCount;
            UIWidget m_Widge;
            GameObject m_Line;

            public UILineUnit(GameObject e_LineUnit, TextAsset e_TextAsset,
                UIAtlas e_Atlas, string e_sObjName, int e_iRow, int e_iColumn, GameObject e_Unit,
                float e_fWidth, float e_fHeight, GameObject e_Dir, GameObject e_DirPanel, bool e_bUseTrail, bool e_bReverse = false)
            {
                //1 set Position and UIWidge and Atlas
                m_Line = e_LineUnit;
                m_Line.gameObject.AddComponent<UIWidget>();
                m_Line.transform.name = e_TextAsset.name;
                UISprite sprite = null;
                Vector2 vSpritePos = Vector2.zero;

                //2 set All Sprites
                for (int i = 0; i < e_iRow * e_iColumn; i++)
                {
                    // Atlas sprites are looked up as prefix_00 to prefix_14. A missing sprite, or
                    // one no wider and no taller than 1, gets no tile.
                    var spritedata = e_Atlas.GetSprite(e_sObjName + "_" + i.ToString("00"));
                    if (spritedata != null)
                    {
                        if (spritedata.width > 1 || spritedata.height > 1)
                        {
                            sprite = NGUITools.AddChild(e_LineUnit, e_Unit).AddComponent<UISprite>();
                            sprite.GetComponent<UISprite>().width = (int)(e_fWidth / e_iRow);
                            sprite.GetComponent<UISprite>().height = (int)(e_fHeight / e_iColumn);
                            sprite.GetComponent<UISprite>().atlas = e_Atlas;
                            sprite.GetComponent<UISprite>().spriteName = e_sObjName + "_" + i.ToString("00");

                            // Each cell is width/5 by height/3, with column i % 5 and row i / 5,
                            // and the grid is centred on the origin. With width 1000 and height
                            // 600, i = 0 sits at (-400, 200) and i = 7 at (0, 0).
                            vSpritePos.x = (i % e_iRow) * (e_fWidth / e_iRow) - (e_fWidth / e_iRow) * ((e_iRow - 1) / 2f);
                            vSpritePos.y = (e_fHeight / e_iColumn) * ((e_iColumn - 1) / 2f) - ((i - i % e_iRow) / e_iRow) * (e_fHeight / e_iColumn);
                            sprite.transform.localPosition = vSpritePos;
                            sprite.name = "_" + i.ToString("00");
                            sprite.gameObject.SetActive(true);
                        }
                    }
                }

                //3 set Unit Atrribute and Dir
                m_Widge = m_Line.GetComponent<UIWidget>();
                if (e_Dir != null)
                {
                    // The direction object goes into the shared direction panel, not under this
                    // line, and is given its prefab sprite's height.
                    var h = e_Dir.GetComponent<UISprite>().height;
                    m_LineDir = new UILineDir(
                    NGUITools.AddChild(e_DirPanel, e_Dir), e_TextAsset, h, e_fWidth, e_fHeight, e_bUseTrail, e_bReverse);
                }
                // Stays hidden until SetDraw.
                m_Line.SetActive(false);
            }

            public float DirDraw(float e_fTimer)
            {
                if (m_LineDir != null)
                {
                    return m_LineDir.Draw(e_fTimer);
                }
                return 0;
            }

            public void LineUpdate()
            {
                // Alpha swings by 0.02 per call between 0.01 and 1, about 50 calls each way,
                // starting downward after StartAlphaAni.
                if (m_bAlpha)
                {
                    if (m_bfadeOut)
                    {
                        m_fCount -= 0.02f;
                        m_Widge.alpha = m_fCount;

                        if (m_Widge.alpha <= 0.01f)
                        {
                            m_Widge.alpha = 0.01f;
                            m_bfadeOut = false;
                        }
                    }
                    else
                    {
                        m_fCount += 0.02f;
                        m_Widge.alpha = m_fCount;

                        if (m_Widge.alpha >= 1.0f)
                        {
                            m_Widge.alpha = 1.0f;
                            m_bfadeOut = true;
                        }
                    }
                }
                if (m_LineDir != null)
                {
                    m_LineDir.DirUpdate();
                }
            }

            public void SetDraw()
            {
                m_Line.SetActive(true);
            }

            public void StartAlphaAni()
            {
                m_fCount = 1f;
                m_bfadeOut = true;
                m_bAlpha = true;
            }

            public void Reset()
            {
                // Stops fading, restores full alpha, hides the line and resets its direction
                // object.
                m_bAlpha = false;
                m_bfadeOut = false;
                m_Widge.alpha = 1.0f;
                m_Line.SetActive(false);
                if (m_LineDir != null)
                {
                    m_LineDir.Reset();
                }
            }
        }
    }
}
