/*
 * Handles incoming lobby chat packets and the chat settings UI. ChatControler's Rcv methods read a
 * byte payload from index 2 onward and decode text with TextTool.safeGetUTF16String. They hand
 * players to PlayerListMgr, channels to ChannelListMgr and lines to ChatTextMgr, wrapping
 * clickable names in SpeakNameCode marks. Channel updates apply only after RcvChannelList has run.
 * ChatNameMgr feeds a SliderPanel of whisper names and queues names added before the panel has
 * items. ChatSettingMgr toggles bits 2 and 4 of ChatTextMgr's setting value.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Communication;
using Public;

namespace Lobby
{
    #region Chat
    public class ChatControler : MonoBehaviour
    {
        public UILabel m_SpecialLb;

        public ChatTextMgr m_ChatTextMgr;
        public PlayerListMgr m_PlayerListMgr;
        public ChannelListMgr m_ChannelListMgr;
        public JoinChannelMgr m_JoinChannelMgr;

        public PlayerContextMenu m_PlayerContextMenu;

        /// <summary>
        /// Cached one-character marker, filled lazily by SpeakNameCode and empty until the property
        /// is first read.
        /// </summary>
        private string m_SpeakNameCode = string.Empty;
        /// <summary>
        /// Set by RcvChannelList and never cleared here; RcvUpdateChannelList ignores every update
        /// while it is false.
        /// </summary>
        private bool m_bRcv20 = false;
        /// <summary>
        /// Null until CheckDirtyWord first loads the list; if the stop resource is missing it stays
        /// null, and loading is tried again on every check.
        /// </summary>
        private List<string> m_DirtyWords = null;
        /// <summary>
        /// Character 26 on both sides of a name marks it for ChatTextItem.GetNameAtCharacterIndex,
        /// which returns the text between the nearest pair of these marks around a clicked
        /// character.
        /// </summary>
        public string SpeakNameCode
        {
            get
            {
                if (string.IsNullOrEmpty(m_SpeakNameCode))
                {
                    m_SpeakNameCode = Convert.ToChar(26).ToString();//設定成控制碼
                }
                return m_SpeakNameCode;
            }
        }

        void OnEnable()
        {
            // Scrolls the message list to the bottom each time the chat panel is shown.
            m_ChatTextMgr.m_List.MoveToBottomPos();
            m_ChatTextMgr.m_List.m_ScrollView.Press(true);//拖曳完要同步必須設定成加壓不放，然後在設定假解壓
            m_ChatTextMgr.m_List.m_ScrollView.Press(false);
            // Skips the launch bar when the main object is destroyed or the lobby or launch bar is
            // not present.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
                XMain.instance.lobby.launchBar.WhisperTipVisible(false);//聊天介面出現要隱藏新聊天提示
        }

        void Start()
        {
            // Each slider panel calls its manager back once its item objects exist, so the
            // managers can hook clicks and flush queued data.
            m_PlayerListMgr.m_List.m_OnInitialized = new SliderPanel.OnInitialized(m_PlayerListMgr.OnNameListInitialized);
            m_ChannelListMgr.m_List.m_OnInitialized = new SliderPanel.OnInitialized(m_ChannelListMgr.OnNameListInitialized);
            m_ChatTextMgr.m_ChatNameMgr.m_List.m_OnInitialized = new SliderPanel.OnInitialized(m_ChatTextMgr.m_ChatNameMgr.OnNameListInitialized);
        }

        void LoadDirtyWordsData()
        {
            // Loads the word list from a Resources text asset; nothing is loaded when the asset is
            // absent.
            TextAsset ta = Resources.Load("stop") as TextAsset;
            if (ta == null)
            {
                return;
            }
            this.m_DirtyWords = new List<string>();
            // Rows split on both Windows and Unix line endings; an empty row still adds an empty
            // word.
            string[] rows = ta.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string row in rows)
            {
                // Keeps only the even-indexed (low) byte of each UTF-16 code unit, packing them
                // into an array half as long, then decodes that array as UTF-16 again. Each pair
                // of source characters yields one character: a four-character row gives 8 bytes,
                // then 4 bytes, then 2 characters.
                Byte[] utf16bytes = Encoding.Unicode.GetBytes(row);
                Byte[] utf8bytes = new Byte[utf16bytes.Length / 2];

                for (int i = 0; i < utf16bytes.Length; i += 2)
                {
                    utf8bytes[i / 2] = utf16bytes[i];
                }

                string utf16string = Encoding.Unicode.GetString(utf8bytes);

                // A row may hold several tab-separated words; all are added, duplicates included.
                string[] Words = utf16string.Split('\t');
                foreach(string Word in Words)
                    this.m_DirtyWords.Add(Word);
            }
        }

        /// <summary>
        /// Returns Content when the whole string equals a listed word and an empty string
        /// otherwise; a listed word inside longer text does not match.
        /// </summary>
        public string CheckDirtyWord(string Content)
        {
            if (this.m_DirtyWords == null)
                LoadDirtyWordsData();
            if (this.m_DirtyWords != null)
                if (this.m_DirtyWords.Contains(Content))
                    return Content;
            return string.Empty;
        }

        /// <summary>
        /// 接收到聊天室資訊
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChatRoomInfo(ref byte[] Data)
        {
            /*
             * 1==頻道名稱
             * 2==頻道內玩家,
                (1-4) 玩家性別,
                (1-4) 玩家頭的標號,
                (1-4) 玩家名稱長度,
                (1-4) 玩家名稱,
             */
            if (Data[2] == 1)
            {
                // Subtype 1 means a channel was entered. The old roster is cleared before the
                // channel name from byte 3 onward is shown and the channel picker is hidden.
                this.m_PlayerListMgr.ClearPlayer();//清空頻道人數

                m_ChannelListMgr.SetStayChannelName(TextTool.safeGetUTF16String(Data, 3, Data.Length - 3));
                m_ChannelListMgr.SetVisibile(false);
            }
            if (Data[2] == 2)
            {
                int iSex, iIcon, iStatus;
                // Subtype 2 is a run of player records from byte 3: sex, icon and name length, one
                // byte each, then that many name bytes. Example: bytes 1, 5, 4 followed by four
                // name bytes add one player with sex 1 and icon 5, and move index ahead by 7.
                int index = 3;
                while (index < Data.Length)
                {
                    iSex = Data[index++];
                    iIcon = Data[index++];
                    iStatus = Data[index++];
                    string PlayerName = TextTool.safeGetUTF16String(Data, index, iStatus);
                    index += iStatus;
                    this.m_PlayerListMgr.AddPlayer(PlayerName, iSex, iIcon,string.Empty);
                }
            }
            return true;
        }

        /// <summary>
        /// 改變訊息內容
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        string ChangeMLGMessage(string Message)
        {
            // Each branch matches fixed server phrases, splits the message on those literals and
            // rebuilds it from a localized system-message template. Bracketed keys taken from the
            // split are themselves looked up with GetSystemMsg. Only the first matching branch
            // runs, so the order of the tests decides which template is used when a message holds
            // phrases from several branches.
            if (Message.Contains("遊戲業史上最大摸彩【超級財神祭】，每晚8點起將摸出特獎20萬台幣點數|*e以及5000多個|*9高額獎項。只要正式會員每天將自動配發一張摸彩券，請記得每晚上線免費摸彩喔|*b|*b|*b|*b"))
            {
                // A match on the whole phrase replaces the message outright with a fixed localized
                // text.
                Message = Utility.RentetiaUtility.GetSystemMsg(25950);
            }
            else if (Message.Contains("進行[") && Message.Contains("]任務"))
            {
                // Splitting on the two literals leaves the bracketed key at index 1 and the text
                // after the closing literal at index 2.
                string[] strAry = Message.Split(new string[] { "進行[", "]任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 3)
                {
                }

                Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25912), Utility.RentetiaUtility.GetSystemMsg(strAry[1]), strAry[2]);
            }
            else if (Message.Contains("[") && Message.Contains("]任務已經過期!"))
            {
                // Index 1 is the bracket content; the length check leaves the message unchanged
                // when the split yields fewer pieces.
                string[] strAry = Message.Split(new string[] { "[", "]任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 2)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25913), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("完成[") && Message.Contains("]任務!"))
            {
                string[] strAry = Message.Split(new string[] { "完成[", "]任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 2)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25914), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("完成 [") && Message.Contains("]任務"))
            {
                string[] strAry = Message.Split(new string[] { "完成 [", "]任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 2)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25915), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("完成【") && Message.Contains("】任務"))
            {
                string[] strAry = Message.Split(new string[] { "完成【", "】任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 2)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25961), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("已開啟【") && Message.Contains("】任務"))
            {
                string[] strAry = Message.Split(new string[] { "已開啟【", "】任務" }, System.StringSplitOptions.None);
                if (strAry.Length >= 2)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25962), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("恭喜") && Message.Contains("【超級抽】獲得"))
            {
                // Index 0 is whatever precedes the first literal, index 1 the text between the two
                // literals and index 2 the text after the second; indexes 1 and 2 go into the
                // template unlocalized.
                string[] strAry = Message.Split(new string[] { "恭喜", "【超級抽】獲得" }, System.StringSplitOptions.None);
                if (strAry.Length >= 3)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25955), strAry[1], strAry[2]);
            }
            else if (Message.Contains("恭喜") && Message.Contains("完成") && Message.Contains("拼圖 取得卡片!"))
            {
                // Three literals leave a name at index 1 and a key at index 2, both trimmed; only
                // the key is localized.
                string[] strAry = Message.Split(new string[] { "恭喜", "完成", "拼圖 取得卡片!" }, System.StringSplitOptions.None);
                if (strAry.Length >= 3)
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25970), strAry[1].Trim(), Utility.RentetiaUtility.GetSystemMsg(strAry[2].Trim()));
            }
            else if (Message.Contains("取得") && Message.Contains("號拼圖 完成"))
            {
                string[] strAry = Message.Split(new string[] { "取得", "號拼圖 完成" }, System.StringSplitOptions.None);
                if (strAry.Length >= 3)
                {
                    strAry[1] = strAry[1].Trim();
                    // The last character of the trimmed middle piece is kept as a suffix and the
                    // rest is localized as a key. Example: a piece Card7 gives key Card and suffix
                    // 7, joined back as the localized key, a space and 7.
                    string NumEnd = strAry[1].Substring(strAry[1].Length - 1, 1);
                    string Type = strAry[1].Substring(0, strAry[1].Length - 1);
                    Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25971), Utility.RentetiaUtility.GetSystemMsg(Type) + " " + NumEnd, strAry[2]);
                }
            }
            else if (Message.Contains("已更新，請至公告頁面查看。"))
            {
                // The text before the phrase is localized as a key; appending string.Empty leaves
                // it unchanged.
                string[] strAry = Message.Split(new string[] { "已更新，請至公告頁面查看。" }, System.StringSplitOptions.None);
                Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25250), Utility.RentetiaUtility.GetSystemMsg(strAry[0].ToString()) + string.Empty);
            }
            else if (Message.Contains("恭喜玩家") && Message.Contains("名次往上提升。"))
            {
                // Both literals are removed, and whatever text remains fills the template.
                string TmpMsg = Message.Replace("恭喜玩家", string.Empty).Replace("名次往上提升。", string.Empty);
                Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25251), TmpMsg);
            }
            else if (Message.Contains("取得[") && Message.Contains("]"))
            {
                // Splitting on the opening literal and on every closing bracket puts the first
                // bracketed key at index 1.
                string[] strAry = Message.Split(new string[] { "取得[", "]" }, System.StringSplitOptions.None);
                Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25487), Utility.RentetiaUtility.GetSystemMsg(strAry[1]));
            }
            else if (Message.Contains("恭喜") && Message.Contains("送給") && Message.Contains("【紅包分享碼】完成!") && Message.Contains("獲得30000星幣、") && Message.Contains("獲得10000星幣。")
                    )
            {
                // Five literals split the message so that indexes 1 to 4 hold the values between
                // them, in order, which fill the template's four slots.
                string[] strAry = Message.Split(new string[] { "恭喜", "送給", "【紅包分享碼】完成!", "獲得30000星幣、", "獲得10000星幣。" }, System.StringSplitOptions.None);
                Message = string.Format(Utility.RentetiaUtility.GetSystemMsg(25489), strAry[1], strAry[2], strAry[3], strAry[4]);
            }
            return Message;
        }

        /// <summary>
        /// 接收到聊天室訊息
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChatRoomMessage(ref byte[] Data)
        {
            /*
             * 聊天室訊息--(3) 20----handle_20()---q_2009.jsp
             * (1-4) 訊息顏色
             * (1-4) 訊息內容
             */
            string Message = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            // The first decoded character selects a colour code from the colour plate page; the
            // rest of the string is the message.
            string HandleMsg = m_ChatTextMgr.m_ColorPlatePage.GetColorCode(Message.Substring(0, 1));
            Message = Message.Substring(1);

            // Language code 0 keeps server text as sent; any other code localizes channel names
            // and known system phrases first.
            if (Utility.RentetiaUtility.languageCode != 0)
            {
                Message = Utility.RentetiaUtility.ChannelNameMLG(Message);
                Message = ChangeMLGMessage(Message);
            }

            m_ChatTextMgr.AddMessage(Message, MessageType.Chat, string.Empty, HandleMsg,false);
            return true;
        }

        /// <summary>
        /// 接收到有人加入頻道
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvAddChannelPlayer(ref byte[] Data)
        {
            /*
             * 加入聊天頻道的玩家--(3) 21----handle_21()---q_2009.jsp
             * (1-4) 玩家性別,
             * (1-4) 玩家頭圖
             * (1-4) 玩家ID長度
             * (1-4)玩家ID，UTF-8
             */
            int index = 2;
            // Same layout as one subtype-2 roster record in RcvChatRoomInfo, but a single record
            // starting at byte 2.
            int iSex = Data[index++];
            int iIcon = Data[index++];
            int iStatus = Data[index++];
            string PlayerName = TextTool.safeGetUTF16String(Data, index, iStatus);
            this.m_PlayerListMgr.AddPlayer(PlayerName, iSex, iIcon,string.Empty);
            return true;
        }

        /// <summary>
        /// 接收到有人離開頻道
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvRemoveChannelPlayer(ref byte[] Data)
        {
            /*
             * (3) 22----handle_22()---q_2009.jsp
             * 離開聊天頻道的玩家ID,UTF-8,以半型逗點分
             */
            string[] names = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(',');
            // The payload from byte 2 is a comma-separated list of names, each removed in turn; an
            // empty payload yields one empty name.
            for (int i = 0; i < names.Length; i++)
            {
                this.m_PlayerListMgr.RemovePlayer(names[i]);
            }
            return true;
        }

        /// <summary>
        /// 接收到頻道列表
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChannelList(ref byte[] Data)
        {
            /*
             * 聊天頻道列表UTF-8字串，以半型逗點分
             * 第一個字是推薦頻道否 1或0
             * 頻道名
             * 連線人數
             */
            m_bRcv20 = true;
            // Entries come in pairs: a name prefixed by a one-character recommended flag, then a
            // player count. Example: 1Hall,12,0Room,3 adds Hall with 12 as recommended, then Room
            // with 3 as not recommended.
            string[] ss = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(',');
            for (int index = 0; index < ss.Length; index += 2)
            {
                this.m_ChannelListMgr.AddChannel(ss[index].Substring(1), int.Parse(ss[index + 1]), ss[index].Substring(0, 1).Equals("1") ? true : false);
            }
            return true;
        }

        /// <summary>
        /// 更新頻道列表 阿普丁ＣＯＤＥ
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvUpdateChannelList(ref byte[] Data)
        {
            /*
             * 更新聊天頻道列表
             */
            if (!m_bRcv20)
            {
                return true;//沒有收到20就先不管
            }
            // Byte 2 picks the update kind; values other than 0, 1, 2, 3 and 9 fall through with
            // no change.
            switch (Data[2])
            {
                case 0:
                case 1:
                    {
                        // Kinds 0 and 1 pass one channel to AddChannel. Bytes 3 and 4 give the
                        // count through bytetoInt, the name runs from byte 5, and kind 1 marks it
                        // recommended.
                        int iNum = ServiceHardSocket.bytetoInt(Data[3], Data[4]);
                        string name = TextTool.safeGetUTF16String(Data, 5, Data.Length - 5);
                        this.m_ChannelListMgr.AddChannel(name, iNum, Data[2] == 1 ? true : false);
                        this.m_ChannelListMgr.UpdateInOutPeopleCount();
                        break;
                    }
                case 2:
                case 3:
                    {
                        // Kinds 2 and 3 remove the channel named from byte 5; bytes 3 and 4 are
                        // not read.
                        string name = TextTool.safeGetUTF16String(Data, 5, Data.Length - 5);
                        this.m_ChannelListMgr.RemoveChannel(name);
                        break;
                    }
                case 9:
                    {
                        string name = string.Empty;
                        int num = 0;
                        int strsize = 0;
                        // Kind 9 is a batch: bytes 3 and 4 give the entry count, then each entry
                        // is a two-byte name length, the name, and a two-byte count. Example: one
                        // entry with length 6 reads the length at 5 and 6, the name from 7 to 12
                        // and the count at 13 and 14, ending at 15. Batch entries are never marked
                        // recommended.
                        int PtrNum = ServiceHardSocket.bytetoInt(Data[3], Data[4]);
                        int PtrI = 5;
                        for (int ptr = 0; ptr < PtrNum; ptr++)
                        {
                            strsize = ServiceHardSocket.bytetoInt(Data[PtrI], Data[PtrI + 1]);
                            PtrI += 2;
                            name = TextTool.safeGetUTF16String(Data, PtrI, strsize);
                            PtrI += strsize;
                            num = ServiceHardSocket.bytetoInt(Data[PtrI], Data[PtrI + 1]);
                            PtrI += 2;
                            this.m_ChannelListMgr.AddChannel(name, num, false);
                        }
                        this.m_ChannelListMgr.UpdateInOutPeopleCount();
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// 受到禁言別人的結果
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChatBanTo(ref byte[] Data)
        {
            /*
             * 在聊天室使用禁言卡的結果--(3) 34----handle_34()---q_2009.jsp
             * 被禁言的人
             */
            string TargetName = SpeakNameCode + TextTool.safeGetUTF16String(Data, 2, Data.Length - 2) + SpeakNameCode;
            // The target name is wrapped in SpeakNameCode marks so it can be clicked in the line,
            // and the same wrapped name is passed as the speaker.
            string Message = RentetiaUtility.GetSystemMsg(300) + TargetName + RentetiaUtility.GetSystemMsg(303);
            m_ChatTextMgr.AddMessage(Message, MessageType.UseItem, TargetName, string.Empty, false);
            return true;
        }

        /// <summary>
        /// 受到被禁言的結果
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChatBanBy(ref byte[] Data)
        {
            /*
             * 接收到禁言訊息--(3) 35----handle_35()---q_2009.jsp
             * 使用的人
             */
            string UsingName = SpeakNameCode + TextTool.safeGetUTF16String(Data, 2, Data.Length - 2) + SpeakNameCode;
            // The name of the player who used the ban is wrapped in marks and followed by the
            // localized notice.
            string Message = UsingName + RentetiaUtility.GetSystemMsg(12407);
            m_ChatTextMgr.AddMessage(Message, MessageType.UseItem, SpeakNameCode, string.Empty, false);
            return true;
        }

        /// <summary>
        /// 收到聊天室的系統訊息
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvChatByCode(ref byte[] Data)
        {
            /*
             * (3) 36----handle_36()---q_2009.jsp
             * (1-2) message code
             * 以下是在message code 裡面有留空的必須以下面給予的餘串內容作更換
             */
            string Message = RentetiaUtility.GetSystemMsg(((int)Data[2]) * ((int)256) + ((int)Data[3]));
            // Bytes 2 and 3 form the message code, high byte first: 1 and 44 give 300. When the
            // looked-up text is longer than four characters, the text decoded from byte 4 onward
            // is appended; shorter texts are shown alone.
            if (Message.Length > 4)
            {
                Message += TextTool.safeGetUTF16String(Data, 4, Data.Length - 4);
            }

            m_ChatTextMgr.AddMessage(Message, MessageType.System, string.Empty, string.Empty, false);
            return true;
        }

        /// <summary>
        /// 接收到別人對你密語
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvMsgFromOther(ref byte[] Data)
        {
            // When the chat panel is hidden, the launch bar shows a whisper tip; when it is shown,
            // the tip sound plays instead.
            if (!this.gameObject.activeSelf)
                XMain.instance.lobby.launchBar.WhisperTipVisible(true);
            else
                SoundPlayer.PlaySound(XMain.instance.lobby.launchBar.m_WhisperTipSound, false,SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

            return RcvWhisperMessage(ref Data, false);
        }

        /// <summary>
        /// 接收到自己對別人的密語
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvMsgToOther(ref byte[] Data)
        {
            return RcvWhisperMessage(ref Data, true);
        }

        /// <summary>
        /// 接受全部密語的訊息
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="IsFromSelf"></param>
        /// <returns></returns>
        bool RcvWhisperMessage(ref byte[] Data, bool IsFromSelf)
        {
            /*
             * 來自對方或自己的密語
             */
            string[] ss = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(new char[] { ',' }, 2);

            // The payload is the name, a comma, then the message. It is split only at the first
            // comma so commas inside the message survive; with no comma the message is empty.
            string ss1 = ss.Length > 1 ? ss[1] : string.Empty;
            // When the text carries a safety percentage, the three characters starting at the
            // first 安 are replaced with a localized word and a space, and the rest is kept.
            if (ss1.Contains("(安全度") && ss1.Contains("%"))
            {
                int Index3 = ss1.IndexOf("安");
                ss1 = ss1.Substring(0, Index3) + RentetiaUtility.GetSystemMsg(25165) + " " + ss1.Substring(Index3 + 3, ss1.Length - Index3 - 3);
            }
            // The other party's name is always the marked, clickable one; MyName is a localized
            // label for the local player, and the two swap places by direction.
            string SpeakName = SpeakNameCode + ss[0] + SpeakNameCode;
            string MyName = RentetiaUtility.GetSystemMsg(30012);
            string Name = IsFromSelf ? MyName : SpeakName;
            string DesName = IsFromSelf ? SpeakName : MyName;
            string Message = string.Empty;
            // Outgoing lines put MyName, then the target, then a closing bracket and a colon;
            // language 0 uses full-width punctuation and other languages use ASCII.
            if (IsFromSelf)
            {
                if (RentetiaUtility.languageCode == 0)
                {
                    Message = Name + DesName + "】" + "：" + ss1;
                }
                else
                {
                    Message = Name + DesName + ">" + ": " + ss1;
                }
            }
            else
            {
                // Each incoming sender is recorded once in PanelBilkReport.m_nameChated.
                if (!PanelBilkReport.m_nameChated.Contains(ss[0]))
                {
                    PanelBilkReport.m_nameChated.Add(ss[0]);
                }
                if (RentetiaUtility.languageCode == 0)
                {
                    Message = "【" + Name + "】" + RentetiaUtility.GetSystemMsg(40)
                        + "：" + ss1;
                }
                else
                {
                    Message = "<" + Name + ">" + " " + RentetiaUtility.GetSystemMsg(40)
                        + ": " + ss1;
                }
            }
            // A fixed server phrase is swapped for its localized text after the line is formatted.
            if (Message.Contains("已經使用你的分享碼創角完成"))
                Message = Message.Replace("已經使用你的分享碼創角完成", Utility.RentetiaUtility.GetSystemMsg(25488));
            m_ChatTextMgr.AddMessage(Message, MessageType.Whisper, SpeakName, string.Empty, IsFromSelf);
            return true;
        }

        /// <summary>
        /// 密語發生錯誤
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvWhisperErrorMessage(ref byte[] Data)
        {
            // Byte 2 is the error code; codes 1 and 2 map to localized texts, and any other code
            // is shown as a raw number.
            if (Data[2] == 1)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30010), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else if (Data[2] == 2)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30011), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                UIMsgBox.Show("Error code" + Data[2], null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            return true;
        }

        /// <summary>
        /// 開啟對話
        /// </summary>
        /// <param name="PlayerName"></param>
        public void OpenWhisperPage(string PlayerName, int Type = 0)
        {
            // Type 1 first opens the chat panel through the launch bar when it is hidden; any
            // other type only opens the whisper page.
            if (Type == 1 && !this.gameObject.activeSelf)
                XMain.instance.lobby.launchBar.SwitchChat();
            m_ChatTextMgr.OpenWhisper(PlayerName);
        }

        public void OnCloseChatClick()
        {
            // Both side lists are hidden before the launch bar toggles the chat panel.
            this.m_ChannelListMgr.SetVisibile(false);
            this.m_PlayerListMgr.SetVisibile(false);

            XMain.instance.lobby.launchBar.SwitchChat();
        }
    }
    #endregion

    #region ChatName
    /// <summary>
    /// Backs a SliderPanel of whisper partners: m_NameData holds one name per row, and the panel
    /// calls repaintAsk to fill each row object.
    /// </summary>
    public class ChatNameMgr : MonoBehaviour, ScrolledPanelDataCenter
    {
        public SliderPanel m_List;

        public ArrayList m_NameData = new ArrayList();

        /// <summary>
        /// Holds names added while the panel container has no child items yet;
        /// OnNameListInitialized moves them into m_NameData in order.
        /// </summary>
        private List<string> m_NameQueue = new List<string>();
        void Start()
        {
            this.m_List.m_DataCenter = this;
            this.m_List.AddItem(true);//一定要新增完，而且add排在第一順位，因為在addItem裡面會去new繼承過去屬性的UI，如果在之後才new個不同的是會照成get不到的錯誤
            this.m_List.RemoveItem();
            this.m_List.UpdateItem();
        }

        public void OnNameListInitialized()
        {
            // Runs once the panel has built its items. It hooks clicks on every current child,
            // drains the queue with one new row per name, and refreshes once at the end.
            Transform transForm = this.m_List.m_Container.transform;
            for (int i = 0; i < transForm.childCount; i++)
            {
                UIEventListener.Get(transForm.GetChild(i).gameObject).onClick = OnItemClick;
            }
            while (this.m_NameQueue.Count > 0)
            {
                this.m_NameData.Add(this.m_NameQueue[0]);
                this.m_NameQueue.RemoveAt(0);
                this.m_List.AddItem(true);
            }
            this.m_List.UpdateItem();
        }

        public void repaintAsk(int Index, GameObject Sender)
        {
            // A negative index or one past the data leaves the row as it is; otherwise the row
            // object is renamed after its name, which OnItemClick reads back.
            if (Index < this.m_NameData.Count && Index >= 0)
            {
                Sender.name = this.m_NameData[Index].ToString();
                Sender.GetComponent<UILabel>().text = Sender.name;
            }
        }

        #region event
        void OnItemClick(GameObject Sender)
        {
            // Opens a whisper with the clicked row's name, then hides this name picker.
            XMain.instance.lobby.m_ChatController.OpenWhisperPage(Sender.name,0);
            NGUITools.SetActive(this.gameObject, false);
        }
        #endregion

        /// <summary>
        /// 新增某個聊天名稱
        /// </summary>
        /// <param name="Name"></param>
        public void AddChatName(string Name)
        {
            // Names already in m_NameData are ignored. Before the panel has items, new names go to
            // the queue, again without duplicates.
            if (this.m_NameData.IndexOf(Name) == -1)
            {
                if (this.m_List.m_Container.transform.childCount > 0)
                {
                    this.m_NameData.Add(Name);
                    this.m_List.AddItem(true);
                }
                else
                {
                    if (this.m_NameQueue.IndexOf(Name) == -1)
                    {
                        this.m_NameQueue.Add(Name);
                    }
                }
            }
        }
    }
    #endregion

    #region ChatSetting
    /// <summary>
    /// The clear button empties the chat and the marquee. The channel and whisper buttons toggle
    /// bits 2 and 4 of ChatTextMgr.m_ChatSettingType and show on or off sprites to match.
    /// </summary>
    public class ChatSettingMgr : MonoBehaviour
    {
        public UIButton m_ClearBtn;
        public UIButton m_ChannelBtn;
        public UIButton m_WhisperBtn;

        /// <summary>
        /// Sprite names for normal, hover and pressed, in that order, for the on and off states.
        /// </summary>
        readonly string[] OnImageName = { "btn_show", "btn_show", "btn_show" }, OffImageName = { "btn_unshow", "btn_unshow", "btn_unshow" };

        void Start()
        {
            UIEventListener.Get(this.m_ClearBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(this.m_ChannelBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(this.m_WhisperBtn.gameObject).onClick = OnBtnClick;
            UpdateAllBtnState();
        }

        /// <summary>
        /// 設定狀態改變
        /// </summary>
        /// <param name="Sender"></param>
        void OnBtnClick(GameObject Sender)
        {
            // Reads the current flags from ChatTextMgr; the clear button returns before any flag
            // changes.
            int SettingValue = XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_ChatSettingType;
            int Value = 0;
            if (Sender.Equals(this.m_ClearBtn.gameObject))
            {
                XMain.instance.lobby.m_ChatController.m_ChatTextMgr.ClearAllMsg();
                JSNewsShowFast.instance.ClearAll();//一起清除跑馬燈
                return;
            }
            else if (Sender.Equals(this.m_ChannelBtn.gameObject))
            {
                Value = 2;
            }
            else if (Sender.Equals(this.m_WhisperBtn.gameObject))
            {
                Value = 4;
            }

            // Flips the chosen bit. With flags 6, a whisper click sees 6 & 4 nonzero and clears
            // it, giving 2; with flags 4, a channel click sees 4 & 2 zero and sets it, giving 6. A
            // sender matching no button leaves Value at 0, which changes nothing.
            if ((SettingValue & Value) == 0)
            {
                SettingValue |= Value;
            }
            else
            {
                SettingValue &= ~Value;
            }
            XMain.instance.lobby.m_ChatController.m_ChatTextMgr.UpdateSettingState(SettingValue);
            UpdateAllBtnState();
            // After the sprites change, the button is forced back to Normal and its sprite set
            // directly, so the new on or off image shows at once.
            UIButton btn = Sender.GetComponent<UIButton>();
            btn.SetState(UIButtonColor.State.Normal, true);
            Sender.GetComponent<UISprite>().spriteName = btn.normalSprite;
        }

        /// <summary>
        /// 更新設定按鈕
        /// </summary>
        void UpdateAllBtnState()
        {
            // Leaves the buttons unchanged when the main object or the lobby is absent.
            if (XMain.instance == null || XMain.instance.lobby == null) return;

            int SettingValue = XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_ChatSettingType;
            // Bit 2 drives the channel button and bit 4 the whisper button.
            if ((SettingValue & 2) != 0)
            {
                this.m_ChannelBtn.normalSprite = OnImageName[0];
                this.m_ChannelBtn.hoverSprite = OnImageName[1];
                this.m_ChannelBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                this.m_ChannelBtn.normalSprite = OffImageName[0];
                this.m_ChannelBtn.hoverSprite = OffImageName[1];
                this.m_ChannelBtn.pressedSprite = OffImageName[2];
            }
            if ((SettingValue & 4) != 0)
            {
                this.m_WhisperBtn.normalSprite = OnImageName[0];
                this.m_WhisperBtn.hoverSprite = OnImageName[1];
                this.m_WhisperBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                this.m_WhisperBtn.normalSprite = OffImageName[0];
                this.m_WhisperBtn.hoverSprite = OffImageName[1];
                this.m_WhisperBtn.pressedSprite = OffImageName[2];
            }
        }
    }
    #endregion
}
