/*
 * Decides whether a game chosen in the lobby may start, then loads its scene. onClickPlay runs the
 * index through checks in order: the force-disabled list, the CRC entry for its bundle name, the
 * coming-soon list, the server enable list and a free-memory threshold. Each rejection removes the
 * loading overlay and returns, usually after a message. A passing index is stored in the static
 * index field, which gotoGame reads to pick the scene.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;
using SPackage;

namespace Lobby
{
	public class GameSelectHandler
	{
		[HideInInspector]
		public static int index = 0;

		[HideInInspector]
		public static Vector3 scrollViewPos = new Vector3();
		[HideInInspector]
		public static Vector2 scrollViewOffset = new Vector2();

		public static bool gotoGame25Ace = false;

		public static List<int> forceDisableGame = new List<int>();
		public static bool isRecvGameEnable = false;
		public static List<int> enabledGameNumber = new List<int>();
		private static int[] disableFollowGame = new int[1] {
			25
		};
		[HideInInspector]
		public static bool scrolling = false;

		/// <summary>
		/// Per-game free-memory thresholds compared against MemoryInfo.getAvalibleSize(); games
		/// without an entry skip the check.
		/// </summary>
		private static Dictionary<int, long> memLimit = new Dictionary<int, long>();
		private static void initMemLimit() {
			if(memLimit.Count == 0) {
				memLimit.Add(3, 40);
				memLimit.Add(4, 150);
				memLimit.Add(9, 150);
				memLimit.Add(13, 40);
				memLimit.Add(15, 150);
				memLimit.Add(18, 150);
				memLimit.Add(20, 30);
				memLimit.Add(32, 150);
				memLimit.Add(44, 150);
			}
		}
		/// <summary>
		/// 點擊GameSelect介面的遊戲按鈕後
		/// </summary>
		/// <param name="a_index"></param>
		public static void onClickPlay(int a_index)
		{
			if(forceDisableGame != null && forceDisableGame.Contains(a_index)) {
				XMain.instance.DestroyLoading();
				return;
			}

			// For example, index 5 with languageCode 2 gives "Game05__2.unity3d", and with
			// languageCode 0 gives "Game05.unity3d".
			string gameName = string.Format("Game{0:D2}", a_index);
			if(RentetiaUtility.languageCode > 0)
				gameName = gameName + "__" + RentetiaUtility.languageCode.ToString();
			gameName = gameName + ".unity3d";
			string crc32 = RentetiaUtility.getCRC32inVer(gameName);

			// This CRC result is rejected with the same message as a closed game.
			if(crc32.Equals("00000000")){
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(658));
				return;
			}

			if (XMain.instance.lobby.soonGameList.Contains(a_index))
            {
                XMain.instance.DestroyLoading();
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12003));
                return;
            }
			if(isGameClose(a_index)){
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(658));
				return;
			}

			initMemLimit();
			
			if(memLimit != null && memLimit.ContainsKey(a_index) && MemoryInfo.getAvalibleSize() < memLimit[a_index]){
				// index is set before the dialog because gotoGame, passed as its callback, reads
				// it later. For game 4 the text "70" in the message becomes "150".
				index = a_index;
				string temp = RentetiaUtility.GetSystemMsg(19);
				temp = temp.Replace("70", memLimit[a_index].ToString());
                UIMsgBox.Show(temp, gotoGame);
				XMain.instance.DestroyLoading();
				return;
			}

            index = a_index;
			XMain.instance.DestroyLoading();

			gotoGame(null);
		}
		
		/// <summary>
		/// The scene name is rebuilt from index without the language suffix. Games listed in
		/// disableFollowGame hide the follow panel.
		/// </summary>
		private static void gotoGame(GameObject go) {
			if(XMain.isDestroy == false 
			&& XMain.instance.lobby != null) {
			    if(XMain.instance.lobby.basicInfo != null)
					XMain.instance.lobby.basicInfo.clearBackEvent();
				if(XMain.instance.lobby.followPanel != null) {
					for (int i = 0 ; i < disableFollowGame.Length ; i++) {
						if (disableFollowGame[i] == index) {
							XMain.instance.lobby.followPanel.setShow(false);
							break;
						}
					}
				}
            }

			if(XMain.instance.currentGame != null) {
				GameSelect gs = XMain.instance.currentGame.GetComponent<GameSelect>();
				if(gs != null) {
					gs.SaveScrollViewSetting();
				}
			}
			
			string game_name = string.Format("Game{0:D2}", index);
            XMain.instance.LoadSceneWithLoading(game_name);
        }

        public static bool isGameClose(int gameIndex)
        {
			// Until the enable list has been received, every game counts as open.
			if (!isRecvGameEnable)
				return false;
			
            return (enabledGameNumber != null && enabledGameNumber.Contains(gameIndex) == false);
        }
	}
}
