/*
 * Drives one game tile in the lobby. It reads its game index from its own object name, taking the
 * characters from position six on. That index is used to grey the tile out, show closed or
 * coming-soon markers, check the game's bundle and start the game on click. Start wires the click
 * and applies single-game greying, while checkClose, UpdateSoonGame and checkBundle are called
 * from outside. A click shows a loading screen and launches through GameSelectHandler a tenth of a
 * second later, via a named Invoke of onClickGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class GameUnit2 : MonoBehaviour
    {

        public UILabel gameName;
        public UISprite gameClose;
        public UISprite gameCommingSoon;
        public UISprite gameLogo;
        public UISprite gameNew;
        public UISprite gameHot;
        public UISprite mainNew;
        // Use this for initialization
        void Start()
        {
            UIEventListener.Get(this.gameObject).onClick = onClickGame2;
            checkSingleGame();
        }

        private void checkSingleGame()
        {
            // A singleGameMode of 0 means all games are open. Any other value is the one game
            // index that stays in full colour.
            if(RentetiaUtility.singleGameMode == 0)
            {
                return;
            }
            int index;
            // Substring(6) needs a name of at least six characters. For example, a name whose text
            // from the seventh character is "12" gives index 12, and non-numeric text leaves the
            // tile unchanged.
            if(!int.TryParse(this.name.Substring(6), out index))
            {
                return;
            }
            if (index == RentetiaUtility.singleGameMode)
            {
                return;
            }

            if (gameName != null)
            {
                gameName.color = Color.gray; 
            }

            if (gameClose != null)
            {
                gameClose.color = Color.gray;
            }
            if (gameCommingSoon != null)
            {
                gameCommingSoon.color = Color.gray;
            }
            if (gameLogo != null)
            {
                gameLogo.color = Color.gray;
            }
            if (gameNew != null)
            {
                gameNew.color = Color.gray;
            }
            if (gameHot != null)
            {
                gameHot.color = Color.gray;
            }
            if (mainNew != null)
            {
                mainNew.color = Color.gray;
            }
        }

        public void checkClose()
        {
            if (gameClose == null)
            {
                return;
            }
            if (gameClose != null)
            {
                // The marker is hidden first, so a tile whose game is no longer closed loses a
                // marker set on an earlier call.
                gameClose.gameObject.SetActive(false);
            }
            int index;
            if (!int.TryParse(this.name.Substring(6),out index))
            {
                return;
            }
            if(GameSelectHandler.isGameClose(index))
            {
                gameClose.gameObject.SetActive(true);
            }
        }

        public void UpdateSoonGame(List<int> soonGameList)
        {
            if (gameCommingSoon == null)
            {
                return;
            }
            if (soonGameList == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(this.name.Substring(6), out index))
            {
                return;
            }
            // Index 0 always shows as coming soon. Hiding the close marker here lets coming soon
            // win over closed, but only if this runs after checkClose, which would show it again.
            if (soonGameList.Contains(index) || index == 0)
            {
                gameCommingSoon.gameObject.SetActive(true);
                gameClose.gameObject.SetActive(false);
            }
            else
            {
                gameCommingSoon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Must be started with StartCoroutine, since it waits on a nested coroutine before setting
        /// the logo colour.
        /// </summary>
        public IEnumerator checkBundle()
        {
            int index;
            if (!int.TryParse(this.name.Substring(6), out index))
            {
                yield break;
            }
            // For example, index 5 gives "Game05". With language code 2 the name becomes
            // "Game05__2.unity3d", and with a code of 0 or less it is just "Game05.unity3d".
            string bundleName = string.Format("Game{0:D2}", index);
            if (RentetiaUtility.languageCode > 0)
            {
                bundleName += "__" + RentetiaUtility.languageCode.ToString();
            }
            bundleName += ".unity3d";

            bool isCrc32Ok = false;
            // Waits for the check coroutine to finish. Its callback sets the flag before the logo
            // colour is picked below: white when the check passes, grey otherwise.
            yield return StartCoroutine(RentetiaUtility.isCRC32OK(bundleName, value =>
            {
                isCrc32Ok = value;
            }));
            gameLogo.color = isCrc32Ok ? Color.white : Color.gray;
        }

        private void onClickGame2(GameObject go)
        {
            // Clicks that arrive while the game list is scrolling are ignored.
            if (GameSelectHandler.scrolling)
                return;
            // When XMain is being destroyed, the else branch runs, so only the index checks there
            // apply.
            if (!XMain.isDestroy && RentetiaUtility.singleGameMode > 0)
            {
                int index;
                if (!int.TryParse(this.name.Substring(6), out index))
                {
                    XMain.instance.DestroyLoading();
                    return;
                }
                if (index != RentetiaUtility.singleGameMode)
                {
                    // In single-game mode, any other tile offers the full app instead of
                    // launching. OK calls gotoFullGame.
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12011), gotoFullGame, null, MsgBoxType.MsgBoxType_OkCancel, 0f);
                    return;
                }
            }
            else
            {
                int index;
                if (!int.TryParse(this.name.Substring(6), out index))
                {
                    XMain.instance.DestroyLoading();
                    return;
                }
                // Index 0 is the tile UpdateSoonGame always marks as coming soon, so it never
                // launches.
                if (index == 0)
                {
                    XMain.instance.DestroyLoading();
                    return;
                }
            }
            XMain.instance.ShowLoading(true, 0, false);
            // Cancelling first means repeated clicks within the 0.1 s delay start the game only
            // once.
            CancelInvoke("onClickGame");
            Invoke("onClickGame", 0.1f);
        }

        private void gotoFullGame(GameObject go)
        {
            // Opens the full app's store listing, picking Android's market scheme or else the App
            // Store scheme.
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("market://details?id=YOUR_ANDROID_PACKAGE_ID");
            }
            else
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
            }
        }

        /// <summary>
        /// Public and called by name through Invoke, so renaming it breaks onClickGame2. It parses
        /// the index again and removes the loading screen if that fails.
        /// </summary>
        public void onClickGame()
        {
            int index;
            if (!int.TryParse(this.name.Substring(6), out index))
            {
                XMain.instance.DestroyLoading();
                return;
            }
            GameSelectHandler.onClickPlay(index);
        }
    }
}
