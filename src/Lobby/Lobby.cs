namespace Lobby
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Utility;

    // The root of the lobby UI (the "LobbyPanel" bundle), kept across the game scenes while logged in
    public partial class Lobby : MonoBehaviour
    {
        public static Lobby lobby;
        public static bool redGuideTest = false;

        // panels of the bundle
        public PictureDB m_FacebookPhoto;
        public Public.SoundsLoader sounds;
        public UIAtlas m_LobbyGenericV2;
        public TextAsset machineInfoFile;
        public BoxCollider panelMask;
        public GameObject functionPanel;
        public GameObject cardAnimPanel;
        public GameObject backgroundPanel;
        public GameObject objGiftBox;
        public GameObject panelLeaderboard;
        public GameObject panelSilverCoinCollect;
        public string[] positionNames = new string[0];

        // panels loaded on demand (BundleLoader) and set by their loaders
        public GameObject panelSound;
        public GameObject panelPuzzle;
        public GameObject panelCustomerService;
        public GameObject panelItems;
        public GameObject panelGuide;
        public GameObject panelLottery;
        public GameObject panelBulletin;
        public GameObject upCardMsgBox;
        public GameObject panelRedEnvelopeCode;
        public GameObject panelReferralsShareCode;

        // lobby state
        public bool isRecvBasicInfo = false;
        public bool isBannerDowinload = false;
        public bool isUnderLottery = false;
        public List<int> soonGameList = new List<int>();
        public Dictionary<string, PuzzleData> puzzleDatas = new Dictionary<string, PuzzleData>();

        private bool m_bRedEnvelopeCodePageOpen = false;

        // the lobby's clock
        public DateTime dateTime
        {
            get { return DateTime.Now; }
        }

        void Awake()
        {
            lobby = this;
            // the bundle's banner pictures are in it (XUBanner): nothing to download
            isBannerDowinload = true;
            // each login's lobby waits for its own list of open games (4)
            GameSelectHandler.isRecvGameEnable = false;
            if (!XMain.isDestroy)
            {
                XMain.instance.lobby = this;
                // the lobby's main-service packets: missions and achievements (11)
                if (XMain.instance.mainService != null)
                {
                    XMain.instance.mainService.addPacketProcessor(11, MissionAchieveNetwork.RcvMissionAchieveData);
                    addPanelPacketProcessors(XMain.instance.mainService);
                }
            }
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            if (lobby == this)
            {
                lobby = null;
            }
            if (!XMain.isDestroy && XMain.instance.lobby == this)
            {
                XMain.instance.lobby = null;
            }
        }

        //---------------------------------------------
        // players
        //---------------------------------------------

        // asks the server for the Facebook id behind a player's picture, as TransactionPlayerListPage does
        public void RequestFacebookID(string playerName)
        {
            if (string.IsNullOrEmpty(playerName) || XMain.isDestroy)
            {
                return;
            }
            XMain.instance.send(Communication.ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0, 15, 1 }, System.Text.Encoding.Unicode.GetBytes(playerName) }));
        }

        // the rank of a level, as BasicInfo.setRankByLevel draws it: -1 for none, else 1..8
        public int GetRankLv(int level)
        {
            if (level <= 0)
            {
                return -1;
            }
            int[] limits = { 49, 199, 999, 4999, 9999, 19999, 49999 };
            for (int i = 0; i < limits.Length; i++)
            {
                if (level <= limits[i])
                {
                    return i + 1;
                }
            }
            return limits.Length + 1;
        }

        // the title of a position (positionNames of the bundle, system messages)
        public string GetNameByPosition(int position)
        {
            if (position < 0 || position >= positionNames.Length)
            {
                return string.Empty;
            }
            return RentetiaUtility.GetSystemMsg(positionNames[position]);
        }

        //---------------------------------------------
        // panels
        //---------------------------------------------

        public void SilverCoinCollectVisibleSw()
        {
            if (panelSilverCoinCollect != null)
            {
                panelSilverCoinCollect.SetActive(!panelSilverCoinCollect.activeSelf);
            }
        }

        public void SilverCoinCollectClose()
        {
            if (panelSilverCoinCollect != null)
            {
                panelSilverCoinCollect.SetActive(false);
            }
        }

        public bool CheckFromRedEnvelopeCodePageOpen()
        {
            return m_bRedEnvelopeCodePageOpen;
        }

        public void SetRedEnvelopeCodePageOpenState(bool open)
        {
            m_bRedEnvelopeCodePageOpen = open;
        }

        // the red envelope code page (panelRedEnvelopeCode) shows the code the player came with
        public void UpdateRedEnvelopeCode()
        {
            if (panelRedEnvelopeCode == null)
            {
                return;
            }
            m_bRedEnvelopeCodePageOpen = true;
            fillCode(panelRedEnvelopeCode, RentetiaUtility.EscapeURLGetString("10ActivityCode"));
        }

        // the referral page (panelReferralsShareCode) shows the share code the player came with
        public void UpdateReferralsShareCode()
        {
            if (panelReferralsShareCode == null)
            {
                return;
            }
            fillCode(panelReferralsShareCode, RentetiaUtility.EscapeURLGetString("10ReferralsShareCode"));
        }

        private static void fillCode(GameObject panel, string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return;
            }
            UIInput input = panel.GetComponentInChildren<UIInput>();
            if (input != null)
            {
                input.value = code;
            }
        }
    }
}
