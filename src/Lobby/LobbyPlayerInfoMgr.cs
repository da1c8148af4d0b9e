/*
 * Shows another player's profile panel with buttons for social actions and item cards, and keeps
 * those buttons in step with the lobby's friend, block and follow lists. Open fills the sub-panels
 * and then calls UpdateBtnStatus, which decides which buttons are shown and which are enabled.
 * Every button leads into OnItemBtnClick. It either sends a request to the server, opens a
 * confirmation box whose callback does the work, or hands the name to another lobby panel. A
 * report cooldown is shared by UpdateBtnStatus, onReportScamSuccess and Update through m_CountDown
 * and m_DateTime, and its start time is kept in PlayerPrefs so it survives closing the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Communication;
using Utility;

namespace Lobby
{
    public class PlayerInfoMgr : MonoBehaviour
    {
        public UIActiveRatio m_ActRatio;
        public UIPlayerBaseInfo m_PlayerBaseInfo;
        public PanelAchievement m_Achievement;
        public GameObject m_CardItemPage;

        // 功能区的按钮
        public UIButton m_WatchBtn;
        public UIButton m_WhisperBtn;
        public UIButton m_AddBlackBtn;
        public UIButton m_AddFriendBtn;
        public UIButton m_ReportScamBtn;
        public UIButton m_UseCardBtn;
        public UIButton m_JiChiBtn;
        public UIButton m_LuckyBtn;
        public UIButton m_SquelchBtn;
        public UIButton m_FortuneCatBtn;
        public UIButton m_FirecrackerBtn;
        public UIButton m_DelBlackBtn;
        public UIButton m_DelFriendBtn;
        public UIButton m_StopWatchBtn;
        /// <summary>
        /// Filled image that shows how much of the report cooldown is left; its BoxCollider is
        /// switched on only while the fill is above zero.
        /// </summary>
        public UITexture m_CDImg;
        /// <summary>
        /// Length of the report cooldown in minutes, compared against TimeSpan.TotalMinutes.
        /// </summary>
        private const float m_bilkTime = 30f;
        /// <summary>
        /// While true, Update recomputes the cooldown fill every frame.
        /// </summary>
        private bool m_CountDown = false;
        /// <summary>
        /// Start of the current cooldown, either read back from PlayerPrefs or set when a report
        /// succeeds.
        /// </summary>
        private System.DateTime m_DateTime = System.DateTime.MinValue;
        /// <summary>
        /// Follow entry for the shown player as found by the last UpdateBtnStatus; it is null when
        /// the player is not followed, and then onClickStopFollow does nothing.
        /// </summary>
        private FollowUnit m_WatchUnit;

        /// <summary>
        /// Clones of the whisper button, created only for the Vietnamese layout; they stay null
        /// otherwise, so any access to them must sit behind the same language check.
        /// </summary>
        private GameObject butFBFriendList;
        private GameObject butGiftSend;

        /// <summary>
        /// Rearranges the button bar for the Vietnamese language and adds two buttons cloned from
        /// the whisper button; for any other language it returns at once.
        /// </summary>
        private void AddNewButton()
        {
            if (RentetiaUtility.languageCode != IFacebook.LanguageCode.LC_VIETNAMESE) return;
            m_ReportScamBtn.transform.localPosition = new Vector3(92, -149);

            m_AddFriendBtn.transform.localPosition = new Vector3(92, -149);

            m_AddBlackBtn.transform.localPosition = new Vector3(92, -149);

            m_WatchBtn.transform.localPosition = new Vector3(92, -149);

            UISprite sp = m_WhisperBtn.gameObject.GetComponent<UISprite>();
            sp.width = 190;
            sp.height = 50;
            m_WhisperBtn.transform.localPosition = new Vector3(336, 0);

            // The whisper sprite is resized before cloning, so both clones inherit the 190x50
            // size.
            butGiftSend = Instantiate(m_WhisperBtn.gameObject) as GameObject;
            butGiftSend.name = "butGiftSend";
            // Assigning transform.parent keeps the world transform, so the local position and
            // scale are reset afterwards to place the clone in the bar's own coordinates.
            butGiftSend.transform.parent = m_WhisperBtn.transform.parent.transform;
            butGiftSend.transform.localPosition = new Vector3(536, 0);
            butGiftSend.transform.localScale = Vector3.one;
            // OnItemBtnClick tells the clones apart from the other buttons by name, so they can
            // share the common handler.
            UIEventListener.Get(butGiftSend.gameObject).onClick = OnItemBtnClick;

            butFBFriendList = Instantiate(m_WhisperBtn.gameObject) as GameObject;
            butFBFriendList.name = "butFBFriendList";
            butFBFriendList.transform.parent = m_WhisperBtn.transform.parent.transform;
            butFBFriendList.transform.localPosition = new Vector3(736, 0);
            butFBFriendList.transform.localScale = Vector3.one;
            UIEventListener.Get(butFBFriendList.gameObject).onClick = OnItemBtnClick;

            UISprite sp1 = m_UseCardBtn.gameObject.GetComponent<UISprite>();
            sp1.width = 190;
            sp1.height = 50;
            m_UseCardBtn.transform.localPosition = new Vector3(936, 0);
        }

        /// <summary>
        /// Routes every function button to the single OnItemBtnClick dispatcher; the two Vietnamese
        /// clones are wired separately in AddNewButton.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(m_WatchBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_WhisperBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_AddBlackBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_AddFriendBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_ReportScamBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_DelBlackBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_DelFriendBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_StopWatchBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_UseCardBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_FortuneCatBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_JiChiBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_LuckyBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_FirecrackerBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_SquelchBtn.gameObject).onClick = OnItemBtnClick;
        }

        void Update()
        {
            if (m_CountDown)
            {
                // Elapsed minutes since the cooldown started, measured on the lobby's clock.
                double mins = (XMain.instance.lobby.dateTime - m_DateTime).TotalMinutes;

                // Once 30 minutes have passed, the countdown stops, the fill is cleared and the
                // collider is turned off.
                if (mins >= m_bilkTime)
                {
                    m_CountDown = false;

                    m_CDImg.fillAmount = 0.0f;
                    m_CDImg.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    // The fill shrinks linearly from 1 to 0. For example, 12 elapsed minutes gives
                    // 1 - 12/30 = 0.6, and a start time in the future (negative minutes) keeps it
                    // full.
                    m_CDImg.fillAmount = mins <= 0 ? 1.0f : 1.0f - ((float)mins / m_bilkTime);
                }
            }
        }

        /// <summary>
        /// Shows the panel for one player. The three sub-panels get the data first, and the button
        /// states are computed afterwards from the name now shown.
        /// </summary>
        public void Open(ref PlayerBaseInfo Data, ref List<int> ActiveRatio, ref List<int> Achievement)
        {
            NGUITools.SetActive(gameObject, true);
            m_PlayerBaseInfo.SetPlayerBaseInfo(ref Data);
            m_ActRatio.SetActiveRatio(ref ActiveRatio);
            m_Achievement.initAchieveData(Achievement);

            if (RentetiaUtility.languageCode == IFacebook.LanguageCode.LC_VIETNAMESE)
            {
                AddNewButton();
                UIButton butGS = butGiftSend.GetComponent<UIButton>();
                UIButton butFBL = butFBFriendList.GetComponent<UIButton>();

                butFBL.isEnabled = true;

                // The gift button is disabled when the profile is the local player's own, compared
                // by BasicInfo.theName.
                if (BasicInfo.theName == Data.PlayerName)
                {
                    butGS.isEnabled = false;
                }
                else
                {
                    butGS.isEnabled = true;
                }
            }

            // Passing the label's own text makes the name guard at the top of UpdateBtnStatus
            // pass.
            UpdateBtnStatus(m_PlayerBaseInfo.m_PlayerName.text);
        }

        /// <summary>
        /// Callback from the report panel. It stores the report time under the key
        /// BasicInfo.playerName and starts the cooldown that Update animates. The key does not
        /// include the reported player's name, so UpdateBtnStatus reads the same cooldown for every
        /// profile opened.
        /// </summary>
        void onReportScamSuccess()
        {
            PlayerPrefs.SetString(BasicInfo.playerName, XMain.instance.lobby.dateTime.ToString());
            m_CountDown = true;
            m_DateTime = XMain.instance.lobby.dateTime;
            m_CDImg.GetComponent<BoxCollider>().enabled = true;
        }



        /// <summary>
        /// 功能按鈕
        /// </summary>
        private void OnItemBtnClick(GameObject Sender)
        {
            // Dispatches on which button object raised the click, compared by reference; the shown
            // name is read once and is the target of every action.
            string pName = m_PlayerBaseInfo.m_PlayerName.text;

            if (Sender.Equals( m_ReportScamBtn.gameObject ))
            {
                // The report panel opens only when XMain exists; when the report succeeds,
                // onReportScamSuccess starts the cooldown.
                if (XMain.instance != null)
                    PanelBilkReport.Open(m_PlayerBaseInfo.m_PlayerName.text, onReportScamSuccess);
            }
            else if (Sender.Equals( m_AddFriendBtn.gameObject ))
            {
                // Shows the loading indicator, then sends a two-byte opcode followed by the name
                // encoded as UTF-16 little-endian; waitAddResult tells FriendsMgr that a reply is
                // pending.
                XMain.instance.ShowLoading(true, 5, true);
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[2] { 0x00, 0x33 }, System.Text.Encoding.Unicode.GetBytes(pName)));
                FriendsMgr.waitAddResult = true;
            }
            else if (Sender.Equals( m_DelFriendBtn.gameObject ) || Sender.Equals( m_DelBlackBtn.gameObject ))
            {
                // Both remove buttons share one confirmation box; OnRemovePlayer decides
                // afterwards which list the name is taken off.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30005) + " " + pName + "?", OnRemovePlayer, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else if (Sender.Equals( m_AddBlackBtn.gameObject ))
            {
                XMain.instance.ShowLoading(true, 5, true);
                // Same request shape as adding a friend, with a different opcode.
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[2] { 0x00, 0x3D }, System.Text.Encoding.Unicode.GetBytes(pName)));
                FriendsMgr.waitAddResult = true;
            }
            else if (Sender.Equals( m_WhisperBtn.gameObject ))
            {
                // Opens the whisper page for the name and hides this panel.
                XMain.instance.lobby.m_ChatController.OpenWhisperPage(pName, 1);
                NGUITools.SetActive(gameObject, false);
            }
            else if (Sender.Equals( m_WatchBtn.gameObject ))
            {
                XMain.instance.lobby.followPanel.addFollowPlayer(pName);
                // The watch button stays disabled until the next UpdateBtnStatus recomputes it.
                m_WatchBtn.isEnabled = false;
            }
            else if (Sender.Equals( m_StopWatchBtn.gameObject ))
            {
                // Asks for confirmation first; onClickStopFollow does the work.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21154), onClickStopFollow, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else if (Sender.Equals( m_UseCardBtn.gameObject ))
            {
                // Toggles between the activity-ratio view and the card page: whichever is visible
                // is hidden, and the other is shown.
                bool isShowActivePanel = m_CardItemPage.activeSelf;
                NGUITools.SetActive(m_ActRatio.gameObject, isShowActivePanel);
                NGUITools.SetActive(m_CardItemPage.gameObject, !isShowActivePanel);
            }
            else
            {
                // Each remaining button uses its own fixed card id on the shown player.
                if (Sender.Equals( m_FortuneCatBtn.gameObject ))
                {
                    ItemPanel.useCard2Player(pName, 50008);
                }
                else if (Sender.Equals( m_JiChiBtn.gameObject ))
                {
                    ItemPanel.useCard2Player(pName, 50007);
                }
                else if (Sender.Equals( m_LuckyBtn.gameObject ))
                {
                    ItemPanel.useCard2Player(pName, 50003);
                }
                else if (Sender.Equals( m_FirecrackerBtn.gameObject ))
                {
                    ItemPanel.useCard2Player(pName, 50001);
                }
                else if (Sender.Equals( m_SquelchBtn.gameObject ))
                {
                    ItemPanel.useCard2Player(pName, 50004);
                }

                // The language check comes before the clones are touched, because they are null
                // outside the Vietnamese layout; they are matched by name since none of the m_
                // button fields refers to them.
                if (RentetiaUtility.languageCode == IFacebook.LanguageCode.LC_VIETNAMESE)
                    if (Sender.name == butGiftSend.name)//选择送红包
                    {

                    }
                    else if (Sender.name == butFBFriendList.name)//选择功能为：显示游戏好友状态(下载了游戏的FB好友).
                    {
                        XMain.instance.lobby.launchBar.SwitchFBFriendsView();
                    }
            }
        }

        /// <summary>
        /// Confirmation callback for both remove buttons.
        /// </summary>
        void OnRemovePlayer(GameObject Sender)
        {
			// Bails out when XMain is being destroyed or any link down to the friends manager is
			// missing.
			if (XMain.isDestroy || XMain.instance == null || XMain.instance.lobby == null || XMain.instance.lobby.m_FriendsMgr == null) {
				return;
			}

            byte Op = 0;
            string pName = m_PlayerBaseInfo.m_PlayerName.text;

            // Friend status is checked first, so a name on both lists is removed from friends.
            if (XMain.instance.lobby.IsFriendPlayer(pName))
            {
                Op = 0x34;
            }
            else if (XMain.instance.lobby.IsBlockPlayer(pName))
            {
                Op = 0x3E;
            }
            else
            {
                // When the name is on neither list, a message box is shown and no request is sent.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30006), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            XMain.instance.ShowLoading(true, 5, true);
            XMain.instance.lobby.m_FriendsMgr.SendRemovePlayer(Op, pName);
        }

        /// <summary>
        /// Stops the cached follow and swaps the stop-watch button back to the watch button.
        /// </summary>
        public void onClickStopFollow(GameObject Sender)
        {
            if (m_WatchUnit != null)
            {
                m_WatchUnit.stopFollow();
                m_WatchBtn.gameObject.SetActive(true);
                m_StopWatchBtn.gameObject.SetActive(false);
            }
        }

        public void OnCloseBtnClick()
        {
            // Clears the lobby's reference before destroying, so the lobby does not keep pointing
            // at a destroyed panel.
            XMain.instance.lobby.m_UIPlayerInfo = null;
            Destroy(gameObject);
        }

        /// <summary>
        /// 更新按钮状态
        /// </summary>
        /// <param name="PlayerName"></param>
        public void UpdateBtnStatus(string PlayerName)
        {
            // Ignores calls for any name other than the one shown, so updates about other players
            // leave this panel unchanged.
            if (!PlayerName.Equals(m_PlayerBaseInfo.m_PlayerName.text))
            {
                return;
            }

            // Starts from a cleared cooldown and a disabled report button; the branches below
            // re-enable them where allowed.
            m_CountDown = false;
            m_CDImg.fillAmount = 0.0f;
            m_ReportScamBtn.isEnabled = false;

            // Own profile: the main buttons are shown but disabled, and the remove and stop-watch
            // buttons are hidden.
            if (PlayerName.Equals(BasicInfo.playerName))
            {
                m_WatchBtn.gameObject.SetActive(true);
                m_WhisperBtn.gameObject.SetActive(true);
                m_AddBlackBtn.gameObject.SetActive(true);
                m_AddFriendBtn.gameObject.SetActive(true);

                m_DelBlackBtn.gameObject.SetActive(false);
                m_DelFriendBtn.gameObject.SetActive(false);
                m_StopWatchBtn.gameObject.SetActive(false);

                m_WatchBtn.isEnabled = false;
                m_WhisperBtn.isEnabled = false;
                m_AddBlackBtn.isEnabled = false;
                m_AddFriendBtn.isEnabled = false;
            }
            else
            {
                bool IsBlock = XMain.instance.lobby.IsBlockPlayer(PlayerName);
                bool IsFriend = XMain.instance.lobby.IsFriendPlayer(PlayerName);

                // Reporting needs both levels above zero; int.Parse throws if the level label does
                // not hold a plain integer.
                if (BasicInfo.Level > 0 && int.Parse(m_PlayerBaseInfo.m_Lv.text) > 0)
                {
                    m_ReportScamBtn.isEnabled = true;
                    // A stored time less than 30 minutes old resumes the cooldown; for example, 20
                    // minutes ago gives a fill of 1 - 20/30 ≈ 0.33. Older or missing times leave
                    // it cleared.
                    string lastTime = PlayerPrefs.GetString(BasicInfo.playerName, string.Empty);

                    if (!string.IsNullOrEmpty(lastTime))
                    {
                        m_DateTime = System.Convert.ToDateTime(lastTime);
                        double mins = (XMain.instance.lobby.dateTime - m_DateTime).TotalMinutes;

                        if (mins < m_bilkTime)
                        {
                            m_CountDown = true;
                            m_CDImg.fillAmount = mins <= 0 ? 1.0f : 1.0f - ((float)mins / m_bilkTime);
                        }                        
                    }
                }

                // Friend takes precedence over block, and the opposite add button is shown but
                // disabled.
                if (IsFriend)
                {
                    m_AddFriendBtn.gameObject.SetActive(false);
                    m_DelFriendBtn.gameObject.SetActive(true);
                    m_DelFriendBtn.isEnabled = true;

                    m_DelBlackBtn.gameObject.SetActive(false);
                    m_AddBlackBtn.gameObject.SetActive(true);
                    m_AddBlackBtn.isEnabled = false;
                }
                else if (IsBlock)
                {
                    m_AddBlackBtn.gameObject.SetActive(false);
                    m_DelBlackBtn.gameObject.SetActive(true);
                    m_DelBlackBtn.isEnabled = true;

                    m_DelFriendBtn.gameObject.SetActive(false);
                    m_AddFriendBtn.gameObject.SetActive(true);
                    m_AddFriendBtn.isEnabled = false;
                }
                else
                {
                    // On neither list: both add buttons are shown and enabled.
                    m_DelBlackBtn.gameObject.SetActive(false);
                    m_DelFriendBtn.gameObject.SetActive(false);

                    m_AddBlackBtn.gameObject.SetActive(true);
                    m_AddFriendBtn.gameObject.SetActive(true);

                    m_AddBlackBtn.isEnabled = true;
                    m_AddFriendBtn.isEnabled = true;
                }

                // 关注按鈕
                m_WatchUnit = XMain.instance.lobby.followPanel.isFollowPlayerExist(m_PlayerBaseInfo.m_PlayerName.text);
                m_WatchBtn.gameObject.SetActive(m_WatchUnit != null ? false : true);
                m_StopWatchBtn.gameObject.SetActive(m_WatchUnit != null ? true : false);

                if (m_WatchUnit != null)
                {
                    // A followed player who is now blocked is unfollowed at once, the user is
                    // told, and watching stays disabled.
                    if (IsBlock)
                    {
                        m_WatchUnit.stopFollow();
                        UIMsgBox.Show(string.Format(RentetiaUtility.GetSystemMsg(21199), m_PlayerBaseInfo.m_PlayerName.text), null, null, MsgBoxType.MsgBoxType_Ok);

                        m_WatchBtn.gameObject.SetActive(true);
                        m_WatchBtn.isEnabled = false;
                        m_StopWatchBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_WatchBtn.gameObject.SetActive(false);
                        m_StopWatchBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    m_WatchBtn.gameObject.SetActive(true);
                    // Watch is enabled only for players who are not blocked.
                    m_WatchBtn.isEnabled = IsBlock ? false : true;
                    m_StopWatchBtn.gameObject.SetActive(false);
                }

                m_PlayerBaseInfo.UpdateTip();
            }

            // The cooldown image's collider is on exactly when some cooldown is still showing.
            m_CDImg.GetComponent<BoxCollider>().enabled = m_CDImg.fillAmount > 0.0f ? true : false;
        }
    }
}
