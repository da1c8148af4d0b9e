/*
 * Plays one spin of a slot machine on the client. A bet press sends a start packet, and the
 * server's reply is parsed into GameData. A frame-counted state machine in Update then plays the
 * reel stop, bonus entry, bonus scenes, explosions with refills, and the final score. animateType
 * selects the phase and counter counts frames within it. Most phases end by setting animateType to
 * 0 and calling a secquence method, which picks the next phase from currentMission, and the public
 * callBack methods resume that chain. currentGameStatus blocks a new bet until runend returns the
 * game to idle.
 */
using UnityEngine;
using System;
using Communication;

namespace Jaldezo
{
    /// <summary>
    /// Extends GameInstance; the overrides gameInitialData, backToSelector and NetworkHandle below
    /// are where server data and leaving the game come in.
    /// </summary>
    public class GameControler : GameInstance
    {
        public NormalGameMgr normalGame;
        public BonusPlate bonusGame;
        public RateMachina rateMachina;
        public MessageShower shower;
        public Camera area3D;
        public Public.CGameControlMgr controlPanel;
        public AudioClip[] sounds;

        /// <summary>
        /// Bet of the current round, captured in buttonAct before sending, so GameData recomputes
        /// scores with the same bet the server was sent.
        /// </summary>
        private int BetMoney;
        /// <summary>
        /// Parsed result of the latest reply; its rounds in m_NormalGameData are played in order,
        /// one per cascade step, and runend takes its PlayerMoney_Server as the new balance.
        /// </summary>
        private GameData missions;
        /// <summary>
        /// Round being animated. currentBonus stays on the bonus scene that just finished until
        /// secquenceCheckBonusContinue loads the next one, so phases 6 and 7 show the finished
        /// scene's score.
        /// </summary>
        private NormalGameData currentMission;
        private BonusData currentBonus;
        private int currentMissionIndex;
        private int currentLineIndex;
        private int currentBonusIndex;
        /// <summary>
        /// Phase of the Update state machine: 0 idle, 1 enter bonus, 2 exit bonus, 3 bonus icon
        /// movie, 4 explosions and refill, 5 move to next round, 6 and 7 between bonus scenes, 9
        /// stop reels, 10 settle; 8 does nothing.
        /// </summary>
        private int animateType;
        /// <summary>
        /// Frames spent in the current phase; every transition resets it to 0, so the case numbers
        /// below are frame counts and the timing follows the frame rate.
        /// </summary>
        private int counter;
        private int shootIndex;
        /// <summary>
        /// 0 idle (betting allowed), 1 waiting for the server reply, 2 playing the result;
        /// buttonAct starts a round only at 0.
        /// </summary>
        private int currentGameStatus;
        private bool gotMoney;

        private int endTime;

        public CWinShowMgr m_WinShow;

        public GameObject FBShowSharePrefab;
        private GameObject FBShowShare;

        void Awake()
        {
            controlPanel.offlineMode = false;
        }
        /// <summary>
        /// Handles of the looping background tracks, kept so switching tracks or leaving can stop
        /// the running loop.
        /// </summary>
        AudioSource bonusBGMusic;
        AudioSource normalBGMusic;

        /// <summary>
        /// Gives every sub-component a reference back to this controller, routes the shower's
        /// OnScoreEnd into the control panel and registers runend on the panel's onRunScoreEnd.
        /// </summary>
        void Start()
        {
            shower.grandmom = this;
            rateMachina.grandmom = this;
            normalGame.grandmom = this;
            bonusGame.grandmom = this;

            shower.score.OnScoreEnd = ackAddScore;
            m_WinShow.SetVisible(false);
            controlPanel.onRunScoreEnd.Add(new EventDelegate(runend));

            // The share panel is created only when languageCode is 18; buttonAct and phase 10 use
            // FBShowShare under the same test.
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                if (FBShowSharePrefab == null)
                {
                    UIMsgBox.Show("FBShowSharePrefab == null", null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else
                {
                    FBShowShare = XMain.instance.CreateFBShowShare(gameObject, FBShowSharePrefab, "GameControlPanel", new Vector3(0f, -241f, 0f));
                }
            }
        }

        #region Animate
        /// <summary>
        /// Advances the active phase by one frame. A finishing phase sets animateType to 0 before
        /// calling a secquence method, which may pick the next phase straight away.
        /// </summary>
        void Update()
        {
            switch (animateType)
            {
                case 0:	
                    break;
                case 1:
                    {
                        #region Showing bonus game
                        // Phases 1 and 2 test counter before incrementing, so their case 0 fires
                        // on the first frame; the other phases increment first and start at case
                        // 1.
                        switch (counter)
                        {
                            case 0:
                                shower.showBonusGame();
                                break;
                            // At frame 52 the bonus board replaces the reels, the rate panel and
                            // 3D camera are switched off, and the bonus music replaces the normal
                            // one.
                            case 52:
                                playBonusBGMusic();
                                normalGame.gameObject.SetActive(false);
                                bonusGame.gameObject.SetActive(true);
                                rateMachina.gameObject.SetActive(false);
                                disable3DScene();
                                break;
                            case 53:
                                bonusGame.reset();
                                break;
                            // After 90 frames the first bonus scene starts: currentBonusIndex is
                            // reset so entry 0 is read, and the return skips counter++ so counter
                            // stays at 0.
                            case 90:
                                currentBonusIndex = 0;
                                counter = 0;
                                animateType = 0;
                                secquenceCheckBonusContinue();
                                return;
                        }
                        counter++;
                        #endregion
                    }
                    break;
                case 2:
                    {
                        #region Exiting bonus game
                        switch (counter)
                        {
                            case 0:
                                if (bonusBGMusic != null) bonusBGMusic.Stop();
                                playSound(4, false);
                                shower.showGameOver();
                                break;
                            // Restores the reels and rate panel; the 3D camera stays off until
                            // phase 4 turns it on again at frame 51.
                            case 52:
                                playNormalBGMusic();
                                normalGame.gameObject.SetActive(true);
                                bonusGame.gameObject.SetActive(false);
                                rateMachina.gameObject.SetActive(true);
                                break;
                            // Back on the reels, the round's explosions play next if any cell
                            // explodes, otherwise the round is settled.
                            case 90:
                                currentBonusIndex = 0;
                                counter = 0;
                                animateType = 0;
                                secquenceCheckNormalContinue();
                                return;
                        }
                        counter++;
                        #endregion
                    }
                    break;
                case 3:
                    {
                        #region Showing 3+
                        counter++;
                        switch (counter)
                        {
                            // Plays the highlight on the cells flagged in m_bBonusDataMap, then at
                            // frame 60 moves to phase 1.
                            case 1:
                                playSound(1, false);
                                if (currentMission != null)
                                {
                                    normalGame.bonusFieldsPlayMovie(currentMission.m_bBonusDataMap);
                                }
                                break;
                            case 60:
                                animateEnterBonus();
                                break;
                        }
                        #endregion
                    }
                    break;
                case 4:
                    {
                        #region Showing normal game, Running Score and Shooting Arrow
                        counter++;
                        switch (counter)
                        {
                            // Frame 1 shows the exploding cells, flashes the ratio cells the
                            // paying lines used and shows the round's total line score.
                            case 1:
                                playSound(3, false);
                                if (currentMission != null)
                                {
                                    normalGame.fieldsPlayMovie(currentMission.m_IsExplode);
                                    rateMachina.setupFlashFields(currentMission.m_bIsRatio);
                                    shower.showScore(currentMission.m_iTotalLineScore, true);
                                }
                                break;
                            // The 3D scene returns at frame 51 for the shooting effects.
                            case 51:
                                enable3DScene();
                                normalGame.resetComplement();
                                break;
                            // Frames 54 to 72 step shootIndex through cells 0 to 18, one cell per
                            // frame, calling brow on each exploding cell; e.g. frame 60 handles
                            // cell 6.
                            case 54:
                            case 55:
                            case 56:
                            case 57:
                            case 58:
                            case 59:
                            case 60:
                            case 61:
                            case 62:
                            case 63:
                            case 64:
                            case 65:
                            case 66:
                            case 67:
                            case 68:
                            case 69:
                            case 70:
                            case 71:
                            case 72:
                                {
                                    shootIndex = counter - 54;
                                    if (currentMission != null && currentMission.m_ExplodeIcons.Contains(shootIndex))
                                    {
                                        shower.brow(shootIndex);
                                        playSound(12, false);
                                    }
                                }
                                break;
                            // After 91 frames phase 5 waits 30 more frames before moving to the
                            // next round.
                            case 91:
                                {
                                    counter = 0;
                                    currentLineIndex++;
                                    animateType = 5;
                                }
                                break;
                        }

                        // At frame 66 the rate panel switches to the next round's eight ratios; if
                        // the packet holds no further round, system message 145001 is shown
                        // instead.
                        if (counter == 66)
                        {
                            if (missions != null && missions.m_NormalGameData.Count > currentMissionIndex + 1)
                            {
                                rateMachina.setupRates(missions.m_NormalGameData[currentMissionIndex + 1].m_Ratio.ToArray());
                            }
                            else
                            {
                                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(145001), null, null, MsgBoxType.MsgBoxType_Ok);
                            }
                        }

                        // Frames 66 to 84 walk cells 0 to 18 again, 12 frames behind the first
                        // pass. Each exploding cell gets its boom effect and is refilled with the
                        // icon the next round has in the same cell; e.g. frame 70 refills cell 4.
                        // On frames 66 to 72 both passes run in the same Update.
                        switch (counter)
                        {
                            case 66:
                            case 67:
                            case 68:
                            case 69:
                            case 70:
                            case 71:
                            case 72:
                            case 73:
                            case 74:
                            case 75:
                            case 76:
                            case 77:
                            case 78:
                            case 79:
                            case 80:
                            case 81:
                            case 82:
                            case 83:
                            case 84:
                                {
                                    shootIndex = counter - 66;
                                    if (currentMission != null && currentMission.m_ExplodeIcons.Contains(shootIndex))
                                    {
                                        shower.m_ArrowEffect.PlayBoom(shootIndex);
                                        if (missions != null && missions.m_NormalGameData.Count > currentMissionIndex + 1)
                                        {
                                            normalGame.prepareBrowTheseLocation(shootIndex, missions.m_NormalGameData[currentMissionIndex + 1].m_GridIcon[shootIndex]);
                                        }
                                        else
                                        {
                                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(145002), null, null, MsgBoxType.MsgBoxType_Ok);
                                        }
                                        normalGame.spinComplement(shootIndex); // 稍後補圖
                                    }
                                }
                                break;
                            case 85:
                                playSound(7, false);
                                break;
                        }
                        #endregion
                    }
                    break;
                case 5:
                    {
                        #region ending Run and Shoot
                        counter++;

                        // Frame 30 makes the next round current and calls spinComplement; that
                        // round's checks restart when callBackNormalFrameAllStoped is called.
                        // Running past the last round shows message 145003 and leaves the state
                        // machine idle.
                        if (counter == 30)
                        {
                            currentMissionIndex++;
                            if (missions != null && missions.m_NormalGameData.Count > currentMissionIndex)
                            {
                                currentMission = missions.m_NormalGameData[currentMissionIndex];

                                animateType = 0;
                                normalGame.spinComplement();
                            }
                            else
                            {
                                animateType = 0;

                                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(145003), null, null, MsgBoxType.MsgBoxType_Ok);
                            }
                        }
                        #endregion
                    }
                    break;
                // Between two bonus scenes of the same level: frame 1 shows the finished scene's
                // score and frame 60 starts the next scene.
                case 6:
                    {
                        counter++;
                        if (counter == 1)
                        {
                            shower.showScore(currentBonus.m_iScore, false);
                        }
                        else if (counter == 60)
                        {
                            animateType = 0;
                            secquenceCheckBonusContinue();
                        }
                    }
                    break;
                // Between bonus scenes of different levels: a scene that scored shows its score
                // first and changes level at frame 24; a scene that scored 0 changes level at once
                // and continues after 36 frames.
                case 7:
                    {
                        counter++;
                        if (currentBonus.m_iScore > 0)
                        {
                            switch (counter)
                            {
                                case 1:
                                    shower.showScore(currentBonus.m_iScore, false);
                                    break;
                                case 24:
                                    bonusGame.changeLevel(nextLevel);
                                    break;
                                case 60:
                                    animateType = 0;
                                    secquenceCheckBonusContinue();
                                    break;
                            }
                        }
                        else
                        {
                            switch (counter)
                            {
                                case 1:
                                    bonusGame.changeLevel(nextLevel);
                                    break;
                                case 36:
                                    animateType = 0;
                                    secquenceCheckBonusContinue();
                                    break;
                            }
                        }
                    }
                    break;
                case 8:
                    break;
                // Lasts one frame: returns to idle and asks the reels to stop on the first round's
                // grid; the checks resume in callBackNormalFrameAllStoped.
                case 9:
                    {
                        counter++;
                        switch (counter)
                        {
                            case 1:
                                counter = 0;
                                animateType = 0;

                                if (currentMission != null)
                                {
                                    normalGame.stopAfter2Second(currentMission.m_GridIcon.ToArray());
                                }
                                break;
                        }
                    }
                    break;
                // Settles the round. Frame 1 clears the rate panel, records the round in history
                // with its bonus flag and loads the server's win into the panel. Frame 15 starts
                // the panel's score run, and runend is registered on its onRunScoreEnd.
                case 10:
                    {
                        counter++;
                        if (counter == 1 && missions != null)
                        {
                            rateMachina.setupRates(new int[8]);
                            gotMoney = missions.GameScore_Server > 0;
                            if (gotMoney)
                            {
                                if (missions.hasBonus)
                                {
                                    shower.recorder.updateHistoricalData(true, controlPanel.totalBetValue, missions.GameScore_Server, 1);
                                }
                                else
                                {
                                    shower.recorder.updateHistoricalData(false, controlPanel.totalBetValue, missions.GameScore_Server, 1);
                                }
                                endTime = 100;
                            }
                            else
                            {
                                shower.recorder.updateHistoricalData(false, controlPanel.totalBetValue, 0, 1);
                                endTime = 50;
                            }
                            controlPanel.scoreValue = missions.GameScore_Server;
                        }
                        else if (counter == 15)
                        {
                            controlPanel.RunScoreAfterFlash();

                            if (controlPanel.scoreValue > 0)
                            {
                                m_WinShow.FadeIn(5, controlPanel.scoreValue);
                            }

                            // The share panel appears only when the auto-bet label reads "0" or is
                            // empty and MLGShowWinScore returns true for 45 and the win.
                            if (Utility.RentetiaUtility.languageCode == 18)
                            {
                                if (controlPanel.m_AutoBet.autoBetLabel.text == "0" || controlPanel.m_AutoBet.autoBetLabel.text == string.Empty)
                                {
                                    if (XMain.instance.MLGShowWinScore(45, controlPanel.scoreValue))
                                    {
                                        FBShowShare.SetActive(true);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the previous win banner, restarts from the first round and starts the reels; phase
        /// 9 later sets the grid they stop on.
        /// </summary>
        private void startGame()
        {
            m_WinShow.FadeOut(5,null);
            currentMissionIndex = 0;
            normalGame.spinByOrder();
        }
        #endregion

        /// <summary>
        /// Resets the sub-games and the panel for a new session, reads the machine number from
        /// bytes 1 and 2, byte 3 for the bonus board, and the starting board from byte 4.
        /// </summary>
        public void firstServerInitial(byte[] data)
        {
            shower.m_ArrowEffect.stopAll();

            animateType = 0;
            currentGameStatus = 0;
            bonusGame.reset();
            normalGame.reset();
            controlPanel.reset();
            // 768 is the product of the column heights 4, 4, 3, 4 and 4 in GameData's m_DataMap.
            controlPanel.setTxtWays("Ways", "768");

            int iMachineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            controlPanel.machineNo = iMachineNo;
            
            Lobby.BasicInfo.BackEnabled = true;
            controlPanel.setBtnBetEnabled(true);
            controlPanel.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
            controlPanel.setBtnPlayEnabled(false);

            bonusGame.topRoundData = data[3];
            int iPos = 0;
            // Unpacks 19 icon codes from nibbles, high nibble first: bytes 4 to 12 give 18 icons
            // and the high nibble of byte 13 gives the 19th; e.g. a byte 0x5C yields 5 then 12.
            int[] iArray = new int[19];
            int iCount = 0;
            for (int i = 0; i < 9; i++)
            {
                iArray[iCount] = (data[iPos + 4] & 240) >> 4;
                ++iCount;
                iArray[iCount] = data[iPos + 4] & 15;
                ++iCount;
                ++iPos;
            }

            iArray[iCount] = (data[iPos + 4] & 240) >> 4;
            normalGame.directSetAllFrame(iArray);
        }

        /// <summary>
        /// Returns to idle between rounds; unlike firstServerInitial it leaves the control panel
        /// values as they are and enables the play button.
        /// </summary>
        public void resetGame()
        {
            shower.m_ArrowEffect.stopAll();

            animateType = 0;
            bonusGame.reset();
            normalGame.reset();
            currentGameStatus = 0;
            Lobby.BasicInfo.BackEnabled = true;
            controlPanel.setBtnBetEnabled(true);
            controlPanel.setBtnPlayEnabled(true);
        }

        /// <summary>
        /// Starts a round only when idle, a bet is set and the lobby balance covers it; a short
        /// balance shows system message 32.
        /// </summary>
        public void buttonAct()
        {   
            if (currentGameStatus != 0)  
            {
                return ;
            }
            if (controlPanel.totalBetValue == 0)
            {
                return;
            }
            if (Lobby.BasicInfo.Money < controlPanel.totalBetValue)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }
            // Status becomes 1 before anything else, so another press or an auto-bet call returns
            // at the first check until the round ends.
            currentGameStatus = 1;
            startGame(); // 顯示amination

            Lobby.BasicInfo.BackEnabled = false;
            controlPanel.setBtnBetEnabled(false);
            controlPanel.setBtnPlayEnabled(false);
            // The bet is taken off the balance locally; runend later overwrites the balance with
            // PlayerMoney_Server from the reply.
            Lobby.BasicInfo.Money -= controlPanel.totalBetValue;
            BetMoney = controlPanel.totalBetValue;
            sendStart(BetMoney); // 送opencode

            if (Utility.RentetiaUtility.languageCode == 18)
            {
                FBShowShare.SetActive(false);
            }
        }

        /// <summary>
        /// Builds GameData from the reply and compares its recomputed TotalScore with
        /// GameScore_Server. On a mismatch, every packet byte is logged as a comma list and the
        /// packet goes to onErrorPacket instead of being played.
        /// </summary>
        public  void receiveServerData(byte[] bytes)
        {            
            missions = new GameData(bytes, BetMoney);

            if (missions.TotalScore != missions.GameScore_Server)
            {
                string Data = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    Data += bytes[i] + ","; 
                }
                ErrorReport.SendDebugLog("Jaldezo WrongScore ,PlayName:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName), "MachineNumber: " + controlPanel.machineNo,
                    "Client: " + missions.TotalScore + ", Server: " + missions.GameScore_Server + ", Bet: " + BetMoney + ", IsUnlimitBet: " + GameFramework.isUnlimitBet + ",Data: " + Data);

                XMain.instance.onErrorPacket();
            }
            else
            {
                // A matching result plays from the first round, beginning with phase 9.
                currentMissionIndex = 0;
                currentMission = missions.m_NormalGameData[currentMissionIndex];

                counter = 0;
                animateType = 9;

                currentGameStatus = 2;
            }
        }

        /// <summary>
        /// Target of the shower's OnScoreEnd; it passes the amount on to the control panel.
        /// </summary>
        public void ackAddScore(int score)
        {
            controlPanel.AddScore(score);
        }

        private void animateEnterBonus()
        {
            counter = 0;
            animateType = 1;
        }

        private void animateExitBonus()
        {
            counter = 0;
            animateType = 2;
        }

        /// <summary>
        /// Called once the reels stop: a round with bonus entries plays the bonus icon movie (phase
        /// 3), otherwise it goes straight to the explosion check.
        /// </summary>
        private void secquenceCheckBonusGame()
        {
            if (currentMission.m_BonusData.Count > 0)
            {
                counter = 0;
                animateType = 3;
            }
            else
            {
                secquenceCheckNormalContinue();
            }
        }

        /// <summary>
        /// Plays explosions when any cell of the round is flagged in m_IsExplode, bonus cells
        /// included; with none, the round is settled in phase 10.
        /// </summary>
        private void secquenceCheckNormalContinue()
        {
            bool hasExplosion = false;
            for (int i = 0; i < currentMission.m_IsExplode.Length; ++i)
                hasExplosion |= currentMission.m_IsExplode[i];

            if (hasExplosion)
            {
                currentLineIndex = 0;
                counter = 0;
                animateType = 4;
            }
            else
            {
                secquenceEnd();
            }
        }

        private void secquenceEnd()
        {
            counter = 0;
            animateType = 10;
        }

        /// <summary>
        /// Loads the entry at currentBonusIndex into currentBonus and plays it on the bonus board
        /// with its outer result, inner result and level.
        /// </summary>
        private void secquenceCheckBonusContinue()
        {
            currentBonus = currentMission.m_BonusData[currentBonusIndex];
            bonusGame.playOneScene(currentBonus.m_iOutSide, currentBonus.m_iInSide, currentBonus.m_iLevel);
        }

        /// <summary>
        /// Resume point after the normal reels stop: the 3D camera goes off and the bonus check
        /// runs for currentMission.
        /// </summary>
        public void callBackNormalFrameAllStoped()
        {
            disable3DScene();
            secquenceCheckBonusGame();
        }

        private int nextLevel;
        /// <summary>
        /// After a bonus scene, the bonus exits through phase 2 once every entry has played.
        /// Otherwise phase 7 runs when the next entry's level differs (nextLevel holds it) and
        /// phase 6 when it is the same; e.g. levels 1, 1, 2 give phase 6 after entry 0 and phase 7
        /// with nextLevel 2 after entry 1.
        /// </summary>
        public void callBackBonusEnded()
        {
            ++currentBonusIndex;
            if (currentMission.m_BonusData.Count == currentBonusIndex)
            {
                animateExitBonus();
            }
            else
            {
                if (currentBonus.m_iLevel != currentMission.m_BonusData[currentBonusIndex].m_iLevel)
                {
                    nextLevel = currentMission.m_BonusData[currentBonusIndex].m_iLevel;
                    counter = 0;
                    animateType = 7;
                }
                else
                {
                    counter = 0;
                    animateType = 6;
                }
            }
        }

        /// <summary>
        /// The 3D camera and the shower's render target are switched together here and in
        /// enable3DScene.
        /// </summary>
        void disable3DScene()
        {
            area3D.enabled = false;
            shower.changeToEmptyTarget();
        }

        void enable3DScene()
        {
            area3D.enabled = true;
            shower.changeTo3DTarget();
        }

        /// <summary>
        /// index must lie within sounds; the returned AudioSource lets the looping tracks be
        /// stopped later.
        /// </summary>
        public AudioSource playSound(int index, bool loop)
        {
            return SoundPlayer.PlaySound(sounds[index], loop);
        }

        // 更換聲音
        public void playNormalBGMusic()
        {
            // Stops the bonus loop first so only one background track plays; clip 13 loops for the
            // normal game and clip 10 for the bonus.
            if (bonusBGMusic != null)
                bonusBGMusic.Stop();
            normalBGMusic = playSound(13, true);
        }

        public void playBonusBGMusic()
        {
            if (normalBGMusic != null)
                normalBGMusic.Stop();
            bonusBGMusic = playSound(10, true);
        }

        /// <summary>
        /// Also stops the rolling sounds of both boards, so leaving or destroying the game silences
        /// every sound this class keeps a handle to.
        /// </summary>
        public void stopAllMusic()
        {
            if (normalBGMusic != null)
                normalBGMusic.Stop();
            if (bonusBGMusic != null)
                bonusBGMusic.Stop();

            if (normalGame.ronningBG != null)
                normalGame.ronningBG.Stop();

            if (bonusGame.rollingbg != null)
                bonusGame.rollingbg.Stop();
        }

        /// <summary>
        /// When the score run ends, sends the one-byte message 23, returns to idle, checks mission
        /// events and takes the server balance. With auto bet on, it calls buttonAct at once, and
        /// the usual bet checks still apply.
        /// </summary>
        public void runend()
        {
            GameNetworkMgr.Current.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 23 } }));
            resetGame();
            MissionAchieveNetwork.CheckEventStatus();
            Lobby.BasicInfo.Money = missions.PlayerMoney_Server;

            if (controlPanel.IsAutoBet(true)) buttonAct();

            if (XMain.bEstablishNickname) XMain.NoviceTeaching = 6;
        }

        #region network

        public override void gameInitialData(byte[] data)
        {
            firstServerInitial(data);
            playNormalBGMusic();
        }

        public override void backToSelector()
        {
            stopAllMusic();
            m_WinShow.SetVisible(false);
        }

        /// <summary>
        /// Dispatches on the first byte: 20 is the spin result (the same code sendStart uses), 183
        /// carries the no-bonus round count and history, 184 more history; other codes are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] Data)
        {
            switch (Data[0])
            {
                case 20:
                    receiveServerData(Data);
                    break;
                case 183:
                    shower.recorder.setNoBonusRounds(ref Data, 2, 1);
                    shower.recorder.setHistoricalData(ref Data, 15);
                    break;
                case 184:
                    shower.recorder.recvHistoricalData(ref Data);
                    break;
                default:
                    break;
            }
        }

        // Destroy時Audio也要取消
        void OnDestroy()
        {
            stopAllMusic();
        }

        /// <summary>
        /// The bet goes out in hundreds as one byte, e.g. 2500 becomes 25; the byte cast keeps the
        /// value modulo 256. UseDockCard takes the array by ref and can replace it before sending.
        /// </summary>
        private void sendStart(int money)
        {
            byte[] Senddata = { 20, (byte)(money / 100) };

            Lobby.ItemPanel.UseDockCard(ref Senddata); // 使用快捷卡
            GameNetworkMgr.Current.send(Senddata);
        }

        #endregion network
    }
}
