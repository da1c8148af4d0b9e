/*
 * Runs the lobby chat box: the chat type (channel or whisper), the chosen text color, the four
 * popup panels, outgoing chat packets and the display of incoming messages. Incoming text enters
 * through AddMessage, which splits it into display lines and keeps them in m_AllChatMsg.
 * AddMessageToType copies those lines into m_ChatMsg only when the m_ChatSettingType bit for their
 * kind is set, and m_List reads rows back through repaintAsk. UpdateSettingState rebuilds
 * m_ChatMsg from m_AllChatMsg when the filter changes. Start must run first, because it wires the
 * buttons, the color and emoticon events and the keyword helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;
using Communication;

namespace Lobby
{
    public class ChatTextMgr : MonoBehaviour, ScrolledPanelDataCenter
    {      
        public UIWidget m_BG;
        public UILabel m_ChannelName;
        public UIInput m_ChatInput;
        public UIInput m_NameInput;
        public UIButton m_SettingBtn;
        public UIButton m_ChatTypeBtn;
        public UIButton m_EmoticonBtn;
        public UIButton m_ColorPlateBtn;
        public UIButton m_WhisperNameBtn;
        public ChatColor m_ColorPlatePage;
        public SliderPanel m_List;
        public ChatNameMgr m_ChatNameMgr;     
        public MainEmoticon m_EmoticonPage;
        public ChatSettingMgr m_ChatSettingMgr;
        [HideInInspector]
        public int m_ChatSettingType = 7;
        /// <summary>
        /// Counts channel sends made less than 1.5 seconds apart. A gap longer than 5 seconds
        /// resets it to zero.
        /// </summary>
        private int m_SubmitRepeat = 0;
        private enum ChatType
        {
            Channel = 0,
            Whisper = 1,
        }
        private ChatType m_ChatType;      
        /// <summary>
        /// Caps m_ChatMsg, the filtered list shown in m_List. Oldest lines are dropped first.
        /// </summary>
        public readonly int MaxMessageCount = 200;
        /// <summary>
        /// Lines that pass the current filter, in time order. repaintAsk reads this list by row
        /// index.
        /// </summary>
        private ArrayList m_ChatMsg = new ArrayList();
        /// <summary>
        /// Lines built from the latest AddMessage call, which AddMessageToType then adds to the
        /// display.
        /// </summary>
        private ArrayList m_TempArray = new ArrayList();
        /// <summary>
        /// Every accepted line, whatever the filter, so that UpdateSettingState can rebuild the
        /// display.
        /// </summary>
        private ArrayList m_AllChatMsg = new ArrayList();
        private string m_NowChoiceColor = string.Empty;
        private DateTime m_SubmitTime = DateTime.MinValue;
        private Color m_ChannelMsgColor = new Color(0,1,0.421875f);
        private Color m_WhisperMsgColor = new Color(1, 0, 1 );

        //檢查關鍵字
        private string sKeyWord = string.Empty;
        private ArrayList arrKeyWord = new ArrayList();
        private XUKeyWord keywordAcitivty = new XUKeyWord();

        void Start()
        {
            // The list must have its data source before any message is added, because
            // AddMessageToType and repaintAsk depend on it.
            m_List.m_DataCenter = this;
            // A click on the chat box itself, outside the four buttons, falls through OnBtnClick
            // and only reapplies the input color for the current chat type.
            UIEventListener.Get(this.gameObject).onClick           = OnBtnClick;
            UIEventListener.Get(m_ChatTypeBtn.gameObject).onClick  = OnBtnClick;
            UIEventListener.Get(m_EmoticonBtn.gameObject).onClick  = OnBtnClick;
            UIEventListener.Get(m_ColorPlateBtn.gameObject).onClick= OnBtnClick;
            UIEventListener.Get(m_WhisperNameBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_SettingBtn.gameObject).onClick = OnBtnClick;
            EmoticonHelper.SetEmoticonTabel(m_EmoticonPage.m_EmotcionRootTrans);
            m_ColorPlatePage.MakeAllColorData();
            EventDelegate.Add(m_NameInput.onChange, OnNameInputChanged);
            m_ColorPlatePage.ChoiceColor += ChoiceColor; ;
            m_EmoticonPage.ChoiceEmoticon += ChoiceEmoticon;
            m_NameInput.mDefaultColor = Color.green;
            // ChoiceColor is subscribed before the chat type is set and SelectRandomColor runs, so
            // a color chosen through that event reaches the input field.
            SwitchChatType(ChatType.Channel);
            m_ColorPlatePage.SelectRandomColor();
            keywordAcitivty.Init();//初始化關鍵字
        }

        void OnDestroy()
        {
            m_ColorPlatePage.ChoiceColor -= ChoiceColor;
            m_EmoticonPage.ChoiceEmoticon -= ChoiceEmoticon;
        }

        public void ChoiceColor(Color NewColor,string ColorCode)
        {
            // An empty code only recolors the input and keeps the stored channel choice. Whisper
            // mode relies on this, so switching back to Channel restores the user's color.
            if (!string.IsNullOrEmpty(ColorCode))
            {
                m_NowChoiceColor = ColorCode;
                m_ChannelMsgColor = NewColor;
            }           
            m_ChatInput.label.color = NewColor;
            m_ChatInput.activeTextColor = NewColor;
            m_ChatInput.label.GetComponent<UIWidget>().color = NewColor;
            m_ChatInput.mDefaultColor = NewColor;
        }

        public void ChoiceEmoticon(GameObject Sender)
        {
            UISprite Sp = Sender.GetComponent<UISprite>();
            if (Sp != null)
            {
                // An emoticon is inserted as the character with code 27 followed by the sprite
                // name.
                char Resultch = System.Convert.ToChar(27);
                string Result = Resultch.ToString() + Sp.name;
                // A limit of 0 is treated as no limit. For example, with a limit of 50, 40
                // characters typed and a sprite named smile, 10 characters are free and the
                // 6-character token fits, so it is appended.
                if (m_ChatInput.characterLimit == 0 || (m_ChatInput.characterLimit - m_ChatInput.value.Length) >= Result.Length)
                    m_ChatInput.value += Result;
            }           
        }

        void OnBtnClick(GameObject Sender)
        {
            if (Sender.Equals(m_ChatTypeBtn.gameObject))
            {
                // The name is reset before switching to Channel. If this assignment raises the
                // name input's change callback, that callback still sees Whisper and does not
                // switch back.
                m_NameInput.value = m_NameInput.defaultText;
                SwitchChatType(ChatType.Channel);
                NGUITools.SetActive(m_ChatNameMgr.gameObject, false);
                return;
            }

            if (Sender.Equals(m_ColorPlateBtn.gameObject))
            {
                // Each of the four panel buttons toggles its panel, and opening one closes the
                // other three.
                m_ColorPlatePage.gameObject.SetActive(!m_ColorPlatePage.gameObject.activeSelf);
                if (m_ColorPlatePage.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                    DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
                }              
                return;
            }

            if (Sender.Equals(m_EmoticonBtn.gameObject))
            {
                m_EmoticonPage.gameObject.SetActive(!m_EmoticonPage.gameObject.activeSelf);
                if (m_EmoticonPage.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                    DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                    DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
                }              
                return;
            }

            if (Sender.Equals(m_WhisperNameBtn.gameObject))
            {
                m_ChatNameMgr.gameObject.SetActive(!m_ChatNameMgr.gameObject.activeSelf);
                if (m_ChatNameMgr.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                    DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);
                }
                return;
            }
            if (Sender.Equals(m_SettingBtn.gameObject))
            {
                m_ChatSettingMgr.gameObject.SetActive(!m_ChatSettingMgr.gameObject.activeSelf);
                if (m_ChatSettingMgr.gameObject.activeSelf)
                {
                    DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
                    DeactiveObjectCheckState(m_EmoticonPage.gameObject);
                    DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
                }
                return;
            }

            if (m_ChatType == ChatType.Channel)
                ChoiceColor(m_ChannelMsgColor, m_NowChoiceColor);
            else
                ChoiceColor(m_WhisperMsgColor, string.Empty);
        }

        private void OnNameInputChanged()
        {
            // Typing a recipient name while in Channel mode switches the box to Whisper.
            if (m_ChatType == ChatType.Channel)
            {
                SwitchChatType(ChatType.Whisper);   
            }
        }

        private void SwitchChatType(ChatType NewChatType)
        {
            m_ChatType = NewChatType;            
            // The name input turns green in Channel mode and white in Whisper mode.
            Color TheColor = m_ChatType == ChatType.Channel ? Color.green : Color.white;
            if (m_ChatType ==  ChatType.Channel)
            {
                SetButtonState(m_ColorPlateBtn, true);
                ChoiceColor(m_ChannelMsgColor, m_NowChoiceColor);
            }
            else
            {
                // In Whisper mode the color plate button is disabled, the fixed whisper color is
                // forced, and an open color plate is closed.
                SetButtonState(m_ColorPlateBtn, false);
                ChoiceColor(m_WhisperMsgColor, string.Empty);
                DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
            }
                        
            m_NameInput.label.color = TheColor;
            m_NameInput.activeTextColor = TheColor;
            m_NameInput.label.GetComponent<UIWidget>().color = TheColor;
            m_NameInput.mDefaultColor = TheColor;
        }

        private void OnNameInputSelect(GameObject Sender,bool bSelected)
        {
            if (bSelected && m_ChatType == ChatType.Channel)
                OnBtnClick(m_ChatTypeBtn.gameObject);
        }

        private void SetButtonState(UIButton Btn,bool bEnabel)
        {
            Btn.SetState(bEnabel ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            // The collider is turned off along with the state, so the button also stops receiving
            // clicks.
            Btn.GetComponent<BoxCollider>().enabled = bEnabel;
        }

        private void DeactiveObjectCheckState(GameObject Sender)
        {
            if (Sender.activeSelf)
                Sender.SetActive(false);
        }

        public void OnChatSubmit()
        {
            if (m_ChatType == ChatType.Channel)
            {
                OnChannelSubmit();
                return;
            }
            if (m_ChatType == ChatType.Whisper)
            {
                OnWhisperSubmit();
            }
           
        }

        private void OnChannelSubmit()
        {
            // NGUI markup symbols are stripped first. Input that is empty after stripping sends
            // nothing.
            string StripedString = NGUIText.StripSymbols(m_ChatInput.value);
            if (string.IsNullOrEmpty(StripedString))
                return;
            // The input is cleared before the word check, so rejected text is not restored.
            m_ChatInput.value = string.Empty;

            //屏蔽字詞
            string sCheckString = XMain.instance.lobby.m_ChatController.CheckDirtyWord(StripedString);
            // A non-empty result is the offending word. It is shown after system message 128, and
            // nothing is sent.
            if (!sCheckString.Equals(string.Empty))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(128) + " ' " + sCheckString + " '");
                return;
            }

            // Passed by ref, so StripedString may be rewritten before it is encoded.
            RentetiaUtility.CheckStopTalk(ref StripedString);

            byte[] SendData = null;
            //關鍵字掃瞄
            string[] strText = StripedString.ToLower().Split();
            if (Utility.RentetiaUtility.languageCode == 1
                || Utility.RentetiaUtility.languageCode == 4)
            {
                // For language codes 1 and 4, the keyword helper decides what extra packet, if
                // any, goes out with the chat. Otherwise only the word "hi" is looked for.
                SendData = keywordAcitivty.EnterText(strText);
            }
            else
            {
                for (int i = 0; i < strText.Length; i++)
                {
                    if (strText[i].Equals("hi"))
                    {
                        if (!RentetiaUtility.sayhi活動今日是否領取())
                        {
                            // A fixed extra packet is sent only when the daily check returns
                            // false. Only the first "hi" counts, because of the break below.
                            SendData = ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0, 15, 17, 98, 158 } });
                        }
                        else
                        {
                            // If the check returns true, message 25290 is shown only during hours
                            // 20 and 21 by local time.
                            if (DateTime.Now.ToString("HH") == "20" || DateTime.Now.ToString("HH") == "21")
                                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25290)); 
                        }
                        break;
                    }
                }
            }
            // Duration makes the gap non-negative even if the clock moved back. The first send
            // compares against DateTime.MinValue, so its gap exceeds 5 seconds and the counter
            // resets.
            TimeSpan Elapsed = (DateTime.Now - m_SubmitTime).Duration();
            if (Elapsed.TotalMilliseconds < 1500)
            {
                m_SubmitRepeat++;
            }
            else if (Elapsed.TotalMilliseconds > 5000)
            {
                m_SubmitRepeat = 0;
            }
            byte[] bChatMessage = null;
            // The chat payload is the chosen color code plus the text, or "1" plus the text when
            // no color is chosen. It is UTF-16 encoded and prefixed by two fixed header bytes.
            if (string.IsNullOrEmpty(m_NowChoiceColor))
                bChatMessage = System.Text.Encoding.Unicode.GetBytes("1" + StripedString);
            else
                bChatMessage = System.Text.Encoding.Unicode.GetBytes(m_NowChoiceColor + StripedString);
            byte[] SendMessage = ServiceHardSocket.mergeArray(new byte[][] { new byte[]{0, 17}, bChatMessage });
            if (SendMessage != null)
            {
                XMain.instance.send(SendMessage);
                m_ChatInput.value = string.Empty;
            }
            if (SendData != null)
            {
                XMain.instance.send(SendData);
            }
            m_SubmitTime = DateTime.Now;
            // Sends less than 1.5 seconds apart raise the counter by one, so ten rapid sends reach
            // 9, which shows message 12 and returns to login. Gaps between 1.5 and 5 seconds
            // neither raise nor reset it.
            if (m_SubmitRepeat > 8)
            {
                string ScreamMessage = RentetiaUtility.GetSystemMsg(12);
                UIMsgBox.Show(ScreamMessage);
                XMain.instance.BackToLogin(ScreamMessage);
            }
            m_EmoticonPage.gameObject.SetActive(false);
            m_ColorPlatePage.gameObject.SetActive(false);           
        }

        private void OnWhisperSubmit()
        {
            // The checks run in order: a missing name shows message 30009, empty text does
            // nothing, and a blocked recipient shows message 30008.
            if (string.IsNullOrEmpty(m_NameInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30009));
                return;
            }
            
            if (string.IsNullOrEmpty(m_ChatInput.value))
                return;

            if (XMain.instance.lobby.IsBlockPlayer(m_NameInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30008));
             return;
            }

            // Whisper text is only trimmed. No markup stripping, word check or rate counting is
            // applied, unlike channel sends.
            string StripedString = m_ChatInput.value.Trim();
            RentetiaUtility.CheckStopTalk(ref StripedString);
            // The payload is the trimmed name, a comma and the text, UTF-16 encoded after its own
            // two fixed header bytes.
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0, 55},
                                                                            System.Text.Encoding.Unicode.GetBytes(m_NameInput.value.Trim() + ',' + StripedString) }));
            m_ChatInput.value = string.Empty;
            m_EmoticonPage.gameObject.SetActive(false);
        }
        
        public void DeactiveAllPage()
        {
            DeactiveObjectCheckState(m_ChatNameMgr.gameObject);
            DeactiveObjectCheckState(m_EmoticonPage.gameObject);
            DeactiveObjectCheckState(m_ColorPlatePage.gameObject);
            DeactiveObjectCheckState(m_ChatSettingMgr.gameObject);

        }

        /// <summary>
        /// Callback from m_List. It fills a row with line Index of m_ChatMsg, and an index out of
        /// range leaves the row unchanged.
        /// </summary>
        public void repaintAsk(int Index, GameObject Sender)
        {
            if (Index < 0 || Index>= m_ChatMsg.Count)
                return;

            ChatMessage InfoEvent = (ChatMessage)m_ChatMsg[Index];           
            // The search includes inactive children, and only the first ChatTextItem found
            // receives the text.
            ChatTextItem[] SenderText = Sender.GetComponentsInChildren<ChatTextItem>(true);
            if (SenderText.Length > 0)
                SenderText[0].SetText(InfoEvent.Message, InfoEvent.SpeakName);
        }

        public string GetColorStr(Color StrColor)
        {
            return m_ColorPlatePage.GetColorCodeWithBracket(StrColor);
        }

        public void MissionExpiredTranstion(ref string Message)
        {
            // Split on both brackets, "[Q1]" followed by the fixed literal gives three parts:
            // empty, Q1 and the literal. The message becomes "[" plus the system text for Q1 plus
            // "] " plus the system text for the literal.
            if (Message.Contains("[") && Message.Contains("]"))
            {
                string[] SplitItemValue = Message.Split('[', ']');
                if (SplitItemValue.Length == 3 && "任務已經過期!" == SplitItemValue[2])
                {
                    Message = "[" + RentetiaUtility.GetSystemMsg(SplitItemValue[1]) + "] " +
                                                             RentetiaUtility.GetSystemMsg(SplitItemValue[2]);
                }
            }
        }

        public void AddMessage(string Message, MessageType Type,string SpeakName = "",string ColorStr = "",bool bFormSelf = false)
        {
            MissionExpiredTranstion(ref Message);

            int ResultValue = -1;
            if (Type == MessageType.Chat || Type == MessageType.UseItem)
            { 
                // For chat and item-use lines, the text before the first full-width colon is the
                // speaker. The name is then wrapped in SpeakNameCode on both sides, and the rest
                // of the line, from the colon on, follows it.
                ResultValue = Message.IndexOf ("：");
             if (ResultValue != -1 && ResultValue < Message.Length)
             {
                SpeakName = Message.Remove(ResultValue);
                Message =  XMain.instance.lobby.m_ChatController.SpeakNameCode + SpeakName +
                                                    XMain.instance.lobby.m_ChatController.SpeakNameCode + Message.Substring(ResultValue);
             }
            }  
           
            // A line with no colon, which includes every system and whisper message, is always
            // kept. A line with a colon is kept only if its speaker is non-empty and not blocked,
            // so a line that starts with the colon is dropped.
            if (ResultValue == -1 || (!string.IsNullOrEmpty(SpeakName) && !XMain.instance.lobby.IsBlockPlayer(SpeakName)))
            {
                SpeakType Speak = SpeakType.Chat;
                switch (Type)
                {
                    case MessageType.Chat:
                        Speak = SpeakType.Chat;
                        break;
                    case MessageType.System:
                        Speak = SpeakType.System;
                        // Chat lines keep the caller's ColorStr. Every other type overrides it
                        // with a fixed color code.
                        ColorStr = GetColorStr(Color.white);
                        break;
                    case MessageType.UseItem:
                        Speak = SpeakType.UseItem;
                        ColorStr = GetColorStr(Color.grey);
                        break;
                    case MessageType.Whisper:
                        Speak = bFormSelf ? SpeakType.Whisper_Self : SpeakType.Whisper_Others;
                        ColorStr = GetColorStr(m_WhisperMsgColor);
                        break;
                }

                // The news feed gets the message before emoticon conversion and line splitting.
                JSNewsShowFast.instance.AddMessage(Message,ColorStr);

                EmoticonHelper.SetLabel(XMain.instance.lobby.m_ChatController.m_SpecialLb);
                // The emoticon table is loaded again if it is empty, so conversion works even if
                // Start's load did not take.
                if(EmoticonHelper.IsNullEmoticonTable())
                {
                    EmoticonHelper.SetEmoticonTabel(m_EmoticonPage.m_EmotcionRootTrans);
                }
                Message = EmoticonHelper.ConvertToEmoticonSymbol(Message);                
                // The color prefix goes on the whole text before splitting, and each resulting
                // part becomes one line. Only the first line carries the speaker name.
                List<string> SecondColorCode = EmoticonHelper.SplitContentParagraph(ColorStr + Message);
                m_TempArray.Clear();
                for (int i = 0; i < SecondColorCode.Count; i++)
                {
                    ChatMessage tMessage;
                    tMessage.Message = SecondColorCode[i];
                    tMessage.SpeakName = (i == 0) ? SpeakName : string.Empty;
                    tMessage.SpeakType = Speak;
                    m_TempArray.Add(tMessage);
                }
                m_AllChatMsg.AddRange(m_TempArray);
                AddMessageToType(Type);
            }
        }

        private void AddMessageToType(MessageType Type)
        {
            // TargetValue is the m_ChatSettingType bit for this message kind. Any type outside the
            // switch adds nothing to the display.
            int TargetValue = 0;
            switch (Type)
            {
                case MessageType.System:
                    TargetValue = 1;
                    break;
                case MessageType.Chat:
                case MessageType.UseItem:
                    TargetValue = 2;
                    break;
                case MessageType.Whisper:
                    TargetValue = 4;
                    string NameId = ((ChatMessage)m_TempArray[0]).SpeakName;
                    // The whisper speaker name must contain the character with code 26. The part
                    // after the first one is added to the recent name list, unless it is empty or
                    // the player's own name.
                    NameId = NameId.Split(Convert.ToChar(26))[1];
                    if (!string.IsNullOrEmpty(NameId) && !BasicInfo.playerName.Equals(NameId))
                        m_ChatNameMgr.AddChatName(NameId);
                    break;
                default:
                    return;
            }
            
            if ((m_ChatSettingType & TargetValue) != 0)
            {
                m_ChatMsg.AddRange(m_TempArray);
                // A single line is added with the flag set. Several lines are added without it,
                // and the container is resized once afterwards.
                if (m_TempArray.Count == 1)
                {
                    m_List.AddItem(true);
                }
                else
                {
                    for (int i = 0; i < m_TempArray.Count; i++)
                    {
                        m_List.AddItem(false);
                    }
                    m_List.ResizeContainer();
                }
            
                // The view snaps to the bottom only when the list is not being scrolled, so a
                // reader who scrolled up is not moved.
                if (!m_List.IsScroll())
                {
                    m_List.MoveToBottomPos();
                    m_List.OnMoveUpDownStep(false);
                }
                // The oldest line and its row are removed until at most MaxMessageCount remain.
                // For example, 201 lines become 200.
                while (m_ChatMsg.Count > MaxMessageCount)
                {
                    m_ChatMsg.RemoveAt(0);
                    m_List.RemoveItem();
                    m_List.ResizeContainer();
                }
            }
        }

        public void OpenWhisper(string PlayerName)
        {
            // The type is switched before the name is set, so the name input's change callback
            // sees Whisper and does nothing more.
            SwitchChatType(ChatType.Whisper);
            m_NameInput.value = PlayerName;
        }

        public void UpdateSettingState(int Setting)
        {
            m_ChatSettingType = Setting;
            m_ChatMsg.Clear();
            m_List.ClearItem();
            bool bSystem =  ((m_ChatSettingType & 1) != 0);
            bool bAll = ((m_ChatSettingType & 2) != 0);
            bool bWhpisper = ((m_ChatSettingType & 4) != 0);
            // Walks from newest to oldest and stops once MaxMessageCount lines match. Reverse then
            // restores time order. For example, Setting 5 keeps only system lines and whispers.
            for (int i = m_AllChatMsg.Count - 1; i >= 0; i--)
            {
                ChatMessage Msg = (ChatMessage)m_AllChatMsg[i];
                if (Msg.SpeakType == SpeakType.Chat || Msg.SpeakType == SpeakType.UseItem)
                {
                    if (bAll)
                        m_ChatMsg.Add(Msg);
                }
                else if (Msg.SpeakType == SpeakType.System)
                {
                    if (bSystem)
                        m_ChatMsg.Add(Msg);
                }
                else if (Msg.SpeakType == SpeakType.Whisper_Others || Msg.SpeakType == SpeakType.Whisper_Self)
                {
                    if (bWhpisper)
                        m_ChatMsg.Add(Msg);
                }

                if (m_ChatMsg.Count >= MaxMessageCount)
                    break;
            }

            m_ChatMsg.Reverse();
            for (int i = 0; i < m_ChatMsg.Count; i++)
                m_List.AddItem(false);
            m_List.ResizeContainer();

            if (!m_List.IsScroll())
            {
                m_List.MoveToBottomPos();
                m_List.OnMoveUpDownStep(false);
            }
        }

        /// <summary>
        /// Empties both stored lists, the pending batch and the visible rows, so a later
        /// UpdateSettingState has nothing to restore.
        /// </summary>
        public void ClearAllMsg()
        {
            m_ChatMsg.Clear();
            m_TempArray.Clear();
            m_AllChatMsg.Clear();
            m_List.ClearItem();
            m_List.ResizeContainer();
        }
    }
}
