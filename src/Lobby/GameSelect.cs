/*
 * Builds and runs the lobby's game-selection screen. Start sets up buttons and calls init, which
 * turns a comma-separated system message into an ordered list of game IDs padded for two rows.
 * FixedUpdate then shows the loading screen and, once player and game-enable info have arrived,
 * calls addAllGameNew each tick to create one tile at a time under gameTable2. HideLoading polls
 * every 0.1 s until both the tiles and the lobby are ready, then closes loading, runs the guide
 * prompts kept in PlayerPrefs and starts button hints. Tile clicks parse a game ID from the
 * clicked object's name and pass it to GameSelectHandler.onClickPlay, whose static fields also
 * carry the scroll position between instances.
 */
using UnityEngine;
using System.Collections.Generic;
using SPackage;
using LORLAVO;
using Utility;

namespace Lobby
{
    /// <summary>
    /// Unity component for the screen. Start, FixedUpdate and the Invoke-driven HideLoading loop
    /// together decide when the screen is ready to be shown.
    /// </summary>
    public class GameSelect : MonoBehaviour
    {
        /// <summary>
        /// Layer02, Layer03 and Layer04 are guide overlays, each revealed when its step's message
        /// box is confirmed. Layer00 and Layer01 only gate onClickOption and the move sound.
        /// </summary>
        public GameObject Layer00;
        public GameObject Layer01;
        public GameObject Layer02;
        public GameObject Layer03;
        public GameObject Layer04;
        /// <summary>
        /// gameTable is repositioned when optional buttons appear, and gameTable2 is the parent of
        /// every game tile.
        /// </summary>
        public UITable gameTable;
        public UIGrid gameTable2;
        public UIScrollView gameScrollView;
        public GameObject prefabGameUnit2;
        /// <summary>
        /// Searched in array order by GetGameAltas, so the first atlas that has a sprite wins.
        /// </summary>
        public UIAtlas[] logoAtlases;
        public GameObject btnActivityCode;
        public GameObject btnGuide;
        public GameObject btnNews;
        public GameObject btnACode;
        public GameObject btnPuzzle;
		public GameObject btnReferralsShare;
        public GameObject btnMall;
        
        /// <summary>
        /// Stays false until every tile exists and the scroll position has been restored. It gates
        /// HideLoading and the move sound.
        /// </summary>
        bool isLoadAllGame;
        /// <summary>
        /// Ordered game IDs with an even length of at least 10, where 0 entries fill the padding
        /// slots.
        /// </summary>
        private int[] appVerGameList;
        /// <summary>
        /// Each of these lists switches on a badge for the matching tile in addGameNew.
        /// </summary>
        private int[] newGame;
        private int[] mainNewGame;
        private int[] hotGame;

        /// <summary>
        /// Cursor into appVerGameList shared by init, RefreshGame and addAllGameNew, which lets
        /// tile creation resume on the next tick.
        /// </summary>
        int i1;

        void Start()
        {

            // The mall button shows only when this system message is exactly "1".
            if (RentetiaUtility.GetSystemMsg(25496) == "1")
            {
                btnMall.SetActive(true);
            }
            else {
                btnMall.SetActive(false);
            }

            // init must run before FixedUpdate, because addAllGameNew reads appVerGameList and i1.
            init();
            isLoadAllGame = false;

            if (Lobby.lobby == null)
            {
                Public.BundleLoader.Create("LobbyPanel");
            }
            btnACode.SetActive(false);
            // Starts the HideLoading loop, which keeps rescheduling itself until the lobby is
            // ready.
            Invoke("HideLoading", 0.1f);
            btnActivityCode.SetActive(false);
            // A non-empty URL parameter is enough to show the activity code button.
            if (string.IsNullOrEmpty(RentetiaUtility.EscapeURLGetString("10ActivityCode")) == false)
                EnableActivityCodeButton();
			if (string.IsNullOrEmpty(RentetiaUtility.EscapeURLGetString("10ReferralsShareCode")) == false)
				EnableReferralsShareCodeButton();
			// All guide overlays start hidden, and HideLoading or the code panels reveal them
			// later.
			if (this.Layer02 != null)
				this.Layer02.SetActive(false);
			if (this.Layer03 != null)
				this.Layer03.SetActive(false);
            if(this.Layer04 != null)
                this.Layer04.SetActive(false);

			// These handlers are removed again in OnDestroy.
			gameScrollView.onDragStarted += OnDragStarted;
			gameScrollView.onStoppedMoving += OnStoppedMoving;
        }

		/// <summary>
		/// Marks that a user drag started, so the next stop saves the position.
		/// </summary>
		void OnDragStarted() {
			GameSelectHandler.scrolling = true;
		}
		void OnStoppedMoving() {
			// Stops that no drag preceded are ignored, so only user scrolling is saved.
			if(GameSelectHandler.scrolling == false)
				return;

			SaveScrollViewSetting();
		}
		/// <summary>
		/// Stores the position and clip offset in static fields so a new GameSelect can restore
		/// them in checkPreGameIndex. Clearing scrolling ends the drag cycle.
		/// </summary>
		public void SaveScrollViewSetting() {
			GameSelectHandler.scrollViewPos = gameScrollView.transform.localPosition;
			GameSelectHandler.scrollViewOffset = gameScrollView.GetComponent<UIPanel>().clipOffset;
			GameSelectHandler.scrolling = false;
		}

        /// <summary>
        /// Confirm callback of the step-1 message box.
        /// </summary>
        void OnActiveLayer02(GameObject Sender)
        {
            if (this.Layer02 == null)
                return;
            this.Layer02.SetActive(true);
        }

        void OnActiveLayer03(GameObject Sender)
        {
            if (this.Layer03 == null)
                return;
            this.Layer03.SetActive(true);
        }

        /// <summary>
        /// Runs once all conditions hold; otherwise it re-invokes itself after 0.1 s. The condition
        /// needs the tiles loaded, basic info received, the banner loaded, and the background,
        /// launch bar and follow panel present.
        /// </summary>
        void HideLoading()
        {
            // wait Lobby's backgroundPanel loaded then call XMain.instance.DestroyLoading();
            if (isLoadAllGame && XMain.instance.lobby != null && XMain.instance.lobby.isRecvBasicInfo && XMain.instance.lobby.isBannerDowinload && XMain.instance.lobby.backgroundPanel != null && XMain.instance.lobby.launchBar != null && XMain.instance.lobby.followPanel != null)
            {
				XMain.instance.checkPlayerMoney();
                XMain.instance.keepOneCamera();
                XMain.instance.DestroyLoading();

                XMain.instance.ReleaseMemory();

                // The int stored under the red-code key is the guide step. Step 1 prompts for
                // Layer02, step 2 prompts for Layer03, and any other value goes to
                // checkGuideStep3, which prompts only at step 3.
                if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 1)
                {
                    if (this.Layer02 != null)
                    {
                        // Wires Layer02's first grandchild to onClickOption, so Layer02 must have
                        // a child that itself has a child.
                        GameObject go = Layer02.transform.GetChild(0).GetChild(0).gameObject;
                        UIEventListener.Get(go).onClick = this.onClickOption;
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21155), OnActiveLayer02, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                }
                else if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 2)
                {
                    if (this.Layer03 != null)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21156), OnActiveLayer03, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                }
                else 
                {
                    checkGuideStep3();
                }

                // Hands these buttons to the launch bar; OnDestroy clears only btnGuide and
                // btnNews.
                XMain.instance.lobby.launchBar.btnGuide = this.btnGuide;
                XMain.instance.lobby.launchBar.btnNews = this.btnNews;
                XMain.instance.lobby.launchBar.btnACode = this.btnACode;
                XMain.instance.lobby.launchBar.btnPuzzle = this.btnPuzzle;

                //進遊戲更新彩券顯示，從遊戲返回的時候會重新建立GameSelect 物件
                PanelLottery.updateTicketNumbers();

                //進遊戲更新客服顯示，從遊戲返回的時候會重新建立GameSelect 物件
                PanelCustomerService.updateNumbers();

                //因為最後只有寶箱有Post Fix，所以用-1的時候才會更新
                ItemPanel.ResetCurrentUsePostfix(-1);

                // Only for language code 18 are these three tiles located by fixed paths under
                // 00LayerBottom.
                if (RentetiaUtility.languageCode == 18)
                {
                    XMain.instance.lobby.launchBar.InitBtnGiftBox(this.transform.Find("00LayerBottom/Scroll View/Table/GiftBox").gameObject);
                    XMain.instance.lobby.launchBar.InitBtnTrade(this.transform.Find("00LayerBottom/Scroll View/Table/Game02_Trade").gameObject);
                    XMain.instance.lobby.launchBar.InitBtnOrder(this.transform.Find("00LayerBottom/Scroll View/Table/Order").gameObject);
                }

                //如果是第一次玩客戶服務出現閃爍訊息提示, 不是的話關閉閃爍訊息.
                if (!PlayerPrefs.HasKey("AlreadyUseCustomerService"))
                {
                    // The hint fades the button's alpha between 1 and 0.5 over 0.5 s,
                    // ping-ponging, and is skipped for language codes 5 and 6.
                    if (RentetiaUtility.languageCode != 5 && RentetiaUtility.languageCode != 6)
                    {
                        TweenAlpha tweenAlpha = XMain.instance.lobby.launchBar.btnCustomerService.AddComponent<TweenAlpha>();
                        tweenAlpha.from = 1;
                        tweenAlpha.to = 0.5f;
                        tweenAlpha.duration = 0.5f;
                        tweenAlpha.style = UITweener.Style.PingPong;
                        tweenAlpha.PlayForward();
                    }
                }
                else
                {
                    XMain.instance.lobby.launchBar.stopCustomerServiceHint();
                }


                // Same blink as the customer service hint, applied to the news button's first
                // child while bNews is set.
                if (XMain.instance.lobby.launchBar.bNews)
                {
                    TweenAlpha tweenAlpha2 = XMain.instance.lobby.launchBar.btnNews.transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
                    tweenAlpha2.from = 1;
                    tweenAlpha2.to = 0.5f;
                    tweenAlpha2.duration = 0.5f;
                    tweenAlpha2.style = UITweener.Style.PingPong;
                    tweenAlpha2.PlayForward();
                }
                else
                {
                    XMain.instance.lobby.launchBar.stopNewsHint();
                }

                if (RentetiaUtility.languageCode == 18)
                {
                    if (XMain.instance.lobby.launchBar.bGiftBox)
                    {
                        TweenAlpha tweenAlpha2 = XMain.instance.lobby.launchBar.btnGiftBox.transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
                        tweenAlpha2.from = 1;
                        tweenAlpha2.to = 0.5f;
                        tweenAlpha2.duration = 0.5f;
                        tweenAlpha2.style = UITweener.Style.PingPong;
                        tweenAlpha2.PlayForward();
                    }
                    else
                    {
                        XMain.instance.lobby.launchBar.stopGiftBoxHint();
                    }
                }

				// The share message box shows only while the rule panel is inactive.
				if (XMain.instance.lobby.rulePanel.gameObject.activeSelf == false)
						LorlavoOutFunction.UIMsgBoxShare();


                XMain.instance.lobby.followPanel.setShow(true);

                UIMsgBox.loadingLobby = false;

                // If basicInfo asks for the bank, game 2 opens right away.
                if (XMain.instance.lobby.basicInfo != null && XMain.instance.lobby.basicInfo.gotoBank)
                {
                    GameSelectHandler.onClickPlay(2);
                }
            }
            else {
                Invoke("HideLoading", 0.1f);
            }
        }

        void OnDestroy()
        {
            // Each block skips the lobby when XMain.isDestroy is set.
            if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.backgroundPanel != null)
            {
                XMain.instance.lobby.backgroundPanel.SetActive(true);
            }

			if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
            {
                XMain.instance.lobby.launchBar.btnGuide = null;
                XMain.instance.lobby.launchBar.btnNews = null;
            }

			gameScrollView.onStoppedMoving -= OnStoppedMoving;
			gameScrollView.onDragStarted -= OnDragStarted;
        }

        //CenterOnChild的callback; 判別有無呼叫CenterOnChild，判別滾動完畢才播move音效(手拉或拖動)
        void OnCenterCallback(GameObject centeredObject)
        {
            // The move sound plays only after loading has finished and Layer01 is visible.
            if (Layer01 != null && Layer01.activeSelf == true && XMain.instance.lobby != null && XMain.instance.lobby.sounds != null && isLoadAllGame == true)
                XMain.instance.lobby.sounds.Play("09.move", true);
        }

        /// <summary>
        /// Resets the cursor and handler index, then creates a tile for every entry in one call
        /// instead of one per tick. Tile names continue numbering from gameTable2's current child
        /// count.
        /// </summary>
        public void RefreshGame()
        {
            i1 = 0;
            GameSelectHandler.index = 0;

            while (i1 < appVerGameList.Length)
            {
                addGameNew(appVerGameList[i1]);
                i1++;
            }

            gameTable.repositionNow = true;
            gameTable2.repositionNow = true;
        }

        void FixedUpdate()
        {
            // On the first tick where loading isn't showing, the loading screen is shown and the
            // tick ends. On later ticks addAllGameNew adds tiles until it returns true, and then
            // the tables are repositioned and the scroll is restored.
            if (isLoadAllGame == false)
            {
                if (XMain.instance.isLoadingShowing() == false) {
                    XMain.instance.ShowLoading(true, 0, false);
				} else if (addAllGameNew()) {
					this.gameTable.repositionNow = true;
					this.gameTable2.repositionNow = true;
					if(checkPreGameIndex() == false)
						return;
					// Resetting index after the restore keeps a later rebuild from restoring the
					// old position again.
					GameSelectHandler.index = 0;
					isLoadAllGame = true;
				}
            }
        }
		
		bool checkPreGameIndex() {
			// The saved scroll position is applied only when GameSelectHandler.index is above
			// zero.
			if(GameSelectHandler.index > 0) {
				gameScrollView.transform.localPosition = GameSelectHandler.scrollViewPos;
				gameScrollView.GetComponent<UIPanel>().clipOffset = GameSelectHandler.scrollViewOffset;
			}
			// Cancelling first means repeated calls leave a single pending scrollbar update 0.3 s
			// later.
			CancelInvoke("UpdateScrollbars");
			Invoke("UpdateScrollbars", 0.3f);

			return true;
		}

		void UpdateScrollbars() {
			gameScrollView.UpdateScrollbars();
		}

        void onClickGame(GameObject go)
        {
            // For language code 18, the Trade tile sets openGame02Trans and then opens game 2.
            if (RentetiaUtility.languageCode == 18 && go.name == "Game02_Trade")
            {
                XMain.instance.openGame02Trans = true;
                GameSelectHandler.onClickPlay(2);
                return;
            }

            int index = 0;
            // Drops the first four characters and parses the rest, so "Game17" gives 17. A name
            // whose tail isn't an integer is ignored.
            if(int.TryParse(go.name.Substring(4), out index) == false)
                return;
            
            // Game 25 is refused while BasicInfo.Level is 0.
            if (index == 25 && BasicInfo.Level == 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(670));	// 未開放試玩
                return;
            }
            GameSelectHandler.onClickPlay(index);
        }

        /// <summary>
        /// Returns silently if any required object is missing. A "Games" click does nothing, guests
        /// get a message, and everyone else goes to onClickGame.
        /// </summary>
        public void onClickOption(GameObject go)
        {
            if (go == null)
                return;
            if (Layer00 == null)
                return;
            if (Layer01 == null)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.backgroundPanel == null)
                return;
            string name = go.name;
            if (name.Equals("Games"))
            {
            }
            else if (MainService.loginType == MainService.LoginType.LoginByGuest)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(670));	// 未開放試玩
            }
            else
            {
                onClickGame(go);
            }
        }

        private void init()
        {
            newGame = new int[] { 999, 29, 43 };
            mainNewGame = new int[] { 999 };
            hotGame = new int[] { 999, 10, 45 };
            // Only these IDs can appear. Each message entry must equal the two-digit form, so "03"
            // matches 3 but "3" does not.
            int[] baseGame = new int[]{
                0
                ,3
                ,6
                ,10
                ,14
                ,15
                ,17
                ,18
                ,27
                ,28
                ,29
                ,30
                ,31
                ,32
				,43
				,44
				,45
            };
            List<int> list = new List<int>();
            string gameCode = RentetiaUtility.GetSystemMsg(25170);
            string[] games = gameCode.Split(',');
            // Message order is kept, repeats are added again, and unknown IDs are dropped:
            // "17,03,99" gives [17, 3].
            for (int i = 0; i < games.Length; i++)
            {
                for (int j = 0; j < baseGame.Length; j++)
                {
                    if (games[i] == baseGame[j].ToString("00"))
                    {
                        list.Add(baseGame[j]);
                        break;
                    }
                }
            }

            //對齊兩排
            for (int i = list.Count; i < 10 || i % 2 == 1; i++)
            {
                list.Add(0);
            }

            appVerGameList = list.ToArray();

            // Swaps the first occurrence of singleGameMode to the front. For example [0,3,17,…]
            // with mode 17 becomes [17,3,0,…]; a mode not in the list changes nothing.
            if (RentetiaUtility.singleGameMode > 0 && RentetiaUtility.singleGameMode != 3) {
                for (int i = 0; i < appVerGameList.Length; i++) {
                    if(appVerGameList[i] == RentetiaUtility.singleGameMode) {
                        appVerGameList[i] = appVerGameList[0];
                        appVerGameList[0] = RentetiaUtility.singleGameMode;
                        break;
                    }
                }
            }

            i1 = 0;
        }

        /// <summary>
        /// Returns false while still waiting, so FixedUpdate retries on the next tick, and returns
        /// true once every tile has been created.
        /// </summary>
        private bool addAllGameNew()
        {
            if (string.IsNullOrEmpty(BasicInfo.playerName))
            {
                return false;
            }

            //wait game close info.
            if (GameSelectHandler.isRecvGameEnable == false)
            {
                return false;
            }

            // With a nickname set and game 45 open, the list is ignored: ten tiles are made (45
            // and nine 0 blanks) and the method finishes at once.
            if (string.IsNullOrEmpty(XMain.sEstablishNickname) == false && GameSelectHandler.isGameClose(45) == false)
            { 
            {
                    addGameNew(45);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                    addGameNew(0);
                return true;
            }
            }

            // The body returns after one tile, so each call adds exactly one tile. The code falls
            // through only after the last entry.
            while (i1 < appVerGameList.Length)
            {
                addGameNew(appVerGameList[i1]);
                i1++;
                return false;
            }

            if (appVerGameList.Length % 2 == 1)
            {
                addGameNew(0);
            }

            return true;
        }

        /// <summary>
        /// Returns the first atlas that contains the sprite, or null, which is then assigned to the
        /// logo unchanged.
        /// </summary>
        private UIAtlas GetGameAltas(string spriteName)
        {
            for (int index = 0; index < this.logoAtlases.Length; index++)
            {
                UISpriteData spriteData = this.logoAtlases[index].GetSprite(spriteName);
                if (spriteData != null) {
                    return this.logoAtlases[index];
                }
            }
            return null;
        }

        private void addGameNew(int id)
        {
            // Two-digit sprite name, e.g. id 5 gives "Game05".
            string spriteName = string.Format("Game{0:00}", id);
            UIAtlas mAtlas = GetGameAltas(spriteName);

            GameObject tObject = Instantiate(this.prefabGameUnit2) as GameObject;
            if (tObject == null)
                return;
            
            GameUnit2 unit = tObject.GetComponent<GameUnit2>();
            if (unit == null)
                return;
            
            // Prefixed with the current child count, so the third tile for game 17 is named
            // "02Game17".
            tObject.name = string.Format("{0:00}Game{1:00}", gameTable2.transform.childCount, id);
            unit.gameLogo.atlas = mAtlas;
            unit.gameLogo.spriteName = spriteName;

            // After parenting, position and scale are reset so the grid controls the layout.
            tObject.transform.parent = this.gameTable2.transform;
            tObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            tObject.transform.localScale = new Vector3(1f, 1f, 1f);

			unit.checkClose();
            if (XMain.instance.lobby != null)
                unit.UpdateSoonGame(XMain.instance.lobby.soonGameList);
            if(unit.gameName != null)
                unit.gameName.text = RentetiaUtility.GetGameName(id);
            
            // Each badge is cleared, then set if its list contains the ID. With these lists, 29
            // shows only the new badge, 10 only the hot badge, and 0 none.
            unit.gameNew.gameObject.SetActive(false);
            for (int i = 0; i < newGame.Length; i++)
            {
                if (newGame[i] == id)
                {
                    unit.gameNew.gameObject.SetActive(true);
                    break;
                }
            }
            
            unit.gameHot.gameObject.SetActive(false);
            for (int i = 0; i < hotGame.Length; i++)
            {
                if (hotGame[i] == id)
                {
                    unit.gameHot.gameObject.SetActive(true);
                    break;
                }
            }

            unit.mainNew.gameObject.SetActive(false);
            for (int i = 0; i < mainNewGame.Length; i++)
            {
                if (mainNewGame[i] == id)
                {
                    unit.mainNew.gameObject.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing if the panel is already open. At guide step 2 it hides Layer03 before
        /// loading the panel bundle asynchronously.
        /// </summary>
        public void btnActivityCodeClick()
        {
            if (XMain.isDestroy == true)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.panelRedEnvelopeCode != null)
                return;

            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 2)
            {
                if (this.Layer03 != null)
                    this.Layer03.gameObject.SetActive(false);
            }

            Public.BundleLoader.Create("PanelRedEnvelopeCode", onPanelRedEnvelopeCodeLoaded);
        }

        /// <summary>
        /// Deletes the bundle, destroys the panel immediately and clears the lobby reference. At
        /// guide step 2 it advances to step 3 and calls checkGuideStep3, which prompts for Layer04.
        /// </summary>
        void ActivityCodebtnCancelClick(GameObject obj)
        {
            if (XMain.isDestroy == true)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.panelRedEnvelopeCode == null)
                return;
            Public.BundleLoader.Delete(XMain.instance.lobby.panelRedEnvelopeCode);
            DestroyImmediate(XMain.instance.lobby.panelRedEnvelopeCode);
            XMain.instance.lobby.panelRedEnvelopeCode = null;

            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 2)
            {
                PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(), 3);
                if (this.Layer03 != null)
                    this.Layer03.SetActive(false);

                checkGuideStep3();
            }
        }

        void onPanelRedEnvelopeCodeLoaded(GameObject go)
        {
            if (go == null)
                return;
            if (XMain.isDestroy == true)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.functionPanel == null)
                return;

            // Only a first load is parented to functionPanel at (-640, 360); if a panel is already
            // stored, that one is reused.
            if (XMain.instance.lobby.panelRedEnvelopeCode == null)
            {
                go.transform.parent = XMain.instance.lobby.functionPanel.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(-640f, 360f, 0f);

                XMain.instance.lobby.panelRedEnvelopeCode = go;
            }

			GameObject temp = XMain.instance.lobby.panelRedEnvelopeCode;
			// The close handler is re-assigned on every load, replacing any earlier one.
			Transform btnCancel = temp.transform.FindChild("btnClose");
			
			if (btnCancel != null) {
				GameObject g = btnCancel.gameObject;
				if(g != null) {
					UIEventListener.Get(g).onClick = this.ActivityCodebtnCancelClick;
				}
			}

            XMain.instance.lobby.UpdateRedEnvelopeCode();
        }

        void OnActiveLayer04(GameObject Sender)
        {
            if (this.Layer04 == null)
                return;
            this.Layer04.SetActive(true);
        }

        /// <summary>
        /// Hides Layer04, then prompts for it only at guide step 3. A missing Layer04 means no
        /// prompt at all.
        /// </summary>
        void checkGuideStep3() { //check step3->5
            if (this.Layer04 == null)
                return;

            this.Layer04.SetActive(false);

            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 3 && this.Layer04 != null)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21157), OnActiveLayer04, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }

        }

		/// <summary>
		/// Shows and enables the button, then repositions gameTable so the new button gets a slot.
		/// </summary>
		public void EnableActivityCodeButton() {
			if(btnActivityCode == null)
				return;
			btnActivityCode.SetActive(true);
			UIButton btnUIButton = btnActivityCode.GetComponent<UIButton>();
			if(btnUIButton != null)
				btnUIButton.isEnabled = true;
			if(gameTable == null)
				return;
			gameTable.repositionNow = true;
		}

		public void EnableReferralsShareCodeButton()
		{
			if (btnReferralsShare == null)
				return;

			// For language code 18 the button stays hidden, but the table is still repositioned.
			if (RentetiaUtility.languageCode != 18)
            {
				btnReferralsShare.SetActive(true);
				btnReferralsShare.GetComponent<UIButton>().isEnabled = true;
			}

			if (gameTable == null)
				return;

			gameTable.repositionNow = true;
		}

		//專屬邀請碼在好友邀請頁面中，也能開啟的接口
		public void btnReferralsShareClick()
		{
			// Same guards and step-2 Layer03 hiding as btnActivityCodeClick, for the referrals
			// share panel.
			if (XMain.isDestroy == true)
				return;
			if (XMain.instance.lobby == null)
				return;
			if (XMain.instance.lobby.panelReferralsShareCode != null)
				return;

            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey()) == 2)
            {
                if (this.Layer03 != null)
                    this.Layer03.gameObject.SetActive(false);
            }

			Public.BundleLoader.Create("ReferralsShareCode", onPanelReferralsShareCodeLoaded);
		}

		/// <summary>
		/// Same attach-once, rewire-close and refresh pattern as onPanelRedEnvelopeCodeLoaded.
		/// </summary>
		void onPanelReferralsShareCodeLoaded(GameObject go)
		{
			if (go == null)
				return;
			if (XMain.isDestroy == true)
				return;
			if (XMain.instance.lobby == null)
				return;
			if (XMain.instance.lobby.functionPanel == null)
				return;

			if (XMain.instance.lobby.panelReferralsShareCode == null)
			{
				go.transform.parent = XMain.instance.lobby.functionPanel.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(-640f, 360f, 0f);

				XMain.instance.lobby.panelReferralsShareCode = go;
			}

			GameObject temp = XMain.instance.lobby.panelReferralsShareCode;
			Transform btnCancel = temp.transform.FindChild("btnClose");

			if (btnCancel != null)
			{
				GameObject g = btnCancel.gameObject;
				if (g != null)
				{
					UIEventListener.Get(g).onClick = this.ReferralsShareCodebtnCancelClick;
				}
			}

			XMain.instance.lobby.UpdateReferralsShareCode();
		}

		/// <summary>
		/// Tears the panel down like ActivityCodebtnCancelClick but leaves the guide step
		/// unchanged.
		/// </summary>
		void ReferralsShareCodebtnCancelClick(GameObject obj)
		{
			if (XMain.isDestroy == true)
				return;
			if (XMain.instance.lobby == null)
				return;
			if (XMain.instance.lobby.panelReferralsShareCode == null)
				return;
			Public.BundleLoader.Delete(XMain.instance.lobby.panelReferralsShareCode);
			DestroyImmediate(XMain.instance.lobby.panelReferralsShareCode);
			XMain.instance.lobby.panelReferralsShareCode = null;

		}

        public void btnMallClick()
        {
            // 商城
            string url = RentetiaUtility.GetSystemMsg(25301);
            Application.OpenURL(url);
        }
    }
}
