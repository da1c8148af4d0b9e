/*
 * Connects the lobby launch bar's buttons to handlers that open and close panels held on the Lobby
 * root. Most panels are loaded on first use through BundleLoader.Create. Each load callback
 * parents the new object under functionPanel, hides it, stores it on root and calls its switch
 * method again, and that second call opens it. Before a panel opens or closes, checkMutex closes
 * the other open panels; closing a loaded panel releases its bundle, destroys it and clears its
 * reference. Every frame, Update remembers the last selected UI object that is not one of the
 * bar's own buttons, and calls switchUpCardMsg, which shows queued prizes one message box at a
 * time. The class also updates badge counts and stops the pulsing hint tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Public;

namespace Lobby
{
    public class LaunchBar : MonoBehaviour
    {

        /// <summary>
        /// Every switch method reads and writes panel references on this object; most handlers use
        /// it without a null check, so it must be assigned before any button is clicked.
        /// </summary>
        public Lobby root;

        public GameObject btnItem;
        public GameObject btnOptions;           //启动栏上的声音控制按钮．
        public GameObject btnCustomerService;   //启动栏上的客服按钮
        public GameObject btnEventLog;          //启动栏上的系统公告按钮．
        public GameObject btnLottery;           //启动栏上的抽奖按钮．
        public GameObject btnGuide;             //启动栏上的新手指引按钮．
        public GameObject m_MissionBtn;//任务系统按钮
        public UISprite spUnread;               //未读系统公告．
        public UILabel numUnread;

        // 抽奖券数量
        public UILabel numLotteryTicket;

        // 客服消息数量
        public UILabel numCustomerService;

        // 任务提示信息
        public UILabel m_MissionTip;

        // 任务提示背景
        public GameObject m_MissionTipBG;

        // 密语提示
        public UILabel m_WhisperTipCount;
        public AudioClip m_WhisperTipSound;
        public GameObject m_WhisperTip;

        /// <summary>
        /// While false, switchLottery shows a message box and returns before anything is loaded, so
        /// the lottery bundle is never requested.
        /// </summary>
        [HideInInspector]
        public bool openLottery = false;
        GameObject _btnNews;                    //启动栏上的消息新闻按钮．
        /// <summary>
        /// Assigning a non-null object replaces its onClick with onClickBulletin. Assigning null
        /// only clears the stored reference and leaves any listener on the previous object in
        /// place.
        /// </summary>
        public GameObject btnNews
        {
            get { return _btnNews; }

            set
            {
                _btnNews = value;
                if (value != null)
                {
                    UIEventListener.Get(value).onClick = onClickBulletin;
                }
            }
        }
        /// <summary>
        /// Starts true. The first onClickBulletin stops the news hint and clears this flag, so the
        /// hint is stopped only once.
        /// </summary>
        private bool _bNews = true;
        public bool bNews
        {
            get { return _bNews; }
        }

        /// <summary>
        /// Read and cleared by OnClickGiftBox in the same way as _bNews: the first click stops the
        /// gift-box hint, later clicks only toggle the panel.
        /// </summary>
        [HideInInspector] public bool bGiftBox = true;//礼品盒小红点提示
        public GameObject btnGiftBox;   //礼品盒按钮
        public GameObject btnTrade;     //交易系统按钮
        public GameObject btnOrder;     //委托币种交易按钮

        /// <summary>
        /// Each of these Init methods stores the object and assigns its onClick with '=', so any
        /// earlier click handler on that object is replaced, not added to.
        /// </summary>
        public void InitBtnGiftBox(GameObject obj)
        {
            btnGiftBox = obj;
            UIEventListener.Get(btnGiftBox).onClick = OnClickGiftBox;
        }

        public void InitBtnTrade(GameObject obj)
        {
            btnTrade = obj;
            UIEventListener.Get(btnTrade).onClick = OnClickTrade;
        }

        public void InitBtnOrder(GameObject obj)
        {
            btnOrder = obj;
            UIEventListener.Get(btnOrder).onClick = OnClickOrder;
        }

        GameObject _btnACode;                   //启动栏上的安全码按钮．
        GameObject _btnPuzzle;                  //启动栏上的社区按钮．

        /// <summary>
        /// The tint that enableACodeBtn pulses the safe-code button toward, starting from white.
        /// </summary>
        private Color btnACodeColor = new Color(0.5882353f, 0.5882353f, 0.5882353f,0.5882353f);

        /// <summary>
        /// 安全密码按钮
        /// </summary>
        public GameObject btnACode
        {
            get { return _btnACode; }

            // Only stores the object and disables its UIButton, so it cannot be clicked yet.
            // switchACode is attached later by enableACodeBtn, which also re-enables the button.
            set
            {
                _btnACode = value;

                UIButton uiButton = _btnACode.GetComponent<UIButton>();
                if (uiButton != null)
                {
                    uiButton.isEnabled = false;
                }

            }
        }
        /// <summary>
        /// A non-null value gets switchPuzzle as its click handler; null only clears the reference.
        /// </summary>
        public GameObject btnPuzzle
        {
            get { return _btnPuzzle; }

            set
            {
                _btnPuzzle = value;
                if (value != null)
                {
                    UIEventListener.Get(value).onClick = switchPuzzle;
                }
            }
        }

        GameObject _btnSelfInfo;                //左上角的个人头像按钮
        /// <summary>
        /// A non-null value gets SwitchSelfInfo as its click handler.
        /// </summary>
        public GameObject btnSelfInfo
        {
            get { return _btnSelfInfo; }
            set
            {
                _btnSelfInfo = value;
                if (null != value)
                {
                    UIEventListener.Get(value).onClick = SwitchSelfInfo;
                }
            }
        }

        [HideInInspector]
        public bool lockBag = false;
        //最近一个的UI对象
        GameObject tmpSelectedObj;

        /// <summary>
        /// True from the moment switchUpCardMsg requests the message box until onUpCardMsgLoaded
        /// runs, so the per-frame calls do not request a second box in the meantime.
        /// </summary>
        bool upCardLoading = false;
        /// <summary>
        /// Static, so every LaunchBar instance shares the same queues. Kinds and numbers are always
        /// added and removed in pairs, which keeps both queues the same length and order. The head
        /// pair belongs to the message box being shown.
        /// </summary>
        private static Queue<int> PrizeKinds = new Queue<int>();
        private static Queue<int> PrizeNumbers = new Queue<int>();


        // Use this for initialization
        void Start()
        {
            // Start wires these six buttons directly. News, puzzle, self-info, safe-code,
            // gift-box, trade and order buttons are wired instead by their property setters or
            // Init methods when they are assigned.
            UIEventListener.Get(btnOptions).onClick = onClickOption;
            UIEventListener.Get(btnCustomerService).onClick = switchCustomerService;
            UIEventListener.Get(btnEventLog).onClick = switchEventLog;
            UIEventListener.Get(btnLottery).onClick = switchLottery;
            UIEventListener.Get(m_MissionBtn).onClick = SwitchMission;
            UIEventListener.Get(btnGuide).onClick = switchGuide;

            // Every switch and toggle that checks Enabled returns at once while it is false, so
            // clearing this field freezes those buttons and the up-card queue.
            Enabled = true;
        }

        public bool Enabled = true;

        // Update is called once per frame
        void Update()
        {
            //更新最近的UI对象
            if( UICamera.selectedObject != null && 
                UICamera.selectedObject != tmpSelectedObj &&
                UICamera.selectedObject != this.btnOptions&&
                UICamera.selectedObject != btnPuzzle &&
                UICamera.selectedObject != btnGuide &&
                UICamera.selectedObject != btnNews &&
                UICamera.selectedObject != btnEventLog &&
                UICamera.selectedObject != btnACode&&
                UICamera.selectedObject != btnLottery )           
                tmpSelectedObj = UICamera.selectedObject;

            //显示客户积分消息
            switchUpCardMsg();
        }

        /// <summary>
        /// Shared pattern of the load callbacks: return without storing if the object or root is
        /// missing; otherwise parent under functionPanel at unit scale and local position (-640,
        /// 360, 0), hide, store on root, then call the switch method, which now finds the panel and
        /// opens it.
        /// </summary>
        void onPuzzleLoaded(GameObject go)
        {
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            // The panel must start inactive. The next switch computes value = !activeSelf, which
            // gives true and opens it; an active panel would give false and be destroyed at once.
            go.SetActive(false);
            root.panelPuzzle = go;
            switchPuzzle(null);
        }

        /// <summary>
        /// Same load-then-open cycle as onPuzzleLoaded, for panelCustomerService.
        /// </summary>
        void onCustomerServiceLoaded(GameObject go)
        {
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            go.SetActive(false);
            root.panelCustomerService = go;
            switchCustomerService(null);
        }

        /// <summary>
        /// Same cycle, for panelItems; the reopen goes through switchItem, which also calls
        /// ItemPanel.Show.
        /// </summary>
        void onPanelItemsLoaded(GameObject go)
        {
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640f, 360f, 0f);

            go.SetActive(false);
            root.panelItems = go;
            switchItem(null);
        }

        //显示密码子界面......
        public void switchPuzzle(GameObject go)
        {
            // A first call with no panel only starts the load and returns; the load callback makes
            // the second call, which opens the panel. A call while it is open closes it, releases
            // the bundle and clears root.panelPuzzle, so the next open loads it again.
            if (!Enabled)
                return;

            if (root.panelPuzzle == null)
            {
                BundleLoader.Create("PanelPuzzle", this.onPuzzleLoaded, true, true);
                return;
            }

            // checkMutex runs on both open and close. It skips this panel because it is the
            // trigger, so it only closes the others.
            checkMutex(root.panelPuzzle);
            bool value = !root.panelPuzzle.activeSelf;
            // The mask follows this panel's new state. It is set after checkMutex, because closing
            // other panels inside checkMutex also writes the mask.
            root.panelMask.enabled = value;
            root.panelPuzzle.SetActive(value);
            if (!value)
            {
                // The bundle is released before the object is destroyed. The reference is then
                // nulled so that a later call takes the load branch instead of touching a
                // destroyed object.
                Public.BundleLoader.Delete(root.panelPuzzle);
                DestroyImmediate(root.panelPuzzle);
                root.panelPuzzle = null;
            }
        }

        //新手到客服问答界面....
        public void switchCustomerService(GameObject go)
        {
            // Same toggle cycle as switchPuzzle, for the customer service panel.
            if (!Enabled)
                return;

            if (root.panelCustomerService == null)
            {
                BundleLoader.Create("PanelCustomerService", this.onCustomerServiceLoaded, true, true);
                return;
            }

            checkMutex(root.panelCustomerService);
            bool value = !root.panelCustomerService.activeSelf;
            root.panelMask.enabled = value;
            root.panelCustomerService.SetActive(value);
            if (!value)
            {
                Public.BundleLoader.Delete(root.panelCustomerService);
                DestroyImmediate(root.panelCustomerService);
                root.panelCustomerService = null;
            }
        }

        //显示捡到的卡的信息
        void onUpCardMsgLoaded(GameObject go)
        {
            // The message box is centred at (0, 0, 0) rather than the panels' corner position.
            // Clearing upCardLoading here allows a later request once this box is gone.
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 0, 0);

            go.SetActive(false);
            root.upCardMsgBox = go;

            upCardLoading = false;

            //逐个处理物品奖励
            int PrizeKind;
            string MsgStr;

            // Peek leaves the pair queued, so it stays the head until DestroyUpCardMsg dequeues
            // it. The text is system message 247 with the item name appended only when ItemInfo
            // finds the kind.
            PrizeKind = PrizeKinds.Peek();
            MsgStr = Utility.RentetiaUtility.GetSystemMsg(247);
            var itemInfo =ItemInfo.getItemInfo(PrizeKind);
            if (null!=itemInfo)
            {
                MsgStr = MsgStr + itemInfo.itemName;   
            }

            SetUpCardData(PrizeKind, MsgStr);
        }

        /// <summary>
        /// Only queues the prize; nothing is shown here. Update's next call to switchUpCardMsg
        /// picks it up once no box is open or loading.
        /// </summary>
        public static void addUpCardData(int kind, int number)
        {
            PrizeKinds.Enqueue(kind);
            PrizeNumbers.Enqueue(number);
        }

        /// <summary>
        /// Both queues are cleared together so that kinds and numbers stay paired.
        /// </summary>
        public static void clearUpCardData()
        {
            PrizeKinds.Clear();
            PrizeNumbers.Clear();
        }

        public void switchUpCardMsg()
        {
            // The box loads only when all four gates pass. Example: with two prizes queued, the
            // first box loads; while it exists, root.upCardMsgBox blocks new loads; after
            // DestroyUpCardMsg removes it, the next frame loads the box for the second prize.
            if (!Enabled)
                return;

            if (upCardLoading)
                return;
            if (root.upCardMsgBox != null)
                return;

            if (PrizeKinds.Count <= 0)
                return;

            upCardLoading = true;
            BundleLoader.Create("UpCardMsgBox", this.onUpCardMsgLoaded, false, true);
        }

        public void SetUpCardData(int PrizeKind, string msg)
        {
            // Expects root.upCardMsgBox to be set and to carry an UpCardPage component; it is
            // called from onUpCardMsgLoaded right after the box is stored.
            root.upCardMsgBox.SetActive(true);
            root.upCardMsgBox.GetComponent<UpCardPage>().RcvCardData(PrizeKind, msg);
        }

        public void DestroyUpCardMsg()
        {
            // Releases and destroys the box, then dequeues the head pair and passes kind and
            // number to ItemPanel.addItem. The pair is consumed here, when the box closes, not
            // when it appears.
            Public.BundleLoader.Delete(root.upCardMsgBox);
            DestroyImmediate(root.upCardMsgBox);
            if (root.upCardMsgBox != null)
                Destroy(root.upCardMsgBox);

            ItemPanel.addItem( PrizeKinds.Dequeue(), PrizeNumbers.Dequeue());

            // Clearing the reference reopens the gate in switchUpCardMsg for the next queued
            // prize.
            root.upCardMsgBox = null;
        }
        public void switchEventLog(GameObject go)
        {
            // The announcement panel is never loaded or destroyed here, only shown or hidden, so
            // root.panelAnnouncement must already be assigned.
            if (!Enabled)
                return;

            checkMutex(root.panelAnnouncement.gameObject);
            bool value = !root.panelAnnouncement.transform.gameObject.activeSelf;
            root.panelMask.enabled = value;
            root.panelAnnouncement.transform.gameObject.SetActive(value);
        }

        /// <summary>
        /// Load callback for the guide: it stores into root.panelGuide and reopens through
        /// switchGuide.
        /// </summary>
        void onGuideLoaded(GameObject go)
        {
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            go.SetActive(false);
            root.panelGuide = go;
            switchGuide(null);
        }

        //进入指引界面
        public void switchGuide(GameObject go)
        {
            // Same toggle cycle as switchPuzzle, on the root.panelGuide slot.
            if (!Enabled)
                return;

            if (root.panelGuide == null)
            {
                BundleLoader.Create("PanelGuide", this.onGuideLoaded, true, true);
                return;
            }

            checkMutex(root.panelGuide);
            bool value = !root.panelGuide.activeSelf;
            root.panelMask.enabled = value;
            root.panelGuide.SetActive(value);
            if (!value)
            {
                Public.BundleLoader.Delete(root.panelGuide);
                DestroyImmediate(root.panelGuide);
                root.panelGuide = null;
            }
        }

        /// <summary>
        /// Stores into the same root.panelGuide slot as the ordinary guide, so only one of the two
        /// guides exists at a time.
        /// </summary>
        public void onCashFlowGuideLoaded(GameObject go)
        {
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            go.SetActive(false);
            root.panelGuide = go;
            switchCashFlowGuide(null);
        }

        public void switchCashFlowGuide(GameObject go)
        {
            // When the slot is empty, this loads the CashFlowGuide bundle with onGuideLoaded as
            // the callback, so the first opening finishes through switchGuide. Once loaded, this
            // method toggles and destroys the same panelGuide slot.
            if (!Enabled)
                return;

            if (root.panelGuide == null)
            {
                BundleLoader.Create("CashFlowGuide", this.onGuideLoaded, true, true);
                return;
            }

            checkMutex(root.panelGuide);
            bool value = !root.panelGuide.activeSelf;
            root.panelMask.enabled = value;
            root.panelGuide.SetActive(value);
            if (!value)
            {
                Public.BundleLoader.Delete(root.panelGuide);
                DestroyImmediate(root.panelGuide);
                root.panelGuide = null;
            }
        }


        //进入安全码界面.
        public void switchACode(GameObject go)
        {
            // Unlike the other toggles, this does not check Enabled. It also returns before
            // toggling if the button has no TweenColor, which is true until enableACodeBtn has
            // run.
            if (root == null || root.activeCode == null || root.activeCode.gameObject == null)
                return;

            checkMutex(root.activeCode.gameObject);
            TweenColor tc = btnACode.GetComponent<TweenColor>();
            if (tc == null)
                return;
            // A single white-to-white tween takes over from the ping-pong pulse set up in
            // enableACodeBtn, leaving the button white.
            tc.from = Color.white;
            tc.to = Color.white;
            tc.style = UITweener.Style.Once;
            tc.PlayForward();
            bool value = !root.activeCode.gameObject.activeSelf;
            if (root.panelMask != null)
                root.panelMask.enabled = value;
            root.activeCode.gameObject.SetActive(value);
        }

        //改变安全密码按钮的状态为可相应状态......
        public void enableACodeBtn()
        {
            //此时服务器的安全码已经到手,可点击开启安全码按钮............
            UIButton uiButton = btnACode.GetComponent<UIButton>();
            // Turns back on the UIButton that the btnACode setter disabled.
            if (uiButton != null)
            {
                uiButton.isEnabled = true;
            }

            //改变按钮的颜色,已经可以点击了............
            TweenColor tc = btnACode.GetComponent<TweenColor>();
            // A TweenColor is added if missing, so that switchACode later finds one and does not
            // return early.
            if (tc == null)
                tc = btnACode.AddComponent<TweenColor>();

            // Pulses between white and btnACodeColor every 0.5 s, back and forth, until
            // switchACode replaces the tween. After this setup the button's click handler is set
            // to switchACode.
            tc.from = Color.white;
            tc.to = btnACodeColor;
            tc.duration = 0.5f;
            tc.style = UITweener.Style.PingPong;
            tc.PlayForward();

            //为按钮增加消息响应代码......
            UIEventListener.Get(btnACode).onClick = switchACode;
        }

        //进入声音选项界面.
        public void onClickOption(GameObject go)
        {
            // The sound panel is only toggled, never loaded or destroyed, so nothing happens while
            // root.panelSound is unset.
            if (!Enabled)
                return;

            if (root.panelSound == null)
                return;

            checkMutex(root.panelSound);
            bool value = !root.panelSound.activeSelf;
            root.panelMask.enabled = value;
            root.panelSound.SetActive(value);

            // InitLogout runs on every toggle, both when the panel opens and when it closes.
            SoundPanel panel = root.panelSound.GetComponent<SoundPanel>();
            if (panel != null)
            {
                panel.InitLogout();
            }
        }

        //进入礼品盒界面
        public void OnClickGiftBox(GameObject obj)
        {
            // This toggle checks neither Enabled nor checkMutex and does not touch the mask, so
            // the gift box can open over other panels.
            if (bGiftBox)
            {
                stopGiftBoxHint();
                bGiftBox = false;
            }

            bool flag = !root.objGiftBox.activeSelf;
            root.objGiftBox.SetActive(flag);

        }
        
        public void OnClickTrade(GameObject obj)
        {

        }

        public void OnClickOrder(GameObject obj)
        {

        }

        //进入新闻公告界面..........
        public void onClickBulletin(GameObject go)
        {
            // Root and panel are checked before Enabled, so a missing panel returns first.
            // Bulletin content is loaded only when the panel opens.
            if (root == null || root.panelBulletin == null)
                return;

            if (!Enabled)
                return;

            checkMutex(root.panelBulletin);
            bool value = !root.panelBulletin.activeSelf;
            if (root.panelMask != null)
                root.panelMask.enabled = value;
            root.panelBulletin.SetActive(value);
            if (value)
            {
                root.panelBulletin.GetComponent<PanelBulletin>().LoadBulletin();
            }

            // The news hint is stopped on the first click whether the panel opened or closed.
            if (_bNews)
            {
                stopNewsHint();
                _bNews = false;
            }
        }

        void onLotteyLoaded(GameObject go)
        {
            // Load callback for the lottery panel: same pattern as onPuzzleLoaded, reopening
            // through switchLottery.
            if (go == null || root == null)
                return;

            go.transform.parent = root.functionPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);

            go.SetActive(false);
            root.panelLottery = go;
            switchLottery(null);
        }
        //进入抽奖界面
        public void switchLottery(GameObject go)
        {
            if (!Enabled)
                return;

            if (!openLottery)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12003), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return;
            }

            if (root.panelLottery == null)
            {
                BundleLoader.Create("PanelLottery", this.onLotteyLoaded, true, true);
                return;
            }

            checkMutex(root.panelLottery);
            bool value = !root.panelLottery.activeSelf;
            root.panelMask.enabled = value;
            root.panelLottery.SetActive(value);
            // The lottery panel refreshes its UI each time it opens; closing destroys it, as with
            // the other loaded panels.
            if (value)
            {
                root.panelLottery.GetComponent<PanelLottery>().UpdateToUI();
            }
            else
            {
                Public.BundleLoader.Delete(root.panelLottery);
                DestroyImmediate(root.panelLottery);
                root.panelLottery = null;
            }
        }

        //启动栏上的背包按钮响应．
        public void switchItem(GameObject go)
        {
            // Same load-then-open cycle as switchPuzzle. When opening, it calls ItemPanel.Show.
            if (!Enabled)
                return;

            if (root.panelItems == null)
            {
                BundleLoader.Create("PanelItems", this.onPanelItemsLoaded, true, true);
                return;
            }

            checkMutex(root.panelItems);
            bool value = !root.panelItems.activeSelf;
            root.panelMask.enabled = value;
            root.panelItems.SetActive(value);
            if (value)
            {
                ItemPanel itemPanel = root.panelItems.GetComponent<ItemPanel>();
                // If the component is missing, the panel is already active and only Show is
                // skipped.
                if (itemPanel == null)
                    return;

                itemPanel.Show();
            }
            else
            {
                Public.BundleLoader.Delete(root.panelItems);
                DestroyImmediate(root.panelItems);
                root.panelItems = null;
            }
        }

        private void OnUIMissionLoaded(GameObject Page)
        {
            // Unlike the other callbacks, this one neither hides the page nor calls a switch
            // method. The page stays in its loaded state at local zero, and root keeps its
            // UIMission component.
            if (Page == null || root == null)
                return;

            Page.transform.parent = this.root.functionPanel.transform;
            Page.transform.localScale = Vector3.one;
            Page.transform.localPosition = Vector3.zero;

            this.root.m_UIMission = Page.GetComponent<UIMission>();
        }

        public void CheckOpenUIMission(bool bShowMsg = true)
        {
            string errMsg = string.Empty;
            // Level 0 gives system message 25144. Any missions start the load, and no error is
            // set. An empty mission list gives message 21195. bShowMsg controls only the message
            // box; the load happens either way.
            if (BasicInfo.Level == 0)
            {
                errMsg = Utility.RentetiaUtility.GetSystemMsg(25144);
            }
            else if (MissionAchieveNetwork.m_AllMission.Count > 0)
            {
                Public.BundleLoader.Create("UIMission", this.OnUIMissionLoaded, true, true);
            }
            else//没有需要显示的成就
            {
                errMsg = Utility.RentetiaUtility.GetSystemMsg(21195);
            }

            if (bShowMsg && !string.IsNullOrEmpty(errMsg))
            {
                UIMsgBox.Show(errMsg, null, null, MsgBoxType.MsgBoxType_Ok, 0);//弹出对话框
            }
        }

        //开启关闭任务系统界面
        public void SwitchMission(GameObject Obj)
        {
            if (this.Enabled)
            {
                // Opening goes through CheckOpenUIMission. Closing uses Destroy, which takes
                // effect at the end of the frame, and neither releases the bundle nor runs
                // checkMutex or sets the mask.
                if (this.root.m_UIMission == null)
                {
                    CheckOpenUIMission();
                }
                else
                {
                    Destroy(this.root.m_UIMission.gameObject);
                    this.root.m_UIMission = null;
                }
            }
        }

        public void SwitchChat()
        {
            // Takes no GameObject and does not check Enabled. JSNewsShowFast is told whether the
            // chat is now open.
            bool bActive = !this.root.m_ChatController.gameObject.activeSelf;

            checkMutex(this.root.m_ChatController.gameObject);
            this.root.panelMask.enabled = bActive;
            NGUITools.SetActive(this.root.m_ChatController.gameObject, bActive);

            JSNewsShowFast.instance.SetInChatRoom(bActive);
        }

        public void SwitchFriends()
        {
            // Same toggle as SwitchChat for the friends manager, without the news notification.
            bool bActive = !this.root.m_FriendsMgr.gameObject.activeSelf;

            checkMutex(this.root.m_FriendsMgr.gameObject);
            this.root.panelMask.enabled = bActive;
            NGUITools.SetActive(this.root.m_FriendsMgr.gameObject, bActive);
        }

        public void SwitchFBFriendsView()
        {
            // Toggles only visibility. Nothing calls checkMutex here or sets the mask, and
            // checkMutex never closes this view.
            bool bActive = !this.root.fbFriendsMgr.gameObject.activeSelf;

            NGUITools.SetActive(this.root.fbFriendsMgr.gameObject, bActive);
        }

        //查看个人信息.........
        public void SwitchSelfInfo(GameObject go)
        {
            // Ignores the clicked object and Enabled, and opens the local player's own info
            // through root.
            root.OpenPlayerInfo(BasicInfo.playerName,true);
        }

        //检查互斥的面板........
        public void checkMutex(GameObject trigger)
        {
            // Each listed panel that exists, is not the trigger and is active is closed by its own
            // switch method, because toggling an active panel yields false. Each close calls
            // checkMutex again with that panel as the trigger. Handlers that check Enabled return
            // early while it is false, so such panels stay open.
            if (root.panelSound != null && trigger != root.panelSound && root.panelSound.activeSelf)
                onClickOption(null);

            if (root.panelPuzzle != null && trigger != root.panelPuzzle && root.panelPuzzle.activeSelf)
                switchPuzzle(null);

            if (root.panelGuide != null && trigger != root.panelGuide && root.panelGuide.activeSelf)
                switchGuide(null);

            if (root.panelBulletin != null && trigger != root.panelBulletin && root.panelBulletin.activeSelf)
                onClickBulletin(null);

            if (root.panelAnnouncement != null && trigger != root.panelAnnouncement.gameObject && root.panelAnnouncement.gameObject.activeSelf)
                switchEventLog(null);

            if (root.activeCode != null && trigger != root.activeCode.gameObject && root.activeCode.gameObject.activeSelf)
                switchACode(null);

            if (root.panelLottery != null && trigger != root.panelLottery && root.panelLottery.activeSelf)
                switchLottery(null);

            if (root.m_ChatController != null && trigger != root.m_ChatController.gameObject && root.m_ChatController.gameObject.activeSelf)
                SwitchChat();

            if (root.panelItems != null && trigger != root.panelItems && root.panelItems.activeSelf)
                switchItem(null);

            if (root.m_FriendsMgr != null && trigger != root.m_FriendsMgr.gameObject && root.m_FriendsMgr.gameObject.activeSelf)
                SwitchFriends();

            // 俄语时，银票界面显示时，其他界面打开的时候关闭银票界面
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                // When languageCode equals 18, every call also closes the silver-coin view through
                // XMain's lobby, whatever the trigger and whether or not the view is open.
                XMain.instance.lobby.SilverCoinCollectClose();
            }
        }

        //设置抽奖券数量
        public void setLotteryTickets(int numbers)
        {
            // Zero or a negative count hides the badge (the label's parent); otherwise it is shown
            // with the count as text, so 3 shows "3".
            if (numLotteryTicket == null)
            {
                return;
            }

            if (numbers <= 0)
            {
                numLotteryTicket.transform.parent.gameObject.SetActive(false);
                return;
            }

            numLotteryTicket.transform.parent.gameObject.SetActive(true);
            numLotteryTicket.text = numbers + "";
        }

        //设置客服消息数量
        public void setCustomerServiceNumber(int numbers)
        {
            // Same badge rule as setLotteryTickets, for the customer service count.
            if (numCustomerService == null)
            {
                return;
            }

            if (numbers <= 0)
            {
                numCustomerService.transform.parent.gameObject.SetActive(false);
                return;
            }

            numCustomerService.transform.parent.gameObject.SetActive(true);
            numCustomerService.text = numbers + "";
        }

        public void UpdateMissionTip()
        {
            // The label always shows the count, even 0, but its background appears only when the
            // count is above zero.
            m_MissionTip.text = MissionAchieveNetwork.m_AllMission.Count.ToString();
            NGUITools.SetActive(m_MissionTipBG, MissionAchieveNetwork.m_AllMission.Count > 0);
        }

        public void WhisperTipVisible(bool bVisible)
        {
            // The label text must parse as an integer. True adds one and clamps to 1..99, so "0"
            // becomes 1 and "99" stays 99, and the sound plays on every call; false hides the tip
            // and resets the text to "0".
            if (bVisible == true)
            {
                int tipCount = int.Parse(m_WhisperTipCount.text);
                tipCount = Mathf.Clamp(tipCount + 1, 1, 99);
                m_WhisperTipCount.text = tipCount.ToString();
                if (!m_WhisperTip.activeSelf)
                {
                    m_WhisperTip.SetActive(true);
                }

                SoundPlayer.PlaySound(m_WhisperTipSound, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            }
            else
            {
                m_WhisperTip.SetActive(false);
                m_WhisperTipCount.text = "0";
            }
        }

        //客服消息提示
        public void stopCustomerServiceHint()
        {
            // Removes the TweenAlpha on the button itself and resets its sprite to white, so a
            // fade stopped midway does not leave it partly transparent.
            if (btnCustomerService == null)
            {
                return;
            }

            DestroyImmediate(btnCustomerService.GetComponent<TweenAlpha>());
            UISprite spTmp = btnCustomerService.GetComponent<UISprite>();
            spTmp.color = Color.white;
        }

        //新闻消息提示
        public void stopNewsHint()
        {
            if (btnNews == null)
            {
                return;
            }
            // Unlike the customer service hint, the tween and sprite are on the button's first
            // child, which must exist.
            DestroyImmediate(btnNews.transform.GetChild(0).GetComponent<TweenAlpha>());
            UISprite spTmp = btnNews.transform.GetChild(0).GetComponent<UISprite>();
            spTmp.color = Color.white;
        }
        //礼品盒消息提示
        public void stopGiftBoxHint()
        {
            if (btnGiftBox == null)
            {
                return;
            }
            // Same as stopNewsHint, on the gift-box button's first child.
            DestroyImmediate(btnGiftBox.transform.GetChild(0).GetComponent<TweenAlpha>());
            UISprite spTmp = btnGiftBox.transform.GetChild(0).GetComponent<UISprite>();
            spTmp.color = Color.white;
        }
    }
}
