/*
 * Shows queued text as a vertical feed of labels that appear at a start position, step upward each
 * time another message is placed, and are cleared once they fade after a display time or reach the
 * top. AddMessage converts text and splits it into a queue. A repeating MakeMsg timer takes one
 * queued line per tick: it instantiates a label from a prefab, or reuses a cleared one once 18
 * exist. Update drives each label's movement, fading and top check every frame, then sets runOver,
 * which MakeMsg needs before it reuses a label. Visibility is changed by moving the root off
 * screen, not by disabling it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JSNewsShowFast : MonoBehaviour
{
    private static JSNewsShowFast _instance = null;
    /// <summary>
    /// Finds the first instance in the scene on first access and caches it; it stays null if none
    /// exists.
    /// </summary>
    public static JSNewsShowFast instance { get { 
            if (_instance == null) { _instance = FindObjectOfType<JSNewsShowFast>();}
            return _instance;  
        } }

    public GameObject NEWSRoot;
    public GameObject PrefabShow;
    public GameObject panelRef;
    public Vector2 Position;
    public UILabel theLabelObj;
    public Vector3 LabelBeginPos;

    private bool LoadingPanelSw = false;
    /// <summary>
    /// Set by Update after a full pass over the labels and cleared when MakeMsg reuses a label, so
    /// each reuse waits for at least one Update pass.
    /// </summary>
    private bool runOver = false;
    /// <summary>
    /// Display time in seconds before fading starts; SetOpen sets it to the option plus one, so
    /// option 4 gives 5 seconds.
    /// </summary>
    private int showTime=10;
    /// <summary>
    /// Pending paragraphs, oldest first; also the lock object that guards LabelList.
    /// </summary>
    private List<string> msgMakerList = new List<string>();
    public List<NewLabelObj> LabelList = new List<NewLabelObj>();
    /// <summary>
    /// Local units each moving label climbs per frame.
    /// </summary>
    private int offset = 20;
    private bool open = true;
    /// <summary>
    /// Copied into every label's 淡出選項 each Update; when false, no timed fade runs and labels leave
    /// only by reaching the top.
    /// </summary>
    private bool 淡出開關 = true;
    void Start()
    {        
        NEWSRoot.transform.localPosition = Position;

        // First call after 2 seconds, then every 0.5 seconds, so at most two messages are placed
        // per second.
        InvokeRepeating("MakeMsg", 2f, 0.5f);        
        SetOpen(XMain.instance.localSetting.chatValue);
    }

    public void Test()
    {
    }

    public void SetInChatRoom(bool inChatRoomTemp)
    {
        if (inChatRoomTemp)
        {
            DisNEWS();
        }
        else
        {
            if (open)
                ShowNEWS();
        }
    }

    void DisNEWS()
    {
        // Only x changes, so ShowNEWS can bring the feed back at its configured height.
        NEWSRoot.transform.localPosition = new Vector3(1250, Position.y, 0);
    }

    void ShowNEWS()
    {
        NEWSRoot.transform.localPosition = Position;
    }

    /// <summary>
    /// Option 0 hides the feed and empties the queue; -1 keeps it open with timed fading disabled;
    /// any other value sets showTime and sends every current label to the top so it ends on the
    /// next Update. Options 0 and -1 leave showTime unchanged.
    /// </summary>
    public void SetOpen(int theOption)
    {
        bool openTemp = true;
        淡出開關 = true;
        if (theOption == 0)
        {
            openTemp = false;
        }
        else if (theOption == -1)
        {
            淡出開關 = false;
        }
        else
        {
            showTime = theOption + 1;
            lock (msgMakerList)
            {
                for (int i = 0; i < LabelList.Count; i++)
                {
                    NewLabelObj obj = LabelList[i];
                    if (obj == null) continue;
                    obj.設定時間全部消失();
                }
            }
        }
        Debug.Log("theOption = " + theOption.ToString());
        open = openTemp;
        if (openTemp)
            ShowNEWS();
        else
            DisNEWS();

        // Pending lines are dropped so they do not appear after reopening; AddMessage also ignores
        // text while closed.
        if (!open)
        {
            lock (msgMakerList)
            {
                msgMakerList.Clear();
            }
        }
    }

    public void AddMessage(string newMsg, string ColorStr = "")
    {
        if (!open) return;
        lock (msgMakerList)
        {
            EmoticonHelper.SetLabel(theLabelObj);
            // The emoticon table is loaded from the chat controller's emoticon page the first time
            // it is found empty, before any conversion.
            if (EmoticonHelper.IsNullEmoticonTable())
            {
                EmoticonHelper.SetEmoticonTabel(XMain.instance.lobby.m_ChatController.m_ChatTextMgr.m_EmoticonPage.m_EmotcionRootTrans);
            }
            string s = EmoticonHelper.ConvertToEmoticonSymbol(newMsg);
            // ColorStr is prepended once, before splitting; empty paragraphs are skipped so they
            // never take a label.
            List<string> paragraphList = EmoticonHelper.SplitContentParagraph(ColorStr + s);
            for (int i = 0; i < paragraphList.Count; i++)
            {
                if (paragraphList[i] == string.Empty) continue;
                msgMakerList.Add(paragraphList[i]);
            }
        }
    }


    void MakeMsg()
    {
        if (!open)
            return;

        if (msgMakerList.Count == 0)
            return;

        if (!runOver)
            return;

        if (XMain.instance.isLoadingShowing())
        {
            return;
        }
        lock (msgMakerList)
        {
            // At 18 labels no more are created; the first label with empty text, which Label結束
            // produces, is reused. If none is empty the line stays queued for a later tick.
            if (LabelList.Count >= 18)
            {
                bool LabelListEmpty = false;
                String msgTxtTemp;
                NewLabelObj obj = null;
                for (int i = 0; i < LabelList.Count; i++)
                {
                    obj = LabelList[i];
                    if (obj == null) continue;
                    if (obj.theLabel.text == string.Empty)
                    {
                        LabelListEmpty = true;
                        break;
                    }
                }
                // After the loop obj is the last label inspected, so the empty-text flag decides
                // whether a free slot was found.
                if (obj == null || !LabelListEmpty) return;

                msgTxtTemp = msgMakerList[0];
                msgMakerList.RemoveAt(0);

                obj.theLabel.text = msgTxtTemp;
                EmoticonHelper.SetLabel(obj.theLabel);
                EmoticonHelper.UpdateText();

                // A fresh expiry, start position and alpha make the reused label behave like a new
                // one; Label結束 has already reset its 終點.
                obj.disTime = DateTime.Now.AddSeconds((double)showTime);
                obj.theRoot.transform.localPosition = LabelBeginPos;
                obj.ReSetAlpha();

                runOver = false;

                Debug.Log("set this.showTime = " + showTime.ToString());
            }
            else
            {
                string msgTxt = msgMakerList[0];
                msgMakerList.RemoveAt(0);
                動態生成Label(msgTxt, LabelBeginPos, DateTime.Now.AddSeconds((double)showTime));
                Debug.Log("set this.showTime = " + showTime.ToString());
            }
            // Every label with text, the new one included, starts moving: the new one climbs to
            // its first stop and the others rise one step.
            for (int i = 0; i < LabelList.Count; i++)
            {
                NewLabelObj obj = LabelList[i];
                if (obj.theLabel.text != string.Empty)
                    obj.開始位移 = true;
            }
        }
        
    }

    /// <summary>
    /// The prefab must have children named "NEWSLabel" with a UILabel and "back" with a UITexture.
    /// </summary>
    private void 動態生成Label(string msg, Vector3 pos, DateTime disTime)
    {
        GameObject obj = Instantiate(PrefabShow) as GameObject;
        obj.transform.parent = panelRef.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = pos;
        UILabel theLabel = obj.transform.FindChild("NEWSLabel").gameObject.GetComponent<UILabel>();
        theLabel.text = msg;

        UITexture back = obj.transform.FindChild("back").gameObject.GetComponent<UITexture>();

        NewLabelObj NewLabel = new NewLabelObj(obj, theLabel, back, disTime);
        LabelList.Add(NewLabel);
    }


    public void ClearAll()
    {
        lock (msgMakerList)
        {
            for (int i = 0; i < LabelList.Count; i++)
            {
                NewLabelObj obj = LabelList[i];
                if (obj == null) continue;
                obj.設定時間全部消失();
            }
        }
    }

    void Update()
    {
        // While loading, labels freeze but their DateTime expiries keep running, so overdue labels
        // begin fading as soon as updates resume.
        if (XMain.instance.isLoadingShowing())
        {
            return;
        }
        try
        {
            for (int i = 0; i < LabelList.Count; i++)
            {
                NewLabelObj obj = LabelList[i];
                obj.淡出選項 = 淡出開關;
                obj.Update(offset);
            }
            // Reached only when no label threw, so an exception leaves runOver as it was.
            runOver = true;
        }
        catch (Exception ex)
        {
            Debug.Log("[error] jsnews , ex = " + ex.Message);
        }
    }



    /// <summary>
    /// One feed entry; 終點 is the y of its next stop.
    /// </summary>
    public class NewLabelObj
    {
        public GameObject theRoot;
        public UILabel theLabel;
        public UITexture back;
        public DateTime disTime;
        private int 終點;
        public bool 開始位移;
        /// <summary>
        /// First stop at -230, later stops 35 apart, removal at 330: after reaching -230, 16
        /// further steps (-230 + 16 × 35 = 330) put it at the top.
        /// </summary>
        private int 第一次上移的終點 = -230;
        private int 置頂位置 = 330;
        private int 下次位移 = 35;
        private bool 可以淡出 = true;
        private float 淡出值 = 1f;


        public NewLabelObj(GameObject objTemp, UILabel label, UITexture textureTemp, DateTime disTimeTemp)
        {
            theRoot = objTemp;
            theLabel = label;
            back = textureTemp;
            disTime = disTimeTemp;
            ResetEmoticonHelper();
            ReSetAlpha();
            終點 = 第一次上移的終點;
        }

        public void ReSetAlpha()
        {
            theLabel.alpha = 1f;
            back.alpha = .58f;
        }

        public void ResetEmoticonHelper()
        {
            try
            {
                EmoticonHelper.SetLabel(theLabel);
                EmoticonHelper.UpdateText();
            }
            catch (Exception ex)
            {
                Debug.Log("[error] ResetEmoticonHelper , ex = " + ex.Message); 
            }
        }

        public void Update(int offset)
        {
            Up(offset);
            淡出Update();
            置頂處理();
        }


        /// <summary>
        /// Climbs offset per frame until the next move would reach 終點, then snaps there, moves 終點
        /// up by 35 and waits. From y -260 with stop -230: -240, then -220 ≥ -230 snaps to -230 and
        /// the stop becomes -195.
        /// </summary>
        public void Up(int offset)
        {
            if (開始位移 == false) return;

            Vector3 pos = theRoot.transform.localPosition;
            if ((pos.y + offset) >= 終點)
            {
                theRoot.transform.localPosition = new Vector3(pos.x, 終點, pos.z);

                終點 += 下次位移;
                開始位移 = false;
            }
            else
            {
                theRoot.transform.localPosition = new Vector3(pos.x, pos.y + offset, pos.z);
            }
            // Alpha is restored on every moving frame, so a fade in progress is not shown while
            // the label moves.
            ResetEmoticonHelper();
            ReSetAlpha();
        }

        private void 淡出Update()
        {
            if (!可以淡出)
                return;
            if (disTime > DateTime.Now)
                return;

            // Falling 2.5 per second, the fade lasts about 0.4 seconds; the background stays 0.45
            // below the label.
            淡出值 -= Time.deltaTime * 2.5f;
            if (淡出值 <= 0f)
            {
                Label結束();
                return;
            }

            theLabel.alpha = 淡出值;
            back.alpha = 淡出值 - .45f;
        }
        
        public bool 淡出選項 {            
            get {
                return 可以淡出;
            }
            set { 可以淡出 = value; }
        }

        /// <summary>
        /// Empty text marks the label free for reuse in MakeMsg; it is parked at y -300 and its
        /// expiry pushed 100 days ahead so it cannot fade again before reuse.
        /// </summary>
        public void Label結束()
        {
            開始位移 = false;
            淡出值 = 1f;
            theLabel.text = string.Empty;

            Vector3 pos = theRoot.transform.localPosition;
            theRoot.transform.localPosition = new Vector3(pos.x, -300f, 0);

            ResetEmoticonHelper();
            ReSetAlpha();
            disTime = DateTime.Now.AddDays(100);
            終點 = 第一次上移的終點;
        }

        private void 置頂處理()
        {
            if (theRoot.transform.localPosition.y >= 置頂位置)
            {
                Label結束();
            }
        }

        /// <summary>
        /// Only moves the label to the top; 置頂處理 ends it on its next Update.
        /// </summary>
        public void 設定時間全部消失()
        {
            Vector3 pos = theRoot.transform.localPosition;
            theRoot.transform.localPosition = new Vector3(pos.x, 置頂位置, pos.z);
        }
    }
}
