/*
 * Runs a round of Game15 between the UI, MainMachine and the server. buttonStart checks the bet
 * and money, deducts the bet locally and sends message 20. The server's reply 20 sets up the hole
 * lights and enters shooting status 3, and each force from hitler is passed to
 * mainMachine.hitForce. Message 21 gives each ball's destination, and the final one also carries
 * score, money, the per-hole table and any bar result. gameEnd records history and starts the
 * score animation, and onRundScoreEnd reconciles money with the server and moves on to the next
 * round.
 */
using UnityEngine;
using Communication;
using System.Collections.Generic;

namespace Game15
{
    public class NormalGameMgr : GameInstance
    {
        public Hitler hitler;
        public Public.CGameControlMgr controler;
        public AudioClip[] sounds;
        public Public.CHistoricalInfo history;
        public MainMachine mainMachine;
        /// <summary>
        /// 0 is idle, 2 means a start request was sent and the reply is awaited, and 3 means balls
        /// may be shot.
        /// </summary>
        public int currentGameStatus;


        /// <summary>
        /// Static trace of packets and shots, attached to error reports. gameInitialData resets it,
        /// network handlers append to it, and onRundScoreEnd clears it.
        /// </summary>
        public static string m_sGameLog = string.Empty;
        public static List<CBallShootInfo> m_listBallLog = new List<CBallShootInfo>();
 
        /// <summary>
        /// One button both starts a round and pulls for a shot, depending on status.
        /// </summary>
        public void buttonAct()
        {
            if (currentGameStatus == 0)
                buttonStart();
            else
                buttonHit();
        }

        void buttonStart()
        {
            if (currentGameStatus != 0)
                return;
            // A zero bet is ignored, and too little money shows a system message box instead of
            // starting.
            if (controler.totalBetValue == 0)
                return;
            if (Lobby.BasicInfo.Money < controler.totalBetValue)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
                
            currentGameStatus = 2;
            controler.setBtnExitEnabled(false);
            controler.setBtnBetEnabled(false);
            controler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Power);
            controler.setBtnPlayEnabled(false);
            // Money is deducted locally before the server confirms. onRundScoreEnd later
            // overwrites it with the server's figure if the two disagree.
            Lobby.BasicInfo.Money -= controler.totalBetValue;
            controler.setReBet();
            byte[] tmpBytes = ServiceHardSocket.inttoUShortBytes(controler.totalBetValue);
            // The start request is byte 20 followed by the bet packed by inttoUShortBytes.
            GameNetworkMgr.Current.send(ServiceHardSocket.mergeArray(new byte[][]{new byte[]{20},tmpBytes}));
            mainMachine.resetToInitial();
            mainMachine.lightMachina.startRandom();
            playSound(14, false);
        }

        void buttonHit()
        {

            // Pulling is allowed while the start reply is still pending, but hitlerCurrentForce
            // acts only once status is 3.
            if (currentGameStatus != 2 && currentGameStatus != 3)
                return;
            hitler.pull();
        }

        public void hitlerCurrentForce(float force)
        {
            if (currentGameStatus != 3)
                return;
            mainMachine.hitForce(force);
        }

        //===================================
        void Awake()
        {
            controler.offlineMode = false;
            hitler.mother = this;
            // Ties the end of the controller's score run to reconciliation and the next round.
            controler.onRunScoreEnd.Add(new EventDelegate(new EventDelegate.Callback(onRundScoreEnd)));
        }


        private int animateType;
        private int animateCount;

        // Update is called once per frame
        void Update()
        {
            if (animateType == 0) return;
            // Score animation: with a positive server score, sound 10 plays at frame 5 and the
            // score runs at frame 60; otherwise the score runs and sound 7 plays at frame 1.
            if (animateType == 1)
            {
                animateCount++;
                if (m_iServerScore > 0)
                {
                    if (animateCount == 5)
                    {
                        playSound(10,false);
                    }
                    else if (animateCount == 60)
                    {
                        controler.RunScoreAfterFlash(false);
                    }
                }
                else
                {
                    if (animateCount == 1)
                    {
						controler.RunScoreAfterFlash(false);
                        playSound(7,false);
                        
                    }
                }
            }
            else if (animateType == 2)
            {
                animateCount++;
                if (animateCount == 5)
                {
                    hitler.pull();
                }
                else
                    if (animateCount >= pullMax)
                    {
                        hitler.release();
                        animateType = 0;
                    }
            }
        }

        /// <summary>
        /// Resets the table, and with auto bet on, buttonAct immediately starts the next round
        /// because status is now 0.
        /// </summary>
        void nextStatus()
        {
            resetGame();
            if (controler.IsAutoBet(true))
            {
                buttonAct();
            }
            else
            {
                
            }
        }

        public void resetGame()
        {
            mainMachine.resetToInitial();
            currentGameStatus = 0;
            controler.setBtnExitEnabled(true);
            controler.setBtnBetEnabled(true);
            controler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
            controler.setBtnPlayEnabled(true);
            m_iFinalScore = 0;
        }

        public int m_iFinalScore = 0;
        public int m_iServerScore = 0;
        /// <summary>
        /// Money total reported by the final ball packet, used by onRundScoreEnd to correct the
        /// local balance.
        /// </summary>
        private int m_iServerMoney = 0;
        /// <summary>
        /// Frame on which the auto pull releases, set by readyToHit.
        /// </summary>
        int pullMax;
        public void gameEnd()
        {
            // A positive score is recorded with a flag that depends on whether the light machine's
            // type is at least 3. A zero score is recorded as 0.
            if (m_iServerScore > 0)
            {
                if (mainMachine.lightMachina.type >= 3)
                    history.updateHistoricalData(true, controler.totalBetValue, m_iServerScore, 1);
                else
                    history.updateHistoricalData(false, controler.totalBetValue, m_iServerScore, 1);
            }
            else 
            {
                history.updateHistoricalData(false, controler.totalBetValue, 0, 1);
            }
            animateCount = 0;
            animateType = 1;
        }

        public void readyToHit()
        {
            if (controler.IsAutoBet(false))
            {
                animateCount = 0;
                // Picks a pull length of 21 to 50 frames; if Next returns 9, the release happens
                // on frame 30.
                pullMax = 21 + mainMachine.path.random.Next(30);
                animateType = 2;
            }
        }

        private void onRundScoreEnd() {

			// A mismatch in money or score is logged with a computed client score of money −
			// server money + server score, and then the local money is replaced by the server's.
			if(Lobby.BasicInfo.Money != m_iServerMoney || m_iServerScore != m_iFinalScore){
				string DataOutput = string.Format("m_iServerScore:{0} m_iFinalScore:{1} Money:{2} m_iServerMoney:{3}",m_iServerScore,m_iFinalScore,Lobby.BasicInfo.Money,m_iServerMoney);
	            string log = DataOutput;
	            log += "Error Money  SM = " + m_iServerScore + " , CM = " + (Lobby.BasicInfo.Money - m_iServerMoney + m_iServerScore).ToString() + ", Bet:" + controler.totalBetValue;
	            log += ": " + m_sGameLog;
	            ErrorReport.SendDebugLog("Game15 ", "分數異常", log);
				Lobby.BasicInfo.Money = m_iServerMoney;
			}

			// A positive score is acknowledged with the single-byte message 45.
			if (m_iServerScore > 0){
				GameNetworkMgr.Current.send ( ServiceHardSocket.mergeArray ( new byte[][] {
			new byte[] { 45 }
		} ) );
				}

			// The logs are cleared only after nextStatus, which may already have started the next
			// round under auto bet.
			nextStatus ();
			m_sGameLog = string.Empty;
			m_listBallLog.Clear ();
		}

        public AudioSource playSound(int index, bool loop = false)
        {
           return SoundPlayer.PlaySound(sounds[index], loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        private AudioSource bgMusic;

        /// <summary>
        /// Restores a round on entry. Bytes 1-2 hold the machine number and bytes 3-4 the bet,
        /// where a nonzero bet means a round is in progress. Bytes 5-20 hold one entry per hole,
        /// bytes 21-22 hold 1-based values for the light machine, and byte 0 is not read.
        /// </summary>
        public override void gameInitialData( byte[] data ) {
            m_sGameLog = "gameInitData:"+ getBytesToString(ref data) + ";";
            m_listBallLog.Clear();
            bgMusic = playSound(13, true);
            resetGame();

            controler.reset();
            controler.setTxtWays("Prizes","9");

            int machineNo = (ServiceHardSocket.bytetoInt(data[1], data[2]));
            controler.machineNo = machineNo;
            int currentHitAt = (ServiceHardSocket.bytetoInt(data[3], data[4]));
            if (currentHitAt > 0)
            {
                controler.totalBetValue = currentHitAt;
                List<int> gotSequece = new List<int>();
                int hitBallIndex = 999;
                for (int i = 0; i < 16; i++)
                {
                    // A per-hole byte above 99 flags that hole, and value % 100 gives how many
                    // balls are in it. For example, 102 at hole 4 flags it and adds hole 4 twice.
                    // gotSequece therefore lists holes by hole index, not by shot order.
                    if (data[5 + i] > 99)
                    {
                        hitBallIndex = i;
                    }
                    int value = data[5 + i] % 100;
                    if (value > 0)
                    {
                        for (int j = 0; j < value; j++)
                        {
                            gotSequece.Add(i);
                        }
                    }
                }

                if (hitBallIndex < 16)
                {
                    mainMachine.lightMachina.gameInitialReserved(new int[] { hitBallIndex}, (data[22] - 1), (data[21] - 1));
                }
                else
                {
                    mainMachine.lightMachina.gameInitialReserved(null, (data[22] - 1), (data[21] - 1));
                }
                // Replays each landed ball as a shot: after the loop, the armed ball index equals
                // the number of landed balls, and the sprites are then moved into their hole
                // slots.
                mainMachine.resetToHitAt(0);
                for (int i = 0; i < gotSequece.Count; i++)
                {
                    mainMachine.lightMachina.ballInHole(i, gotSequece[i]);
                    mainMachine.resetToHitAt(i + 1);
                }
                if (gotSequece.Count > 0)
                    mainMachine.resetToBallInHole(gotSequece.ToArray());


                // Resumes the fire count at the number of landed balls and sends the next fire
                // message, as nextReady would.
                mainMachine.fireSequenceToServer = gotSequece.Count;
                byte[] cast ={ (byte)21, (byte)(mainMachine.fireSequenceToServer + 1), mainMachine.selectArea() };
                GameNetworkMgr.Current.send(cast);

                mainMachine.fireSequenceToServer++;
                controler.setBtnExitEnabled(false);
                controler.setBtnBetEnabled(false);
                controler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
                controler.setBtnPlayEnabled(true);
                currentGameStatus = 3;
                readyToHit();
            }
            else
            {
                // With no round in progress, play stays disabled until a bet is placed.
                controler.setBtnExitEnabled(true);
                controler.setBtnBetEnabled(true);
                controler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
                controler.setBtnPlayEnabled(false);
                currentGameStatus = 0;
            }
        }

        public override void backToSelector()
        {
            if (bgMusic != null)
            {
                bgMusic.Stop();
            }
            bgMusic = null;
        }

        /// <summary>
        /// Dispatches on the first byte, and any other message type is ignored.
        /// </summary>
        public override void NetworkHandle( ref byte[] Data ) {
            switch (Data[0])
            {
                case 20:
                    RcvGameStart(ref Data);
                    break;
                case 21:
                    RcvBallInHole(ref Data);
                    break;
                case 183:
                    handleOnInitHistoryData(ref Data);
                    break;
                case 184:
                    handleOnUpdateHistoryData(ref Data);
                    break;
                default: break;
            }
        }

        void RcvGameStart(ref byte[] Data)
        {
            m_sGameLog += "gameStart:"+ getBytesToString( ref Data ) + ";";
            // The first fire message goes out at once with the default area 6, before the lights
            // are set up.
            byte[] cast ={ (byte)21, (byte)(mainMachine.fireSequenceToServer + 1), (byte)6 };
            GameNetworkMgr.Current.send(cast);
            mainMachine.fireSequenceToServer++;
            // Byte 3 is a 1-based hole, where 0 means none, and bytes 8 and 9 are also converted
            // from 1-based.
            if (Data[3] == 0)
            {
                mainMachine.lightMachina.gameInitial(null, (Data[9] - 1), (Data[8] - 1));
            }
            else
            {
                mainMachine.lightMachina.gameInitial(new int[] { Data[3] - 1 }, (Data[9] - 1), (Data[8] - 1));
            }
            currentGameStatus = 3;
            controler.setBtnPlayEnabled(true); 
        }

        /// <summary>
        /// Writes each byte as a decimal followed by a comma, so {20, 1} becomes "20,1,".
        /// </summary>
        private string  getBytesToString(ref byte[] Data){
            string outs = string.Empty;
            for(int i = 0; i < Data.Length; i++){
                outs += Data[i] + ",";
            }
            return outs;
        }

        private void RcvBallInHole(ref byte[] Data)
        {
            m_sGameLog += getBytesToString(ref Data)+";";
            // A 7-byte packet only gives the 1-based destination hole in byte 6 for the 1-based
            // ball in byte 1. Longer packets are the final result.
            if (Data.Length == 7)
            {
                mainMachine.setupBallDesitination(Data[1] - 1, (Data[6] - 1));
            }
            else
            {
                mainMachine.setupBallDesitination(Data[1] - 1, (Data[6] - 1));
                // The final packet adds the score in bytes 23-25, the money in bytes 26-29 and a
                // per-hole table in bytes 7-22, decoded as in gameInitialData.
                m_iServerScore = ServiceHardSocket.bytetoInt(Data[23], Data[24],Data[25]);
                m_iServerMoney = (int)ServiceHardSocket.bytetoInt(Data[26], Data[27],Data[28], Data[29]);
                List<int> gotSequece = new List<int>();
                int hitBallIndex = 999;
                for (int i = 0; i < 16; i++)
                {
                    if (Data[7 + i] > 99)
                    {
                        hitBallIndex = i;
                    }
                    int value = Data[7 + i] % 100;
                    if (value > 0)
                    {
                        for (int j = 0; j < value; j++)
                        {
                            gotSequece.Add(i);
                        }
                    }
                }

                // The flagged hole and every hole holding a ball count as hit, and processEnd
                // compares this against the client's record.
                bool[] haveHited = new bool[16];
                if (hitBallIndex < 16)
                    haveHited[hitBallIndex] = true;
                for (int i = 0; i < gotSequece.Count; i++)
                {
                    haveHited[gotSequece[i]] = true;
                }
                mainMachine.serverHitHole = haveHited;

                // Landing in the bar hole without bar bytes (a length of 30 or less) sends a debug
                // log.
                if (mainMachine.lightMachina.barAt == Data[6] - 1)
                {
                    if (Data.Length <= 30)
                    {
                        string log = "進拉霸洞卻沒拉霸獎:" + getBytesToString(ref Data) + " barAt:" + mainMachine.lightMachina.barAt;
                        log += "; " + m_sGameLog;
                        ErrorReport.SendDebugLog("Game15 ", "進拉霸洞卻沒拉霸獎", log);
                    }
                }
                // Bytes 30-32 carry the bar result, which is staged for the later spin; without
                // them the bar is set to no bingo.
                if (Data.Length > 30)
                {
                    mainMachine.barMachina.preSetupResult(Data[30], Data[31], Data[32]);
                }
                else
                    mainMachine.barMachina.preSetupNoBingo();
            }

        }
        private void handleOnInitHistoryData(ref byte[] Data ) {
            history.setHistoricalData( ref  Data, 1);
        }

        private void handleOnUpdateHistoryData(ref byte[] Data ) {
            history.recvHistoricalData( ref  Data);
        }

        /// <summary>
        /// Stops the background music if it is still playing when this object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (bgMusic != null)
            {
                bgMusic.Stop();
            }
            bgMusic = null;
        }
    }
}
