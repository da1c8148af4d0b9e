/*
 * Central scene object, reached through the static instance property. Its Start binds numbered
 * service messages to table-panel and game-panel handlers, and it switches between the table list
 * and the game panel as login and logout replies arrive. It keeps the stage, which decides what
 * the back action does. It also plays and stops sounds by name through the Sounds loader, keeping
 * looping sources so they can be stopped later. Every 0.1 s it copies the game panel's delay flag
 * into the service.
 */
using UnityEngine;
using Utility;
using Public;

namespace Solvovia
{
	public class GameCenter : MonoBehaviour
	{
		private static GameCenter _m_instance;
		public Public.SoundsLoader Sounds;

		/// <summary>
		/// stage starts at GameLogin. GameInside makes onClickBack ask before leaving; any other
		/// value goes straight to the lobby.
		/// </summary>
		public enum Stage
		{
			GameTable	=	0,
			GameInside	=	1,
			GameLogin	=	2,
		};

		public enum MachineStatus
		{
			MSEmpty		=	0,
			MSOwner		=	1,
			MSKeep		=	2,
		};

		public TablePanel tablePanel;

		// 游戏面板的逻辑
		public GamePanel gamePanel;
		public Voices voices;
		public FlowControl flowControl;
		public AnimPeepCard animPeepCard;
		public AnimPeepThirdCard animPeepThirdCard;
		public AnimOpenCard animOpenPlayerCard;
		public AnimOpenCard animOpenBankerCard;
		public GameService service;

		//音效资源
		private AudioSource m_soundBg;
		private AudioSource m_soundDealer;
		private AudioSource m_soundRunScore;

		/// <summary>
		/// Finds the scene object lazily on first use and caches it. OnDestroy and onClickBack
		/// clear the cache, so a later access searches again.
		/// </summary>
		public static GameCenter instance {
			get {
				if (_m_instance == null)
					_m_instance = FindObjectOfType(typeof(GameCenter)) as GameCenter;

				return _m_instance;
			}
		}

		private Stage stage = Stage.GameLogin;


		[HideInInspector]
		public bool m_bOfflineMode = true;	//单机版 

		[HideInInspector]
		public byte playerCode;

		void Awake()
		{
			m_bOfflineMode = false;
			if (m_bOfflineMode)
				Application.targetFrameRate = 30;
		}

		/// <summary>
		/// Number of tables that recvTableList reads from each table list message.
		/// </summary>
		private static int maxTable = 2;

		void Start()
		{
			_m_instance = null;
			
			if (!m_bOfflineMode)
			{
				// gamePanel must be assigned before Start, because its methods are bound as
				// handlers below. Each handler gets the message bytes by ref and returns true.
				service = new GameService();
				XMain.instance.addService(service, CConnectManager.SERVICE_MAIN + 43);
				service.recvHandlers.Add(1, recvTableList);
				service.recvHandlers.Add(10, recvLoginTableFailed);
				service.recvHandlers.Add(11, recvLoginTableSuccess);
				service.recvHandlers.Add(12, recvLogoutTableSuccess);
				service.recvHandlers.Add(13, recvLoginSinglePlayer);
				service.recvHandlers.Add(14, recvLogoutSinglePlayerNotKeep);
				service.recvHandlers.Add(100, recvExit);
				service.recvHandlers.Add(21, gamePanel.recvBetStatus);
				service.recvHandlers.Add(22, gamePanel.recvBetStatusSelf);
				service.recvHandlers.Add(31, gamePanel.recvBetFailed);
				service.recvHandlers.Add(80, gamePanel.recvForceUpdate);
				service.recvHandlers.Add(81, gamePanel.recvInitBet);
				service.recvHandlers.Add(90, gamePanel.recvPlayerIn);
				service.recvHandlers.Add(91, gamePanel.recvPlayerOut);
				service.recvHandlers.Add(150, gamePanel.recvNormalStep);
				service.recvHandlers.Add(160, gamePanel.recvRoadsEnterGame);
				service.recvHandlers.Add(161, gamePanel.recvRoadsInGame);
				service.recvHandlers.Add(200, gamePanel.recvCountDown);
				// The table list shows first; recvLoginTableSuccess later swaps in the game panel.
				tablePanel.gameObject.SetActive(true);
				gamePanel.gameObject.SetActive(false);
				initOnBack();

				string str = RentetiaUtility.GetSystemMsg(443);
				tablePanel.setTitle(str, 2);

				
				// Cancelling first avoids stacking a second repeating call.
				CancelInvoke("GraphicUpdate");
				InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
			}
		}

		void GraphicUpdate()
		{
			if (service != null)
			{
				// Copies gamePanel.isTotallyDelay into service.stopReceive every 0.1 s.
				service.stopReceive = gamePanel.isTotallyDelay;
			}
		}
		
		private void OnDestroy()
		{
			service = null;
			_m_instance = null;
			stopAllSound();
		}

		private void initOnBack()
		{
			// Registers onClickBack with the lobby's back event only when the lobby and its
			// basicInfo exist.
			if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
			{
				XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onClickBack);
			}
		}

		private bool recvTableList(ref byte[] data)
		{
			stage = Stage.GameTable;
			tablePanel.gameObject.SetActive(true);
			for (int i = 0; i < maxTable; i ++)
			{
				// Tables are read from index 1, one byte each. The high bit is the keep flag and
				// the low 7 bits are the count, so 0x85 gives keep true and total 5.
				bool keep = (data[i + 1] & 0x80) > 0 ? true : false;
				int total = (data[i + 1] & 0x7F);
				tablePanel.addTable(i, keep, total); 
			}
			tablePanel.grid.Reposition();
            return true;
		}

		private bool recvLoginTableFailed(ref byte[] data)
		{
			string  str = null;
			// The message id is big-endian in bytes 1 and 2 (0x01, 0x02 gives 258). The bytes from
			// offset 3 are appended as UTF-16 text.
			str = RentetiaUtility.GetSystemMsg(data[1] * 256 + data[2]);
			str += TextTool.safeGetUTF16String(data, 3, data.Length - 3);

			UIMsgBox.Show(str);

			return true;
		}

		private bool recvLoginTableSuccess(ref byte[] data)
		{
			MusicPlayer.Mute();
			tablePanel.gameObject.SetActive(false);
			gamePanel.gameObject.SetActive(true);
			gamePanel.init(ref data);
			// stage becomes GameInside only after init, so from then on the back action asks for
			// confirmation.
			stage = Stage.GameInside;
			initOnBack();
			return true;
        }

        private bool recvLogoutTableSuccess(ref byte[] data)
        {
			MusicPlayer.Unmute();
            stage = Stage.GameTable;
            // Resetting the flow control sets its flag to -1, so its Update stops running
            // handlers.
            flowControl.reset();
            voices.reset();

			gamePanel.setCurrentMoneyData();
            tablePanel.gameObject.SetActive(true);
			gamePanel.gameObject.SetActive(false);
            // 处理背景音乐
            stopAllSound();
            initOnBack();
            return true;
        }

        private bool recvLoginSinglePlayer(ref byte[] data)
        {
            // Table numbers arrive 1-based in bytes 1 and 2; bytes 0 and 1 map to index 0.
            int tableIndex = data[1] * 256 + data[2] - 1;
			tablePanel.increaseTableNumber(tableIndex);
            return true;
        }

        private bool recvLogoutSinglePlayerNotKeep(ref byte[] data)
        {
            int tableIndex = data[1] * 256 + data[2] - 1;
			tablePanel.decreaseTableNumber(tableIndex);
            return true;
        }

        private bool recvExit(ref byte[] data)
        {
            // Setting stage first makes onClickBack skip the confirmation and load the lobby.
            stage = Stage.GameLogin;
            
            onClickBack();
            return true;
		}

		public void onClickLeaveGame(GameObject go)
		{
			if (service == null)
				return;
			// The leave request is 12 followed by playerCode. Nothing is sent once service has
			// been cleared.
			byte[] datas = { 12, playerCode };
			service.send(datas);
		}

        private void onClickCancelLeave(GameObject go)
        {
            initOnBack();
        }

		//退出到桌子界面
		public void onClickBack()
		{
			if (stage == Stage.GameInside) {
                // OK sends the leave request, and cancel re-registers the back handler through
                // initOnBack.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(143001), onClickLeaveGame, onClickCancelLeave, MsgBoxType.MsgBoxType_OkCancel);
			}
			else {
				// The service is unregistered and both references are dropped before the lobby
				// scene loads.
				XMain.instance.removeService(CConnectManager.SERVICE_MAIN + 43);
				service = null;
				_m_instance = null;
				XMain.instance.LoadSceneWithLoading("Lobby");
            }
            
		}


		public void playOnceSound(string soundName)
		{
			if (m_bOfflineMode)	return;

			// The clip is looked up through Name2Index and then AllSounds; the other sound methods
			// and getAudioClip use the same lookup.
			var audioClip = Sounds.AllSounds [Sounds.Name2Index [soundName]];
			SoundPlayer.PlaySound(audioClip);
		}

		public void playDealerSound(string soundName)
		{
			if (m_bOfflineMode)	return;
		}
		
		public void stopDealerSound()
		{
			if (m_soundDealer) {
				m_soundDealer.Stop();
				m_soundDealer = null;
			}
		}

		public void playBGSound()
		{
			if (m_bOfflineMode)return;

			var audioClip = Sounds.AllSounds [Sounds.Name2Index [ "backgroung" ]];
			// The looping source is kept so stopBGSound can end it. Each stop method nulls its
			// field, so calling it again does nothing.
			m_soundBg = SoundPlayer.PlaySound(audioClip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		public void stopBGSound()
		{
			if (m_soundBg) {
				m_soundBg.Stop();
				m_soundBg = null;
			}
		}

		public void playRunScoreSound()
		{
			if (m_bOfflineMode)	return;

			var audioClip = Sounds.AllSounds [Sounds.Name2Index [ "collect" ]];
			m_soundRunScore = SoundPlayer.PlaySound(audioClip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		public void stopRunScoreSound()
		{
			if (m_soundRunScore) {
				m_soundRunScore.Stop();
				m_soundRunScore = null;
			}
		}

		public AudioClip getAudioClip(string str)
		{
			return Sounds.AllSounds [Sounds.Name2Index [ str  ]];
		}

		private void stopAllSound()
		{
            // Called on logout and from OnDestroy.
            stopBGSound();
            stopDealerSound();
            stopRunScoreSound();
		}
	}
}
