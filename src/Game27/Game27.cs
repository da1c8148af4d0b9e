/*
 * Top-level controller for game number 27. It opens a GameService and routes each incoming message
 * id to a handler here, on the table panel, or on the main game view. It also switches between the
 * table list panel and the in-game view. m_GameState records table list, inside game or eLogin,
 * and onExitClick uses it to either return to the Lobby scene or ask the server to leave.
 * m_bClickBackInGame links that leave request to the later table-player-number message that
 * completes the return, and the class also starts and stops two looping sounds.
 */
using UnityEngine;

namespace Game27
{
    public class Game27 : MonoBehaviour 
    {
        [HideInInspector]
        public bool m_bOfflineMode = false;
        
        #region 网络层
        private int m_nGameNo = 27;
        public GameService m_Service;
        #endregion
        
        #region 游戏状态
        public enum eState
        {
            eTable,
            eInside,
            eLogin
        }
        public eState m_GameState = eState.eLogin;
        #endregion
        
        #region 游戏流程状态机
        private enum GAME_PROCESS
        {
            PROCESS_GAME,
            PROCESS_MACHINE
        }
        #endregion
        
        #region 游戏界面
		public TablePanel m_TablePanel;
        public GameObject m_goMain;
        public Game27Main m_Main;
        #endregion
        
        #region 声音相关
        public Public.SoundsLoader m_SoundsLoader;
        AudioSource m_soundBG;
        AudioSource m_soundRunScore;
        #endregion
        
        #region 储存退出游戏点击前的状态
		[HideInInspector]
		public bool m_bClickBackInGame = false;
        #endregion
        
        
        #region
        // Use this for initialization
        void Awake()
        {
            m_bOfflineMode = false;
            if (!m_bOfflineMode)
            {
                #region 游戏建立网络连接
                // Each key is a message id, and the handler bound to it receives the raw message
                // bytes. The table panel and main view handlers are bound before their init calls
                // run, so both references must already be set on this component.
                this.m_Service = new GameService(this.m_nGameNo);
                this.m_Service.recvHandlers.Add(10, new GameService.receiveDelegate(this.recvLoginMachineFailed));
                this.m_Service.recvHandlers.Add(11, new GameService.receiveDelegate(this.recvLoginTableSuccess));
                this.m_Service.recvHandlers.Add(12, new GameService.receiveDelegate(this.recvLoginTableFailed));
                this.m_Service.recvHandlers.Add(21, new GameService.receiveDelegate(this.recvSetPlayerName));
                this.m_Service.recvHandlers.Add(24, new GameService.receiveDelegate(this.m_TablePanel.recvPlayerOutTable));
                this.m_Service.recvHandlers.Add(25, new GameService.receiveDelegate(this.m_TablePanel.recvPlayerInTable));
                this.m_Service.recvHandlers.Add(32, new GameService.receiveDelegate(this.recvFinalMoney));

                this.m_Service.recvHandlers.Add(120, new GameService.receiveDelegate(this.recvTablePlayerNumber));

                this.m_Service.recvHandlers.Add(22, new GameService.receiveDelegate(this.m_Main.recvOtherPlayerBet));
                this.m_Service.recvHandlers.Add(23, new GameService.receiveDelegate(this.m_Main.recvBetFail));
                this.m_Service.recvHandlers.Add(26, new GameService.receiveDelegate(this.m_Main.recvCountDown));
                this.m_Service.recvHandlers.Add(27, new GameService.receiveDelegate(this.m_Main.recvReadyOpen));
                this.m_Service.recvHandlers.Add(28, new GameService.receiveDelegate(this.m_Main.recvResult));
                this.m_Service.recvHandlers.Add(30, new GameService.receiveDelegate(this.m_Main.recvPlayerInTable));
                this.m_Service.recvHandlers.Add(31, new GameService.receiveDelegate(this.m_Main.recvPlayerOutTable));
                this.m_Service.recvHandlers.Add(33, new GameService.receiveDelegate(this.m_Main.recvBetSuccess));
                #endregion

                this.m_Main.init();
                this.m_TablePanel.init();

                // Starts on the table list view, with a title looked up from the system message
                // table.
                this.m_TablePanel.setTitle(Utility.RentetiaUtility.GetSystemMsg(25305), 2);
                this.SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Application.runInBackground = true;
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;

                this.m_Main.init();
            }
            
        }  
        
        /// <summary>
        /// Stops both looping sounds when this object is destroyed, so they do not keep playing
        /// after the game scene goes away.
        /// </summary>
        void OnDestroy()
        {
            this.stopSoundRunScore();
            this.stopSoundBG();
        }
        
        public void SendMsg(byte[] _byte)
        {
            m_Service.send(_byte);
        }
        #endregion


        #region 网络数据接收
        
		#region 得到钱
		private bool recvFinalMoney(ref byte[] data)
        {
            // Skips the first byte and reads a 4-byte int from offset 1 as the player's money,
            // which replaces the lobby balance.
            ByteArray ba = new ByteArray(data);
            ba.position = 1;
            int nMoney = ba.readInt(4);
            Lobby.BasicInfo.Money = nMoney;
            return true;
        }
		#endregion
        #region 服务器回应登入机台
		private bool recvLoginMachineFailed(ref byte[] data)
        {
            // The code is a big-endian 16-bit value in bytes 1 and 2; for example, bytes 0x01 and
            // 0x46 give 326. The bytes cut from offset 3 onward are decoded as UTF-16 and appended
            // to the looked-up message.
            int value = (int)data[1] * 256 + (int)data[2];
            string degreeStr = System.Text.Encoding.Unicode.GetString(Communication.ServiceHardSocket.cutArray(data, 3, data.Length - 3));
            string msg = Utility.RentetiaUtility.GetSystemMsg(value);
            // For code 326 the current view is left as it is, and every other code returns to the
            // table list. Either way the state becomes eTable.
            if(value != 326)
            {
                this.SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
            }
            
            msg += degreeStr;
            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
            
            this.m_GameState = eState.eTable;
            return true;
        }
        #endregion
        #region 服务器回应登入游戏成功
		private bool recvLoginTableSuccess(ref byte[] data)
        {
            // Calls MusicPlayer.Mute and starts this game's own background loop. It then shows the
            // main view and hands the full message to m_Main.enterGame.
            MusicPlayer.Mute();

            this.playSoundBG();

            this.m_GameState = eState.eInside;
            this.m_bClickBackInGame = false;
            
            this.SwitchProcess(GAME_PROCESS.PROCESS_GAME);
            m_Main.enterGame(data);
            return true;
        }
        #endregion
        #region 服务器回应登入游戏失败
		private bool recvLoginTableFailed(ref byte[] data)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(685), null, null, MsgBoxType.MsgBoxType_Ok);
            
            this.SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
            this.m_GameState = eState.eTable;
            return true;
        }
        #endregion
        #region 服务器回应获得玩家昵称
		private bool recvSetPlayerName(ref byte[] data)
        {
            
            return true;
        }
        #endregion
        #region 服务器回应获得游戏内玩家数量
		private bool recvTablePlayerNumber(ref byte[] data)
        {
            // When a leave request is pending, this message completes the return: lobby music
            // comes back, the game loop stops and the table list is shown. The data is passed to
            // the table panel in every case.
            if (this.m_bClickBackInGame)
            {
                MusicPlayer.Unmute();
                
                this.stopSoundBG();
                this.m_bClickBackInGame = false;
                this.m_Main.bExitGame = false;
                this.SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
            }

            this.m_TablePanel.recvTablePlayerNumber(data);
            this.m_GameState = eState.eTable;
            return true;
        }
        #endregion

        #endregion


        #region 游戏退出
        public void onExitClick()
        {
            // From the table list it removes this game's service and loads the Lobby scene. Inside
            // a game it only sends the leave request and waits for the server, and in eLogin it
            // does nothing.
            if (this.m_GameState == eState.eTable)
            {
                if (XMain.instance != null)
                {
                    XMain.instance.removeService(CConnectManager.SERVICE_MAIN + this.m_nGameNo);
                }
                this.m_Service = null;
                this.m_GameState = eState.eLogin;
                XMain.instance.LoadSceneWithLoading("Lobby");
            }
            else if (this.m_GameState == eState.eInside)
            {
                this.sendLeaveGame();
            }
        }

        public void exitGame()
        {
            this.sendLeaveGame();
        }

        private void sendLeaveGame()
        {
            // The flag is raised before sending so that recvTablePlayerNumber can recognise the
            // next message as the end of a leave. The request itself is the single byte 34.
            this.m_bClickBackInGame = true;
            if (this.m_Service == null)
            {
                return;
            }
            byte[] _byte = new byte[]{34};
            this.SendMsg(_byte);
        }
        #endregion
        
        #region 游戏状态切换
        private void SwitchProcess(GAME_PROCESS tProcess)
        {
            // Only one of the table panel and the main view is active at a time. Returning to the
            // table list also registers onExitClick as the lobby's back action for the current
            // game, when the lobby info exists.
            switch (tProcess)
            {
                case GAME_PROCESS.PROCESS_GAME:
                    m_TablePanel.gameObject.SetActive(false);
                    this.m_goMain.SetActive(true);
                    break;
                case GAME_PROCESS.PROCESS_MACHINE:
                    m_TablePanel.gameObject.SetActive(true);
                    this.m_goMain.SetActive(false);
                    if ((XMain.instance.lobby != null) && (XMain.instance.lobby.basicInfo != null))
                    {
                        XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, this.onExitClick);
                    }
                    
                    break;
            }
        }
        #endregion


        #region 声音处理
        public void playSound(string str, bool avoidRepeat = false)
        {
            if (!this.m_bOfflineMode)
            {
                this.m_SoundsLoader.Play(str, avoidRepeat);
            }
        }
        
        public AudioClip getAudioClip(string str)
        {
            // Looks the clip up by name through Name2Index into AllSounds. In offline mode it
            // returns null without touching the loader.
            if (this.m_bOfflineMode)
            {
                return null;
            }
            return this.m_SoundsLoader.AllSounds[this.m_SoundsLoader.Name2Index[str]];
        }
        
        /// <summary>
        /// Starts a looping collect sound and keeps its AudioSource so that stopSoundRunScore can
        /// end it.
        /// </summary>
        public void playSoundRunScore()
        {
            if (!this.m_bOfflineMode)
            {
                //循环
                this.m_soundRunScore = SoundPlayer.PlaySound(getAudioClip("collect"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }
        
        public void stopSoundRunScore()
        {
            if (!this.m_bOfflineMode)
            {
                // The Unity object test is false for a null or destroyed AudioSource, so stopping
                // twice, or after the source is gone, does nothing.
                if (this.m_soundRunScore)
                {
                    m_soundRunScore.Stop(); 
                    m_soundRunScore = null;   
                }
            }
        }
        
        public void playSoundBG()
        {
            if (!this.m_bOfflineMode)
            {
                //循环
                this.m_soundBG = SoundPlayer.PlaySound(getAudioClip("bmg1"), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }

        public void stopSoundBG()
        {
            if (!this.m_bOfflineMode)
            {
                if (this.m_soundBG)
                {
                    m_soundBG.Stop(); 
                    m_soundBG = null; 
                }
            }
        }
        #endregion
    }
}
