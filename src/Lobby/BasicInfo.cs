/*
 * Drives the lobby's top info bar: player name, level with rank icon and progress bar, gold and
 * silver balances, connection signal, a timed card-buff icon, and the account-type icon or profile
 * photo. Back navigation uses two parallel stacks. addBackEvent pushes a panel with its callback,
 * and onClickBack or delBackEvent pops both, hides the popped panel and reactivates the one
 * beneath it or the current game. Static properties such as playerName, Level, Money and
 * BackEnabled reach the instance through XMain.instance.lobby.basicInfo and fall back to empty or
 * zero when that chain is destroyed or null. Layout and name handling change when
 * Utility.RentetiaUtility.languageCode is 18.
 */
using UnityEngine;

namespace Lobby
{
    public partial class BasicInfo : MonoBehaviour
    {
        public delegate void OnSelfPhotoUpdatedDelegate();
        public delegate void backDelegate();
        /// <summary>
        /// _onBack and _onBackObjs are pushed together in addBackEvent and cleared together in
        /// clearBackEvent, so entry n of one belongs to entry n of the other; null callbacks and
        /// null objects are pushed too, which keeps the two stacks the same depth.
        /// </summary>
        private System.Collections.Generic.Stack<backDelegate> _onBack = new System.Collections.Generic.Stack<backDelegate>();
        private System.Collections.Generic.Stack<GameObject> _onBackObjs = new System.Collections.Generic.Stack<GameObject>();
        public GameObject btnBack;
        public GameObject btnMoney;
        public UISprite sex;
        public UISprite ping;
        public UISprite rank;
        public UISprite rankProgress;
        public UISprite cardBuff;
        public UITexture sexFB;
        /// <summary>
        /// Counts photo lookups in getFB that returned no texture; once it passes 10, the retry
        /// loop stops.
        /// </summary>
        private int getFBCount;
        public UILabel PlayerName;
        public UILabel PlayerLevel;
        public UILabel PlayerMoney;
        public UILabel SystemTime;

        [HideInInspector]
        public UILabel PlayerSilver;
        [HideInInspector]
        public UISprite spriteExp;
        [HideInInspector]
        public int Exp;
        [HideInInspector]
        public static string theName;
        [HideInInspector]
        public int safeVale;
        private int m_Gender;
        /// <summary>
        /// Set to true by onClickMoney and doGotoBank just before they leave the current screen.
        /// </summary>
        public bool gotoBank;
        [HideInInspector]
        public bool m_bPublicFBInfo;
        [HideInInspector]
        public string m_PlayerAccount;
        [HideInInspector]
        public string m_LastLogoutTime;
        public OnSelfPhotoUpdatedDelegate onSelfPhotoUpdated;

        /// <summary>
        /// Activates showObj, pushes it with its callback and shows the back button. Example:
        /// addBackEvent(A, f) then addBackEvent(B, g). The first back runs g, hides B and shows A.
        /// The second runs f, hides A, shows XMain.instance.currentGame and hides the button
        /// because the stack is empty.
        /// </summary>
        public void addBackEvent(GameObject showObj, backDelegate onBack)
        {
            var curObj = _onBackObjs.Count > 0 ? _onBackObjs.Peek() : XMain.instance.currentGame;
            if (curObj != null)
            {
            }
            if (showObj != null)
            {
                showObj.SetActive(true);
            }
            _onBackObjs.Push(showObj);
            _onBack.Push(onBack);

            setBackButton(true);
        }

        /// <summary>
        /// Acts only when hideObj is the top entry, and goes through onClickBack, so nothing
        /// happens while BackEnabled is false, and the exit sound plays as for a real click.
        /// </summary>
        public void delBackEvent(GameObject hideObj)
        {
            if (_onBackObjs.Count > 0 && _onBackObjs.Peek().Equals(hideObj))
            {
                onClickBack(null);
            }
        }

        /// <summary>
        /// Stores no flag of its own: the enabled state of the back button's BoxCollider is the
        /// value, and a missing collider reads as false. The setter forwards to setBackEnabled on
        /// the singleton's instance.
        /// </summary>
        public static bool BackEnabled
        {
            get
            {
                if (XMain.isDestroy) return false;
                if (XMain.instance.lobby == null) return false;
                if (XMain.instance.lobby.basicInfo == null) return false;

                var bc = XMain.instance.lobby.basicInfo.btnBack.GetComponent<BoxCollider>();
                if (bc == null) return false;
                return bc.enabled;
            }
            set
            {
                if (XMain.isDestroy) return;
                if (XMain.instance.lobby == null) return;
                if (XMain.instance.lobby.basicInfo == null) return;
                XMain.instance.lobby.basicInfo.setBackEnabled(value);
            }
        }

        /// <summary>
        /// Toggles the collider (clicks) and the sprite (visibility) separately from the
        /// GameObject's active state, and keeps SoundPanel's logout button shown or hidden in step
        /// with them.
        /// </summary>
        public void setBackEnabled(bool a_enabled)
        {
            var bc = btnBack.GetComponent<BoxCollider>();
            if (bc != null)
            {
                bc.enabled = a_enabled;
            }

            var sBtn = btnBack.GetComponent<UISprite>();
            if (sBtn != null)
            {
                sBtn.enabled = a_enabled;
            }

            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.panelSound != null)
            {
                var soundPanel = XMain.instance.lobby.panelSound.GetComponent<SoundPanel>();
                if (soundPanel != null)
                {
                    soundPanel.btnLogout.SetActive(a_enabled);
                }
            }
        }

        /// <summary>
        /// Discards every entry without running callbacks or hiding their objects, re-enables back,
        /// and hides the button.
        /// </summary>
        public void clearBackEvent()
        {
            _onBackObjs.Clear();
            _onBack.Clear();
            BackEnabled = true;
            setBackButton(false);
        }

        void Start()
        {
            PlayerName.text = System.String.Empty;
            UIEventListener.Get(btnBack).onClick = onClickBack;
            UIEventListener.Get(btnMoney).onClick = onClickMoney;

            PlayerMoney.text = "0";
            PlayerLevel.text = "0";

            setRankByLevel(0);
            // Goes through the static setter, which also starts sendLocationToServer with this
            // empty name.
            playerName = string.Empty;

            SystemTime.text = System.String.Empty;
            // The button starts enabled but inactive; the first addBackEvent makes it visible.
            setBackEnabled(true);
            setBackButton(false);

            if (cardBuff != null)
            {
                cardBuff.spriteName = System.String.Empty;
            }

            // Re-lays out the bar with parallel arrays: childDeal[i] gets position (posX[i],
            // posY[i]) and size (width[i], height[i]). All five arrays hold 13 entries, and adding
            // a child means extending each of them. A path that Find cannot resolve throws here.
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                string[] childDeal = { "bgLeft", "bgName", "bgName/LabelName", "bgMoney", "bgMoney/icon", "bgLV", "bgLV/LabelLevel", "bgRank/icon", "bgSilver", "bgSilver/icon", "SexBg", "Sex", "bgLV/SpriteExp" };
                float[] posX = { 0, 211.2f, 137, 106, 140f, 106, 48.5f, 0, 297.4f, 140f, 57.8f, 57.8f, 0 };
                float[] posY = { 0, -5.3f, -17f, -43f, 6f, -5.3f, -15.6f, 65f, -43f, 6f, -37.1f, -37.1f, -0.6f };
                int[] width = { 503, 274, 270, 148, 40, 100, 100, 40, 148, 40, 74, 70, 100 };
                int[] height = { 79, 30, 32, 30, 40, 30, 33, 40, 30, 40, 74, 70, 30 };

                for (int i = 0; i < childDeal.Length; i++)
                {
                    GameObject go = base.gameObject.transform.Find(childDeal[i]).gameObject;
                    go.transform.localPosition = new Vector2(posX[i], posY[i]);
                    // PlayerSilver is assigned from this child; Money reads and writes it whenever
                    // XMain.coinType is 2.
                    if (go.name == "bgSilver")
                    {
                        var sLael = go.transform.Find("LabelSilver").gameObject;
                        PlayerSilver = sLael.GetComponent<UILabel>();
                    }
                    if (childDeal[i] == "bgLV/SpriteExp")
                    {
                        spriteExp = go.GetComponent<UISprite>();
                    }

                    if (childDeal[i] == "bgSilver/icon")
                    {
                        // OnClickSlive is wired only in this layout branch.
                        UIEventListener.Get(go).onClick = OnClickSlive;
                    }

                    //调整字体
                    if (go.name == "LabelLevel" || go.name == "LabelName")
                    {
                        // Only the two labels are sized as UILabel; every other child is assumed
                        // to carry a UISprite.
                        UILabel ul = go.GetComponent<UILabel>();
                        ul.width = width[i];
                        ul.height = height[i];

                        if (go.name == "LabelName")
                        {
                            ul.overflowMethod = UILabel.Overflow.ShrinkContent;
                            ul.alignment = NGUIText.Alignment.Center;
                        }
                    }
                    else
                    {
                        UISprite us = go.GetComponent<UISprite>();
                        us.width = width[i];
                        us.height = height[i];
                        if (go.name == "SexBg")
                        {
                            // Raises the sex icon background to depth 6 in this layout.
                            us.depth = 6;
                        }
                    }
                }
            }
        }

        void Update()
        {
            // Advances the card-buff fade loop once per frame.
            checkCardBuffAnimStep();
        }

        /// <summary>
        /// Polls once per second through Invoke for a photo matching playerName. An empty name
        /// retries without counting. A miss requests the ID, increments getFBCount and retries.
        /// getFBCount is checked before each lookup, so at most 11 lookups run before the loop
        /// stops. The earlier guard checks return without rescheduling, which ends the loop.
        /// </summary>
        void getFB()
        {
            if (this.sexFB == null)
            {
                UnityEngine.Debug.Log("getFB() this.sexFB == null");
                return;
            }
            if (XMain.isDestroy)
            {
                UnityEngine.Debug.Log("getFB() XMain.isDestroy");
                return;
            }
            if (XMain.instance.lobby == null)
            {
                UnityEngine.Debug.Log("getFB() XMain.instance.lobby == null");
                return;
            }
            if (XMain.instance.lobby.m_FacebookPhoto == null)
            {
                UnityEngine.Debug.Log("getFB() XMain.instance.lobby.m_FacebookPhoto == null");
                return;
            }
            if (sexFB.mainTexture != null)
            {
                UnityEngine.Debug.Log("getFB() this.sexFB.mainTexture != null");
                return;
            }
            if (string.IsNullOrEmpty(playerName))
            {
                UnityEngine.Debug.Log("getFB() string.IsNullOrEmpty(playerName)");
                // CancelInvoke before each Invoke keeps at most one getFB pending.
                base.CancelInvoke("getFB");
                base.Invoke("getFB", 1);
                return;
            }
            if (getFBCount > 10)
            {
                UnityEngine.Debug.Log("getFB() getFBCount > 10");
                base.CancelInvoke("getFB");
                return;
            }
            this.sexFB.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(playerName);
            if (this.sexFB.mainTexture == null)
            {
                XMain.instance.lobby.RequestFacebookID(playerName);
                getFBCount++;
                base.CancelInvoke("getFB");
                base.Invoke("getFB", 1);
                return;
            }
            else
            {
                // With the photo shown, the account-type icon is cleared so it no longer sits over
                // the picture.
                if (this.sex != null)
                {
                    this.sex.spriteName = string.Empty;
                }
                base.CancelInvoke("getFB");
                return;
            }
        }

        /// <summary>
        /// The parameter is not read, which is why delBackEvent can pass null.
        /// </summary>
        public void onClickBack(GameObject go)
        {
            if (!BackEnabled)
            {
                return;
            }
            doClickBack();

            XMain.instance.lobby.sounds.Play("btnExit", false);
        }

        /// <summary>
        /// The callback runs before any hide or show, so it still sees the popped panel active. The
        /// two stacks are popped under separate count checks.
        /// </summary>
        private void doClickBack()
        {
            if (_onBack.Count > 0)
            {
                backDelegate funcHandler = _onBack.Pop();
                if (funcHandler != null)
                {
                    funcHandler();
                }
            }

            GameObject hideObj = _onBackObjs.Count > 0 ? _onBackObjs.Pop() : null;
            // The newly exposed panel is the next entry, or the current game once the stack is
            // empty.
            GameObject showObj = _onBackObjs.Count > 0 ? _onBackObjs.Peek() : XMain.instance.currentGame;
            if (hideObj != null)
            {
                hideObj.SetActive(false);
            }

            if (showObj != null)
            {
                showObj.SetActive(true);
            }

            setBackButton(_onBackObjs.Count > 0);

            // Resets the coin type to 1, so Money reads and writes the gold label again after any
            // back step.
            XMain.coinType = 1;
        }

        private void setBackButton(bool a_enabled)
        {
            if (btnBack == null)
            {
                return;
            }
            btnBack.SetActive(a_enabled);
        }

        /// <summary>
        /// 100000 experience fills the bar: 25000 gives an x scale of 0.25. Nothing clamps the
        /// value, so anything above 100000 scales past 1.
        /// </summary>
        public void SetExp(int exp)
        {
            Exp = exp;
            float scale = exp / 100000.0f;
            if (scale == 0)
            {
                spriteExp.transform.localScale = new Vector3(0, 1, 1);
            }
            else
            {
                spriteExp.transform.localScale = new Vector3(scale, 1, 1);
            }

        }
        /// <summary>
        /// When languageCode is 18, the getter returns theName, because the label may hold a
        /// truncated copy.
        /// </summary>
        public static string playerName
        {
            get
            {
                if (XMain.isDestroy) return System.String.Empty;
                if (XMain.instance.lobby == null) return System.String.Empty;
                if (XMain.instance.lobby.basicInfo == null) return System.String.Empty;

                if (Utility.RentetiaUtility.languageCode == 18)
                {
                    return theName;
                }

                return XMain.instance.lobby.basicInfo.PlayerName.text;
            }
            set
            {
                if (XMain.isDestroy) return;
                if (XMain.instance.lobby == null) return;
                if (XMain.instance.lobby.basicInfo == null) return;

                //巴西使用FB等方式連線的時候，要額外做截斷方式
                if (Utility.RentetiaUtility.languageCode == 18)
                {
                    // Names longer than 25 characters are cut to 25 and given "..." (a
                    // 30-character name shows as 28 characters). The label shows theName, not
                    // value.
                    if (BasicInfo.theName.Length > 25)
                    {
                        XMain.instance.lobby.basicInfo.PlayerName.text = BasicInfo.theName.Substring(0, 25) + "...";
                    }
                    else
                    {
                        XMain.instance.lobby.basicInfo.PlayerName.text = BasicInfo.theName;
                    }
                }
                else
                {
                    XMain.instance.lobby.basicInfo.PlayerName.text = value;
                }

                // In every mode the assigned value, not the displayed text, is sent through the
                // coroutine on the instance.
                XMain.instance.lobby.basicInfo.StartCoroutine(Utility.RentetiaUtility.sendLocationToServer(value));
            }
        }

        /// <summary>
        /// The level is stored only as label text; a label that does not parse reads as 0. The
        /// setter also refreshes the rank icon.
        /// </summary>
        public static int Level
        {
            get
            {
                if (XMain.isDestroy) return 0;
                if (XMain.instance.lobby == null) return 0;
                if (XMain.instance.lobby.basicInfo == null) return 0;

                int ret = 0;
                if (int.TryParse(XMain.instance.lobby.basicInfo.PlayerLevel.text, out ret))
                {
                    return ret;
                }
                return 0;
            }
            set
            {
                if (XMain.isDestroy) return;
                if (XMain.instance.lobby == null) return;
                if (XMain.instance.lobby.basicInfo == null) return;
                XMain.instance.lobby.basicInfo.PlayerLevel.text = value.ToString();
                XMain.instance.lobby.basicInfo.setRankByLevel(value);
            }
        }

        /// <summary>
        /// Eight tiers, each with its own sprite; the progress bar spans 0 to 124 pixels within a
        /// tier and uses integer division. Example: level 120 falls in the 50–199 tier, 124*70/149
        /// = 58. Level 49 gives 124, and level 50 starts the next tier at 0. Level 50000 and above
        /// shows a full bar.
        /// </summary>
        public void setRankByLevel(int a_level)
        {
            if (a_level == 0)
            {
                rank.spriteName = "rank_n";
                rankProgress.width = 0;
            }
            else if (a_level <= 49)
            {
                rank.spriteName = "rank_1";
                rankProgress.width = 124 * a_level / 49;
            }
            else if (a_level <= 199)
            {
                rank.spriteName = "rank_2";
                rankProgress.width = 124 * (a_level - 50) / 149;
            }
            else if (a_level <= 999)
            {
                rank.spriteName = "rank_3";
                rankProgress.width = 124 * (a_level - 200) / 799;
            }
            else if (a_level <= 4999)
            {
                rank.spriteName = "rank_4";
                rankProgress.width = 124 * (a_level - 1000) / 3999;
            }
            else if (a_level <= 9999)
            {
                rank.spriteName = "rank_5";
                rankProgress.width = 124 * (a_level - 5000) / 4999;
            }
            else if (a_level <= 19999)
            {
                rank.spriteName = "rank_6";
                rankProgress.width = 124 * (a_level - 10000) / 9999;
            }
            else if (a_level <= 49999)
            {
                rank.spriteName = "rank_7";
                rankProgress.width = 124 * (a_level - 20000) / 29999;
            }
            else
            {
                rank.spriteName = "rank_8";
                rankProgress.width = 124;
            }
        }

        /// <summary>
        /// Reads the silver label when XMain.coinType is 2 and the gold label otherwise; unparsable
        /// text gives 0. The setter writes to the same label the getter would read.
        /// </summary>
        public static int Money
        {
            get
            {
                if (XMain.isDestroy) return 0;
                if (XMain.instance.lobby == null) return 0;
                if (XMain.instance.lobby.basicInfo == null) return 0;

                int ret = 0;
                if (XMain.coinType == 2)
                {
                    if (int.TryParse(XMain.instance.lobby.basicInfo.PlayerSilver.text, out ret))
                    {
                        return ret;
                    }
                }
                else
                {
                    if (int.TryParse(XMain.instance.lobby.basicInfo.PlayerMoney.text, out ret))
                    {
                        return ret;
                    }
                }
                return 0;
            }
            set
            {
                if (XMain.isDestroy) return;
                if (XMain.instance.lobby == null) return;
                if (XMain.instance.lobby.basicInfo == null) return;
                if (XMain.coinType == 2)
                {
                    XMain.instance.lobby.basicInfo.PlayerSilver.text = value.ToString();
                }
                else
                {
                    XMain.instance.lobby.basicInfo.PlayerMoney.text = value.ToString();
                }
            }
        }

        [HideInInspector]
        public int Gender
        {
            get
            {
                return m_Gender;
            }
            set
            {
                m_Gender = value;
                if (m_Gender == 2)
                {
                    //facebook
                    sex.spriteName = "fb";
                    getFB();
                }
                else if (m_Gender == 5)
                {
                    //twitter
                    sex.spriteName = "twitter";
                    getFB();
                }
                else if (m_Gender == 3 || m_Gender == 4)
                {
                    sex.spriteName = (m_Gender == 4) ? "android" : "ios";
                }
                else
                {
                    sex.spriteName = (m_Gender == 1) ? "girl" : "boy";

                    if (Utility.RentetiaUtility.languageCode == 18)
                    {
                        sex.spriteName = "android";
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to SoundPanel.checkVerifiedIdUI when the lobby and its sound panel exist.
        /// </summary>
        public void refreshVerifiedIdUI()
        {
            if (XMain.instance.lobby != null && XMain.instance.lobby.panelSound != null)
            {
                var soundPanel = XMain.instance.lobby.panelSound.GetComponent<SoundPanel>();
                if (soundPanel != null)
                {
                    soundPanel.checkVerifiedIdUI();
                }
            }
        }

        /// <summary>
        /// Until ErrorReport.sendConnectSpeed is set, the raw speed is folded into a running
        /// integer average (300 then 700 gives 500) before clamping. Below 500 shows signal_3,
        /// below 1000 signal_2, and anything else signal_1.
        /// </summary>
        public void setConnectSpeed(int a_speed)
        {
            if (!ErrorReport.sendConnectSpeed)
            {
                ErrorReport.connectSpeed = (ErrorReport.connectSpeed + a_speed) / 2;
            }
            if (a_speed > 9999)
            {
                a_speed = 9999;
            }
            ping.spriteName = "signal_1";
            if (a_speed < 500)
            {
                ping.spriteName = "signal_3";
            }
            else if (a_speed < 1000)
            {
                ping.spriteName = "signal_2";
            }
        }

        /// <summary>
        /// If store points are off, the system message chosen by forceTestServer must be non-empty,
        /// and single-game mode must be off, or an error box ends the click. After that: in game 2
        /// its top-up page opens; in the lobby gotoBank is set and game 2 is selected; with back
        /// locked a notice is shown; otherwise an OK/Cancel box runs doGotoBank on OK.
        /// </summary>
        public void onClickMoney(GameObject go)
        {
            // 取點開啟
            if (!Utility.RentetiaUtility.m_UseStorePoint)
            {
                int iID = CDispatcherManager.forceTestServer ? 102009 : 102154;
                var str = Utility.RentetiaUtility.GetSystemMsg(iID).Trim();
                // 错误讯息
                if (Utility.RentetiaUtility.singleGameMode > 0 || string.IsNullOrEmpty(str))
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21165), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }
            }

            if (XMain.isDestroy) return;
            if (XMain.instance.isInGame(2))
            {
                var goMain = NGUITools.FindActive<Game02.Game02>();
                // FindActive returns an empty array when no Game02 is active, and then nothing
                // opens.
                if (goMain.Length > 0) goMain[0].OpenTopUpPage();
                return;
            }

            if (XMain.instance.isInLobby())
            {
                gotoBank = true;
                GameSelectHandler.onClickPlay(2);
                return;
            }

            if (!BackEnabled)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21164), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }

            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21166), doGotoBank, null, MsgBoxType.MsgBoxType_OkCancel);
        }

        void OnClickSlive(GameObject obj)
        {
            XMain.instance.lobby.SilverCoinCollectVisibleSw();
        }

        /// <summary>
        /// Marks the bank destination, then unwinds the back stack toward the lobby.
        /// </summary>
        private void doGotoBank(GameObject go)
        {
            gotoBank = true;
            doBackToLobby();
        }

        /// <summary>
        /// Pops one back level at once and then every 0.5 seconds, with the loading screen shown,
        /// until the lobby or login screen is reached or the stack is empty. Example: with three
        /// panels stacked, pops happen at 0, 0.5 and 1.0 seconds, and the call at 1.5 seconds finds
        /// the stack empty and stops. This method does not hide the loading screen.
        /// </summary>
        private void doBackToLobby()
        {
            try
            {
                if (XMain.isDestroy || XMain.instance.isInLobby() || XMain.instance.isInLogin()) return;
                if (_onBack != null && _onBack.Count > 0)
                {
                    doClickBack();

                    XMain.instance.ShowLoading(true, 0, false);

                    CancelInvoke("doBackToLobby");
                    Invoke("doBackToLobby", 0.5f);
                }
            }
            catch (System.Exception e)
            {
                // If the app is still alive, errors go to onErrorNGUI; otherwise they are
                // rethrown, wrapped with this object's full transform path.
                if (!XMain.isDestroy)
                {
                    XMain.instance.onErrorNGUI();
                }
                else
                {
                    throw new System.Exception("BasicInfo:doBackToLobby: " + Utility.RentetiaUtility.GetFullName(base.transform), e);
                }
            }
        }

        /// <summary>
        /// A repeated call restarts the timer, so the latest call's keepSeconds decides when the
        /// icon clears. The fade loop restarts from its first step.
        /// </summary>
        public void setCardBuff(string a_spriteName, float keepSeconds)
        {
            if (cardBuff == null)
            {
                return;
            }
            cardBuff.spriteName = a_spriteName;
            base.CancelInvoke("cancelBuff");
            base.Invoke("cancelBuff", keepSeconds);
            playCardBuffAnim();
        }

        /// <summary>
        /// Clears the icon, stops the fade loop by setting step -1, and disables any running tween.
        /// </summary>
        private void cancelBuff()
        {
            if (cardBuff == null)
            {
                return;
            }

            cardBuff.spriteName = System.String.Empty;
            cardBuffAnimStep = -1;
            var anim = cardBuff.GetComponent<TweenAlpha>();
            if (anim != null)
            {
                anim.enabled = false;
            }
        }

        /// <summary>
        /// -1 means idle, 0 means the fade-out is next, and 1 means the fade-in is next.
        /// </summary>
        private int cardBuffAnimStep = -1;
        public void playCardBuffAnim()
        {
            cardBuffAnimStep = 0;
        }

        /// <summary>
        /// Acts only on frames when the TweenAlpha is disabled, so a running tween is never
        /// restarted. Each new step enables it and plays it. The cycle holds for 2 seconds, fades
        /// from 1 to 0.3 over 0.5 seconds, then returns to 1 over 0.5 seconds and repeats.
        /// </summary>
        private void checkCardBuffAnimStep()
        {
            if (cardBuffAnimStep == -1)
            {
                return;
            }

            if (cardBuff == null)
            {
                return;
            }

            var anim = cardBuff.GetComponent<TweenAlpha>();
            if (anim == null)
            {
                return;
            }

            if (anim.enabled)
            {
                return;
            }
            anim.enabled = true;

            if (cardBuffAnimStep == 0)
            {
                cardBuffAnimStep = 1;
                anim.from = 1.0f;
                anim.to = 0.3f;
                anim.delay = 2.0f;
                anim.duration = 0.5f;
                anim.ResetToBeginning();
                anim.PlayForward();
            }
            else if (cardBuffAnimStep == 1)
            {
                anim.ResetToBeginning();
                cardBuffAnimStep = 0;
                anim.from = 0.3f;
                anim.to = 1.0f;
                anim.delay = 0.0f;
                anim.duration = 0.5f;
                anim.ResetToBeginning();
                anim.PlayForward();
            }
        }

        /// <summary>
        /// Skipped for Gender 2, whose photo comes through getFB. Adds the photo component if it is
        /// missing, and removes any stored photo before loading so the load starts fresh.
        /// </summary>
        public void updateSelfPhoto()
        {
            if (this.Gender == 2)
            {
                return;
            }
            this.sexFB.gameObject.SetActive(true);
            var cs = this.sexFB.GetComponent<Public.UITextureWithUserPhoto>();
            if (cs == null)
            {
                cs = this.sexFB.gameObject.AddComponent<Public.UITextureWithUserPhoto>();
            }
            if (cs == null)
            {
                return;
            }
            cs.onPicLoaded = (isLoaded) =>
                {
                    //是否載入成功? 會在背景Update與Create有不同的時間差，使用原本的NGUI不會出問題
                    //成功 : 隱藏性別 失敗 : 維持原本性別
                    if (isLoaded && (sexFB.mainTexture != XMain.instance.genderUnknow))
                    {
                        sex.spriteName = string.Empty;
                        //主動通知
                        if (onSelfPhotoUpdated != null)
                        {
                            onSelfPhotoUpdated();
                        }
                    }
                };
            cs.RemovePhoto(playerName);
            cs.LoadPhoto(playerName);
        }

        /// <summary>
        /// With no argument, restores the back button sprite to "btn_back".
        /// </summary>
        public void ChangeExitButtonSprite(string spname = "btn_back")
        {
            UISprite spButton = btnBack.GetComponent<UISprite>();
            spButton.spriteName = spname;
        }
    }
}
