using UnityEngine;

namespace Game29
{
    // The Game29 screen: reels, lines, bonus message, free-game board and characters
    public class MainGame : MonoBehaviour
    {
        public bool OfflineMode = false;
        public UIWidget m_Lines;
        public UISprite m_LineBG;
        public GameObject m_objBonusMeg;
        public GameObject m_3DPanel;
        public NumberDisplayer m_FreeNum;
        public UISprite m_FreebgNum;
        public UISprite m_freeGameBg;
        public UIWidget m_BonusWidget;
        public CSpine m_Spine;
        public CBtnBetControl m_BetControl;
        public CBar[] m_Bars;
        public CBarFrame[] m_BarFrames;
        public CIconAni m_IconAni;
        public CBonusGame m_BonusGame;
        public CFreeGame m_FreeGame;

        void Start()
        {
            // the free-game count on the free board, 2 digits centred
            if (m_FreeNum != null)
            {
                m_FreeNum.initNumberDisplayer(m_FreebgNum.gameObject, "freeNum", string.Empty, 2, 100, 50, 1);
            }
        }

        // the screen's parts run on its frames
        void Update()
        {
            if (m_BetControl != null)
            {
                m_BetControl.tick();
            }
            for (int i = 0; m_Bars != null && i < m_Bars.Length; i++)
            {
                m_Bars[i].tick();
            }
            for (int i = 0; m_BarFrames != null && i < m_BarFrames.Length; i++)
            {
                m_BarFrames[i].tick();
            }
            if (m_IconAni != null)
            {
                m_IconAni.tick();
            }
            if (m_BonusGame != null)
            {
                m_BonusGame.tick();
            }
            if (m_FreeGame != null)
            {
                m_FreeGame.tick();
            }
        }

        // light + dark bet of the round
        public int getTotlaBet
        {
            get { return GameRoot.instance.m_GameControlMgr.totalBetValue; }
        }

        // the line background of the normal game, or of free board 1..3
        public void SetLineBG(bool bFree, int index)
        {
            if (m_LineBG != null)
            {
                m_LineBG.spriteName = bFree ? "line_bg_free" + index : "line_bg";
            }
        }

        public void ReSetBonusAlpha()
        {
            if (m_BonusWidget != null)
            {
                m_BonusWidget.alpha = 1;
            }
        }

        // back to the normal board: no bonus message, no free-game board
        public void ResetNormalGame()
        {
            m_objBonusMeg.SetActive(false);
            if (m_FreebgNum != null)
            {
                m_FreebgNum.gameObject.SetActive(false);
            }
            if (m_freeGameBg != null)
            {
                m_freeGameBg.gameObject.SetActive(false);
            }
            if (m_Lines != null)
            {
                m_Lines.gameObject.SetActive(true);
            }
        }
    }
}
