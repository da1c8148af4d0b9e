/*
 * Shows queued share prompts and passes the current one to social share targets. ShowMessage with
 * bActive true appends a new entry to m_AllMsgInfo unless it is a duplicate, and only the first
 * queued entry becomes current. The labels and share handlers read the current Title, Content,
 * Message, Picture and Link fields. Closing drops the head of the queue and shows the next entry,
 * and the panel hides once the queue is empty. Each share target formats Message and Link with its
 * own name and hands them to LorlavoShare, which reports back through closeFunction.
 */
using System.Collections.Generic;
using UnityEngine;
using Lobby;

public class ShareMessagePanel : MonoBehaviour
{
    /// <summary>
    /// 裡面結構: 背景,標題,OK,Cancel物件
    /// </summary>
    public UISprite frame;

    public GameObject btnOK;

    public GameObject btnCancel;

    public UILabel UI_Title;

    public UILabel UI_Content;

    /// <summary>
    /// 分享選單
    /// </summary>
    public GameObject SharetMenu;

    /// <summary>
    /// 判斷是否要更新分享資訊的值
    /// </summary>
    private string Title;

    private string Content;

    private string Message;

    private string Picture;

    private string Link;

    public struct ShareMessagePanelInfo
    {
        public string Title;                //標題

        public string Content;              //內容

        public string Message;              //分享訊息

        public string Picture;              //圖片

        public string Link;                 //網址
    }
    /// <summary>
    /// This is the queue of pending prompts, and index 0 is the entry being shown. Duplicates are
    /// found with the struct's default Equals, which compares all five strings.
    /// </summary>
    List<ShareMessagePanelInfo> m_AllMsgInfo = new List<ShareMessagePanelInfo>();

    /// <summary>
    /// 用來紀錄用戶是否按過不再分享
    /// </summary>
    static Dictionary<string, int> sv = null;

    void Start()
    {
        frame.atlas = XMain.instance.MessageBoxAtlas;
        frame.spriteName = "sys_bg";

        // OK and Cancel are each optional. When a button is present, it is restyled, the label on
        // its first child is set and a click handler is attached.
        if (btnOK != null)
        {
            UISprite sprite = btnOK.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.atlas = XMain.instance.MessageBoxAtlas;
                sprite.spriteName = "btn_blue";
            }
            UIButton button = btnOK.GetComponent<UIButton>();
            if (button != null)
            {
                button.normalSprite = "btn_blue";
                button.hoverSprite = "btn_blue";
                button.pressedSprite = "btn_blue2";
            }
            UILabel l = btnOK.transform.GetChild(0).gameObject.GetComponent<UILabel>();
            if (l != null)
            {
                l.text = Utility.RentetiaUtility.GetSystemMsg(25982);
            }
            UIEventListener.Get(btnOK).onClick = onClickShow;
        }

        if (btnCancel != null)
        {
            UISprite sprite = btnCancel.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.atlas = XMain.instance.MessageBoxAtlas;
                sprite.spriteName = "close_1";
            }
            UIButton button = btnCancel.GetComponent<UIButton>();
            if (button != null)
            {
                button.normalSprite = "close_1";
                button.hoverSprite = "close_1";
                button.pressedSprite = "close_2";
            }
            UILabel l = btnCancel.transform.GetChild(0).gameObject.GetComponent<UILabel>();
            if (l != null)
            {
                l.text = "";
            }
            UIEventListener.Get(btnCancel).onClick = onClickClose;
        }

        if (SharetMenu != null)
        {
            SharetMenuObject(SharetMenu);
        }
    }

    /// <summary>
    /// 取得 分享選單裡面的物件, 並幫以提供的功能抓取事件
    /// </summary>
    /// <param name="gameObject"></param>
    private void SharetMenuObject(GameObject gameObject)
    {
        // Walks the whole hierarchy depth-first, so the named buttons can sit at any depth under
        // the menu, and a matched object's own children are searched as well.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            switch (gameObject.transform.GetChild(i).gameObject.name)
            {
                case "Title":
                    // A child named Title must have a UILabel, because the GetComponent result is
                    // used without a check.
                    gameObject.transform.GetChild(i).gameObject.GetComponent<UILabel>().text = Utility.RentetiaUtility.GetSystemMsg(25982);
                    break;

                case "Line":
                    UIEventListener.Get(gameObject.transform.GetChild(i).gameObject).onClick = onClickLine;
                    break;

                case "Twitter":
                    UIEventListener.Get(gameObject.transform.GetChild(i).gameObject).onClick = onClickTwitter;
                    break;

                case "Facebook":
                    UIEventListener.Get(gameObject.transform.GetChild(i).gameObject).onClick = onClickFacebook;
                    break;

                case "FB_Messenger":
                    UIEventListener.Get(gameObject.transform.GetChild(i).gameObject).onClick = onClickFB_Messenger;
                    break;
            }

            SharetMenuObject(gameObject.transform.GetChild(i).gameObject);
        }
    }

    public void ShowMessage(bool bActive, string sTitle, string sContent, string sMessage, string sPicture, string sLink)
    {
        if (this.gameObject != null)
        {
            // On every call the panel is shown or hidden, the share menu is closed and the OK
            // button is shown again.
            this.gameObject.SetActive(bActive);
        }

        if (SharetMenu != null)
        {
            SharetMenu.SetActive(false);
        }

        btnOK.SetActive(true);

        if (bActive)
        {
            ShareMessagePanelInfo p = new ShareMessagePanelInfo();
            p.Title = sTitle;
            p.Content = sContent;
            p.Message = sMessage;
            p.Picture = sPicture;
            p.Link = sLink;
            // For example, two calls with the same five strings add one entry, and a later call
            // with different strings is queued behind it without changing the shown text.
            bool b = true;
            for (int i = 0; i < m_AllMsgInfo.Count; i++)
            {
                if (m_AllMsgInfo[i].Equals(p))
                {
                    b = false;
                    break;
                }
            }
            if (b)
            {
                m_AllMsgInfo.Add(p);
                // Only the first entry becomes current at once. Later entries wait until
                // onClickClose removes the head.
                if (m_AllMsgInfo.Count == 1)
                {
                    Title = sTitle;
                    Content = sContent;
                    Message = sMessage;
                    Picture = sPicture;
                    Link = sLink;
                }
            }
        }
        else
        {
            // Hiding overwrites the current fields directly and leaves the queue alone, so
            // m_AllMsgInfo keeps its entries.
            Title = sTitle;
            Content = sContent;
            Message = sMessage;
            Picture = sPicture;
            Link = sLink;
        }


        // 更新標題
        if (UI_Title != null)
        {
            UI_Title.text = Title;
        }

        // 更新內容
        if (UI_Content != null)
        {
            UI_Content.text = Content;
        }
    }

    // 呼叫此畫面
    public void onClickShow(GameObject go)
    {
        // The level is checked through the lobby's level label text. A text of exactly "0" shows a
        // message and keeps the menu closed.
        if( XMain.instance.lobby.basicInfo.PlayerLevel.text == "0")
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(670),
                                            null, null,
                                            MsgBoxType.MsgBoxType_Ok, 0);
            return;
        }
        if (SharetMenu != null)
        {
            // The OK button is hidden while the menu is open and shown again when it closes.
            SharetMenu.SetActive(!SharetMenu.activeSelf);
            btnOK.SetActive(!SharetMenu.activeSelf);
        }
    }

    // 關閉此畫面
    public void onClickClose(GameObject go)
    {
        if (SharetMenu != null)
        {
            SharetMenu.SetActive(false);
        }
        // With an empty queue the panel is left as it is. Otherwise the head is removed, and
        // either the next entry is shown or the panel hides.
        if (m_AllMsgInfo.Count >= 1)
        {
            m_AllMsgInfo.RemoveAt(0);
            if (m_AllMsgInfo.Count >= 1)
            {
                Title = m_AllMsgInfo[0].Title;
                Content = m_AllMsgInfo[0].Content;
                Message = m_AllMsgInfo[0].Message;
                Picture = m_AllMsgInfo[0].Picture;
                Link = m_AllMsgInfo[0].Link;
                if (UI_Title != null)
                {
                    UI_Title.text = Title;
                }

                // 更新內容
                if (UI_Content != null)
                {
                    UI_Content.text = Content;
                }
                return;
            }
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Facebook_Messenger
    /// </summary>
    /// <param name="go"></param>
    public void onClickFB_Messenger(GameObject go)
    {
        LORLAVO.LorlavoShare ms = new LORLAVO.LorlavoShare();
        ms.closeFunction = closeFunction;
        // Message and Link are used as format strings with the target name as argument 0. For
        // example, a Link ending in src={0} ends in src=FacebookMessenger here.
        ms.Message = string.Format(Message, "FacebookMessenger");
        ms.Link = string.Format(Link, "FacebookMessenger");
        ms.Picture = Picture;
        // The link name is one of two system messages, chosen by whether EscapeURLGetString
        // returns a non-empty string for that key.
        ms.linkName = !string.IsNullOrEmpty(Utility.RentetiaUtility.EscapeURLGetString("10Leaderboard")) ?
                            Utility.RentetiaUtility.GetSystemMsg(25253) : Utility.RentetiaUtility.GetSystemMsg(1048);
        ms.onClickFB_Messenger();
    }

    /// <summary>
    /// Line
    /// </summary>
    /// <param name="go"></param>
    public void onClickLine(GameObject go)
    {
        // Does the same steps as onClickFB_Messenger, with Line as the target name.
        LORLAVO.LorlavoShare ms = new LORLAVO.LorlavoShare();
        ms.closeFunction = closeFunction;
        ms.Message = string.Format(Message, "Line");
        ms.Link = string.Format(Link, "Line");
        ms.Picture = Picture;
        ms.linkName = !string.IsNullOrEmpty(Utility.RentetiaUtility.EscapeURLGetString("10Leaderboard")) ?
                            Utility.RentetiaUtility.GetSystemMsg(25253) : Utility.RentetiaUtility.GetSystemMsg(1048);
        ms.onClickLine();
    }

    /// <summary>
    /// Twitter
    /// </summary>
    /// <param name="go"></param>
    public void onClickTwitter(GameObject go)
    {
        // Does the same steps as onClickFB_Messenger, with Twitter as the target name.
        LORLAVO.LorlavoShare ms = new LORLAVO.LorlavoShare();
        ms.closeFunction = closeFunction;
        ms.Message = string.Format(Message, "Twitter");
        ms.Link = string.Format(Link, "Twitter");
        ms.Picture = Picture;
        ms.linkName = !string.IsNullOrEmpty(Utility.RentetiaUtility.EscapeURLGetString("10Leaderboard")) ?
                            Utility.RentetiaUtility.GetSystemMsg(25253) : Utility.RentetiaUtility.GetSystemMsg(1048);
        ms.onClickTwitter();
    }

    /// <summary>
    /// Facebook
    /// </summary>
    /// <param name="go"></param>
    public void onClickFacebook(GameObject go)
    {
        // Does the same steps as onClickFB_Messenger, with Facebook as the target name.
        LORLAVO.LorlavoShare ms = new LORLAVO.LorlavoShare();
        ms.closeFunction = closeFunction;
        ms.Message = string.Format(Message, "Facebook");
        ms.Link = string.Format(Link, "Facebook");
        ms.Picture = Picture;
        ms.linkName = !string.IsNullOrEmpty(Utility.RentetiaUtility.EscapeURLGetString("10Leaderboard")) ?
                            Utility.RentetiaUtility.GetSystemMsg(25253) : Utility.RentetiaUtility.GetSystemMsg(1048);
        ms.onClickFacebook();
    }

    /// <summary>
    /// 當分享成功時的CallBack處理  b表示分享是否成功
    /// </summary>
    /// <param name="b"></param>
    public void closeFunction(bool b)
    {
        // onClickClose already hides the panel when it removes the last entry. This check also
        // hides it when the queue was empty beforehand. The flag b is not read.
        onClickClose(null);
        if (m_AllMsgInfo.Count == 0)
        {
            this.gameObject.SetActive(false);
        }
    }
}
