/*
 * Runs one machine of a reel-and-grid betting game: the player raises a bet in steps of 50, a
 * start request goes to the server, and the reply is parsed into reel icons, a stop grid and
 * optional extra winning grids. NetworkHandle dispatches incoming packets by their first byte, and
 * processResult turns a result packet into the iFinal* values and the car and send arrays.
 * runResultAction then splits the win into icon, line, car, send and bonus parts and hands them to
 * gridAction and iconScroll. tick then moves iGameFlag through GOING, GOING2, GOING3 and
 * GET_POINT, each time waiting until gridAction.bActionRun is false before starting the next
 * stage. When m_bTestMod is true, the network and account balance are skipped and the reply comes
 * from testData.
 */
using Lobby;
using Public;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Utility;
namespace Game09 {
    public class Game09Main : GameInstance {
        /// <summary>
        /// Round stages read by tick: INTO until the first bet press, BET while idle between
        /// rounds, GOING to GOING3 for the animation stages, and GET_POINT while the payout plays.
        /// </summary>
        public enum FLAG {
            INTO,
            BET,
            GOING,
            GOING2,
            GOING3,
            GET_POINT,
            BET_WAIT
        }
        /// <summary>
        /// Static, so it applies to every instance; when true, StartTurn feeds testData locally,
        /// and BasicInfo money, level and back-button updates are skipped.
        /// </summary>
        public static bool m_bTestMod = false;
        public CGameControlMgr m_GameControl;
        public CHistoricalInfo m_HistoricalInfo;
        private bool IsBonus;
        public GridAction gridAction;
        public IconScroll iconScroll;
        public UILabel textBonusPoint;
        public UILabel textBonusPoint2;
        public UILabel textBonusPoint3;
        public UILabel textBonusSum2;
        public UILabel textBonusSum3;
        public UILabel textGridBet;
        public UILabel textGridBet2;
        public UILabel textGridBet3;
        public UILabel textLineBet;
        [SerializeField]
        private GameObject bounsPanel;
        [SerializeField]
        private UIButton buStop1;
        [SerializeField]
        private UIButton buStop2;
        [SerializeField]
        private UIButton buStop3;
        public Finger m_Finger1;
        public Finger m_Finger2;
        public Finger m_Finger3;
        /// <summary>
        /// Server values from the last result, kept apart from the labels until the GET_POINT
        /// stage, because runResultAction reads the bonus labels and needs the values shown before
        /// this round.
        /// </summary>
        private int iFinalPlayerPoint;
        private int iFinalBonusSum2;
        private int iFinalBonusSum3;
        private int iFinalBonusPoint;
        private int iFinalBonusPoint2;
        private int iFinalBonusPoint3;
        /// <summary>
        /// Bet for each of the four parts, from 0 to 500 in steps of 50; the total stake is always
        /// four times this value.
        /// </summary>
        private int iBetPoint;
        /// <summary>
        /// Total win reported by the server; runResultAction takes the other point parts away from
        /// it to get the bonus part.
        /// </summary>
        private int iWinPoint;
        private Game09Main.FLAG iGameFlag;
        /// <summary>
        /// Set by ResetGame so that the next DownBet press starts the bet from zero instead of
        /// adding to the last one.
        /// </summary>
        private bool bResetBet;
        /// <summary>
        /// Extra winning grids from a stop grid of 8, kept in step by index: grid number, whether
        /// it won, its points, and three flags per grid for the icons that matched.
        /// </summary>
        private List<int> sendGrid;
        private List<bool> sendWin;
        private List<int> sendPoint;
        private List<bool>[] sendBar;
        /// <summary>
        /// False from the moment a start request is sent until processResult begins handling the
        /// reply.
        /// </summary>
        [HideInInspector]
        public bool m_isGetResult;
        /// <summary>
        /// Read from BasicInfo.Level only outside test mode, so in test mode it keeps its default
        /// of 0, which DownBet treats as level 1.
        /// </summary>
        private int m_iPlayerLevel;

        /// <summary>
        /// Searched for with FindObjectOfType on first use and then cached; if none is found it
        /// stays null, and the search runs again on the next read.
        /// </summary>
        public BasicInfo basicInfo
        {
            get
            {
                if (this._basicInfo == null)
                {
                    this._basicInfo = UnityEngine.Object.FindObjectOfType<BasicInfo>();
                }
                return this._basicInfo;
            }
        }

        /// <summary>
        /// Point parts of the current round, set again by runResultAction on each call.
        /// </summary>
        private int icon_point;
        private int line_point;
        private int car_point;
        private int send_point;
        private int bonus_point;
        /// <summary>
        /// Six car slots filled by runResultAction when the stop grid is 23; processResult clears
        /// them before each result, so car_point adds up to zero on rounds without cars.
        /// </summary>
        private int[] carGrid = new int[6];
        private bool[] carWin = new bool[6];
        private int[] carPoint = new int[6];
        private bool[,] carBar = new bool[6, 3];
        private static Game09Main _instance;
        /// <summary>
        /// Fixed reply in the same layout as a network result, leading byte included, fed to
        /// RcvGameStart in test mode.
        /// </summary>
        private byte[] testData = new byte[]
        {
            20,
            0,
            1,
            0,
            7,
            165,
            109,
            0,
            195,
            80,
            0,
            41,
            134,
            0,
            1,
            13,
            56,
            1,
            192,
            36,
            206,
            52,
            0,
            52,
            0,
            52,
            0,
            84,
            0
        };

        /// <summary>
        /// Lazily found scene instance; OnDestroy clears the cache so a later read searches again
        /// instead of returning a destroyed object.
        /// </summary>
        public static Game09Main m_instance
        {
            get
            {
                if (Game09Main._instance == null)
                {
                    Game09Main._instance = ((Game09Main)UnityEngine.Object.FindObjectOfType(typeof(Game09Main)));
                }
                return Game09Main._instance;
            }
        }

        private BasicInfo _basicInfo;
        /// <summary>
        /// Entry data for the room; rxEnterRoom skips its first byte itself.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            this.rxEnterRoom(bt);
        }
        public override void backToSelector()
        {
            SoundMgr.instance.stop(0);
        }
        /// <summary>
        /// Dispatches on the first byte: 20 is the start result, 183 and 184 go to the history
        /// panel, and any other value is ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    this.RcvGameStart(ref data);
                    break;
                case 183:
                    this.m_HistoricalInfo.setHistoricalData(ref data, 1);
                    break;
                case 184:
                    this.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }
        /// <summary>
        /// Wraps everything after the first byte, so processResult starts reading at the first
        /// field.
        /// </summary>
        private void RcvGameStart(ref byte[] data)
        {
            int count = data.Length - 1;
            MemoryStream ms = new MemoryStream(data, 1, count);
            this.processResult(ms);
        }
        /// <summary>
        /// Reads fixed big-endian fields: bonus sums 2 and 3 (1 byte each), bonus point (4), bonus
        /// points 2 and 3 (3 each), win (4) and final balance (4), which is 20 bytes in all; the
        /// rest of the packet is UTF-16 text.
        /// </summary>
        private void processResult(MemoryStream bt)
        {
            this.m_isGetResult = true;
            string text = this.readInt(bt, 1) + string.Empty;
            this.iFinalBonusSum2 = int.Parse(text);
            text = this.readInt(bt, 1) + string.Empty;
            this.iFinalBonusSum3 = int.Parse(text);
            text = this.readInt(bt, 4) + string.Empty;
            this.iFinalBonusPoint = int.Parse(text);
            text = this.readInt(bt, 3) + string.Empty;
            this.iFinalBonusPoint2 = int.Parse(text);
            text = this.readInt(bt, 3) + string.Empty;
            this.iFinalBonusPoint3 = int.Parse(text);
            this.iWinPoint = this.readInt(bt, 4);
            text = this.readInt(bt, 4) + string.Empty;
            this.iFinalPlayerPoint = int.Parse(text);
            // Clears last round's car data so that a round without cars sends no stale car points
            // into runResultAction's sum.
            for (int i = 0; i < 6; i++)
            {
                this.carGrid[i] = 0;
                this.carWin[i] = false;
                this.carPoint[i] = 0;
                for (int j = 0; j < 3; j++)
                {
                    this.carBar[i, j] = false;
                }
            }
            // The lists are cleared rather than dropped, so a round without a stop grid of 8 still
            // passes the old, now empty, sendPoint list and adds nothing to send_point; on the
            // very first round they are still null.
            if (this.sendGrid != null)
            {
                this.sendGrid.Clear();
            }
            if (this.sendWin != null)
            {
                this.sendWin.Clear();
            }
            if (this.sendPoint != null)
            {
                this.sendPoint.Clear();
            }
            if (this.sendBar != null)
            {
                for (int k = 0; k < this.sendBar.Length; k++)
                {
                    this.sendBar[k].Clear();
                }
            }
            // Encoding.Unicode is UTF-16 little-endian, so each two remaining bytes form one
            // character.
            byte[] raw = new byte[bt.Length - bt.Position];
            bt.Read(raw, 0, (int)bt.Length - (int)bt.Position);
            string result = Encoding.Unicode.GetString(raw);
            int index = 0;
            int point = 0;
            int grid = 0;
            // The first three characters must be decimal digits; int.Parse throws a
            // FormatException on anything else, and a text shorter than four characters throws
            // when indexed.
            int icon1 = int.Parse(result[0].ToString());
            int icon2 = int.Parse(result[1].ToString());
            int icon3 = int.Parse(result[2].ToString());
            // A character minus '@' gives its offset from '@', so 'A' gives 1 and 'C' gives 3; the
            // difference is formatted and then parsed back to an int.
            int stopGrid = int.Parse((result[3] - '@').ToString());
            // Only for a stop grid of 23, the fifth character holds the car start grid that
            // runResultAction counts down from.
            if (stopGrid == 23)
            {
                grid = int.Parse((result[4] - '@').ToString());
            }
            // For a stop grid of 8, every character from index 4 on is one extra grid; bAddSend
            // tells tick to play the send stage after the turn animation.
            if (stopGrid == 8 && result.Length >= 5)
            {
                this.gridAction.bAddSend = true;
                // One flag list per extra grid, so a text of 7 characters gives 3 lists.
                this.sendBar = new List<bool>[result.Length - 4];
                index = 4;
                while (index < result.Length)
                {
                    this.sendBar[index - 4] = new List<bool>();
                    index++;
                }
                this.sendGrid = new List<int>();
                this.sendWin = new List<bool>();
                this.sendPoint = new List<int>();
                index = 4;
                while (index < result.Length)
                {
                    bool flag = false;
                    grid = int.Parse((result[index] - '@').ToString());
                    this.sendGrid.Add(grid);
                    point = 0;
                    int[] icons = new int[]
                {
                    icon1,
                    icon2,
                    icon3,
                    stopGrid
                };
                    // Only the three reel icons are checked; each icon matching the grid's value
                    // in iGridWin adds that icon's iIconWin value times the bet, so two matches
                    // with iIconWin values of 2 and 5 at a bet of 50 give 350.
                    for (int i = 0; i < 3; i++)
                    {
                        if (this.gridAction.iGridWin[grid - 1] == icons[i])
                        {
                            flag = true;
                            this.sendBar[index - 4].Add(true);
                            point += this.gridAction.iIconWin[icons[i] - 1] * this.iBetPoint;
                        }
                        else
                        {
                            this.sendBar[index - 4].Add(false);
                        }
                    }
                    if (flag)
                    {
                        this.sendWin.Add(true);
                        this.sendPoint.Add(point);
                    }
                    else
                    {
                        this.sendWin.Add(false);
                        this.sendPoint.Add(0);
                    }
                    index++;
                }
            }
            // With a stop grid of 8, grid holds the last extra grid parsed, but runResultAction
            // uses j only when the stop grid is 23.
            this.runResultAction(grid, icon1, icon2, icon3, stopGrid, this.sendPoint);
        }
        /// <summary>
        /// Big-endian read of count bytes: bytes 1 and 44 with count 2 give 1 &lt;&lt; 8 + 44 =
        /// 300.
        /// </summary>
        private int readInt(MemoryStream ms, int count)
        {
            int num = 0;
            while (count > 0)
            {
                num <<= 8;
                num += ms.ReadByte();
                count--;
            }
            return num;
        }
        /// <summary>
        /// Wires gridAction and iconScroll callbacks before Start calls reset, which uses them.
        /// </summary>
        private void Awake()
        {
            if (Game09Main.m_bTestMod)
            {
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;
            }
            SoundMgr._instance = base.GetComponent<SoundMgr>();
            // getGridAction is called on the assigned instance, and its return value replaces the
            // field.
            this.gridAction = this.gridAction.getGridAction(this.textBonusPoint, this.textBonusPoint2, this.textBonusPoint3, this.textBonusSum2, this.textBonusSum3, this.buStop1, this.buStop2, this.buStop3, this.m_Finger1, this.m_Finger2, this.m_Finger3);
            this.gridAction.NewGame = new Action(this.ResetGame);
            this.gridAction.Reset();
            this.gridAction.SetIntoAction();
            // iconScroll reports reel stops through this callback with indexes 0 to 3, handled by
            // SetStopButton.
            this.iconScroll.StopButton = delegate (int index)
            {
                this.SetStopButton(index);
            };
            this.m_GameControl.offlineMode = Game09Main.m_bTestMod;
        }
        private void Start()
        {
            this.reset();
        }
        private void Update()
        {
            this.tick();
        }
        /// <summary>
        /// Returns to the INTO stage with a zero bet, disabled stop buttons and the history panel
        /// hidden.
        /// </summary>
        public void reset()
        {
            this.iBetPoint = 0;
            this.iWinPoint = 0;
            this.iFinalBonusSum2 = 0;
            this.iFinalBonusSum3 = 0;
            this.iFinalBonusPoint = 0;
            this.iFinalBonusPoint2 = 0;
            this.iFinalBonusPoint3 = 0;
            this.textGridBet.text = "0";
            this.textGridBet2.text = "0";
            this.textGridBet3.text = "0";
            this.textLineBet.text = "0";
            this.gridAction.Reset();
            this.iGameFlag = Game09Main.FLAG.INTO;
            this.gridAction.SetIntoAction();
            if (!Game09Main.m_bTestMod)
            {
                BasicInfo.BackEnabled = true;
            }
            this.buStop1.isEnabled = false;
            this.buStop2.isEnabled = false;
            this.buStop3.isEnabled = false;
            this.iconScroll.Reset();
            this.m_GameControl.m_objHistoricalInfo.SetActive(false);
            this.m_GameControl.reset();
            this.m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
        }
        /// <summary>
        /// Called by gridAction through NewGame; it records the round in history with the total
        /// stake (four times the bet) and the win before clearing IsBonus.
        /// </summary>
        public void ResetGame()
        {
            this.m_HistoricalInfo.updateHistoricalData(this.IsBonus, this.iBetPoint * 4, this.iWinPoint, 1);
            this.IsBonus = false;
            this.gridAction.bmpGame1.alpha = 0f;
            this.textBonusPoint.enabled = true;
            this.textBonusPoint2.enabled = true;
            this.textBonusPoint3.enabled = true;
            this.textBonusSum2.enabled = true;
            this.textBonusSum3.enabled = true;
            this.bResetBet = true;
        }
        /// <summary>
        /// Indexes 0 to 2 stop one reel's button and finger; 3 stops all fingers and disables the
        /// play button; any other index does nothing.
        /// </summary>
        public void SetStopButton(int index)
        {
            if (index == 0)
            {
                this.buStop1.isEnabled = false;
                this.m_Finger1.stop();
                return;
            }
            if (index == 1)
            {
                this.buStop2.isEnabled = false;
                this.m_Finger2.stop();
                return;
            }
            if (index == 2)
            {
                this.buStop3.isEnabled = false;
                this.m_Finger3.stop();
                return;
            }
            if (index == 3)
            {
                this.m_GameControl.setBtnPlayEnabled(false);
                this.m_Finger1.stop();
                this.m_Finger2.stop();
                this.m_Finger3.stop();
            }
        }
        /// <summary>
        /// Runs every frame from Update; the animation stage switches below act only when
        /// gridAction reports no running action, and gridAction and iconScroll are ticked every
        /// frame whatever the stage.
        /// </summary>
        public void tick()
        {
            switch (this.iGameFlag)
            {
                case Game09Main.FLAG.INTO:
                    break;
                case Game09Main.FLAG.BET:
                    break;
                case Game09Main.FLAG.BET_WAIT:
                    break;
                // Picks the first pending extra stage in order car, send, bonus; if none is
                // pending it goes straight to the payout.
                case Game09Main.FLAG.GOING:
                    if (!this.gridAction.bActionRun)
                    {
                        if (this.gridAction.bAddCar)
                        {
                            this.gridAction.bAddCar = false;
                            this.gridAction.SetCarAction(this.carGrid, this.carWin, this.carPoint, this.carBar);
                            this.iGameFlag = Game09Main.FLAG.GOING2;
                        }
                        else if (this.gridAction.bAddSend)
                        {
                            SoundMgr.instance.play(SoundMgr.instance.soundStarBns);
                            this.gridAction.bAddSend = false;
                            this.gridAction.SetSendAction(this.sendGrid, this.sendWin, this.sendPoint, this.sendBar);
                            this.iGameFlag = Game09Main.FLAG.GOING2;
                        }
                        else if (this.gridAction.bAddBonus)
                        {
                            this.gridAction.bAddBonus = false;
                            this.gridAction.SetBonusAction();
                            this.iGameFlag = Game09Main.FLAG.GOING3;
                        }
                        else
                        {
                            this.gridAction.SetGetPointAction();
                            this.iGameFlag = Game09Main.FLAG.GET_POINT;
                        }
                    }
                    break;
                // After a car or send stage, a bonus can still follow before the payout.
                case Game09Main.FLAG.GOING2:
                    if (!this.gridAction.bActionRun)
                    {
                        if (this.gridAction.bAddBonus)
                        {
                            this.gridAction.bAddBonus = false;
                            this.gridAction.SetBonusAction();
                            this.iGameFlag = Game09Main.FLAG.GOING3;
                        }
                        else
                        {
                            this.gridAction.SetGetPointAction();
                            this.iGameFlag = Game09Main.FLAG.GET_POINT;
                        }
                    }
                    break;
                case Game09Main.FLAG.GOING3:
                    if (!this.gridAction.bActionRun)
                    {
                        this.gridAction.SetGetPointAction();
                        this.iGameFlag = Game09Main.FLAG.GET_POINT;
                    }
                    break;
                // Only here are the server's final balance and bonus values shown, so the labels
                // change after the payout animation and not when the reply arrives.
                case Game09Main.FLAG.GET_POINT:
                    if (!this.gridAction.bActionRun)
                    {
                        this.iGameFlag = Game09Main.FLAG.BET;
                        if (!Game09Main.m_bTestMod)
                        {
                            MissionAchieveNetwork.CheckEventStatus();
                            BasicInfo.Money = this.iFinalPlayerPoint;
                            BasicInfo.BackEnabled = true;
                        }
                        this.textBonusSum3.text = this.iFinalBonusSum3.ToString();
                        this.textBonusSum2.text = this.iFinalBonusSum2.ToString();
                        this.textBonusPoint.text = this.iFinalBonusPoint.ToString();
                        this.textBonusPoint2.text = this.iFinalBonusPoint2.ToString();
                        this.textBonusPoint3.text = this.iFinalBonusPoint3.ToString();
                        this.m_GameControl.setBtnPlayEnabled(true);
                        this.m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Play);
                        this.m_GameControl.setBtnBetEnabled(true);
                        // With auto bet on, the next round starts straight away with the same bet.
                        if (this.m_GameControl.IsAutoBet(true))
                        {
                            this.StartTurn();
                        }
                    }
                    break;
            }
            this.gridAction.tick();
            this.iconScroll.tick();
        }
        /// <summary>
        /// Each press adds 50 to the per-part bet after passing the level cap, balance and 500
        /// ceiling checks; a failed check shows a message and leaves the bet as it is.
        /// </summary>
        public void DownBet()
        {
            if (this.iGameFlag == Game09Main.FLAG.INTO)
            {
                this.iGameFlag = Game09Main.FLAG.BET;
                this.gridAction.Reset();
            }
            // The reset waits for the next press, so the last bet stays on screen between rounds.
            if (this.bResetBet)
            {
                this.iBetPoint = 0;
                this.bResetBet = false;
            }
            if (!Game09Main.m_bTestMod)
            {
                this.m_iPlayerLevel = BasicInfo.Level;
            }
            // Below level 10 the per-part bet is capped at level times 50, with level 0 treated as
            // 1; at level 3 the cap is 150, and a further press shows message 82 with 600.
            if (this.m_iPlayerLevel < 10)
            {
                int level;
                if (this.m_iPlayerLevel == 0)
                {
                    level = 1;
                }
                else
                {
                    level = this.m_iPlayerLevel;
                }
                int maxBet = level * 50;
                if (this.iBetPoint >= maxBet)
                {
                    if (!Game09Main.m_bTestMod)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + (this.iBetPoint * 4).ToString(), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    else
                    {
                        Debug.Log(RentetiaUtility.GetSystemMsg(82) + (this.iBetPoint * 4).ToString());
                    }
                    return;
                }
            }
            // iBetPoint * 4 + 200 equals the total stake after this press adds 50: at a bet of 100
            // it checks 600 against the balance.
            if (!Game09Main.m_bTestMod && this.iBetPoint * 4 + 200 > BasicInfo.Money)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            // The bet grows only while it is below 500, so it tops out at 500 with a total stake
            // of 2000.
            if (this.iBetPoint < 500)
            {
                this.iBetPoint += 50;
                this.textGridBet.text = this.iBetPoint.ToString();
                this.textGridBet2.text = this.iBetPoint.ToString();
                this.textGridBet3.text = this.iBetPoint.ToString();
                this.textLineBet.text = this.iBetPoint.ToString();
                this.m_GameControl.totalBetValue = this.iBetPoint * 4;
                this.m_GameControl.setBtnPlayEnabled(true);
                return;
            }
            if (!Game09Main.m_bTestMod)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                Debug.Log(RentetiaUtility.GetSystemMsg(999));
            }
        }
        /// <summary>
        /// Ignores presses while the button is disabled, so each reel can be stopped only once per
        /// spin.
        /// </summary>
        public void ButtonStop1()
        {
            if (this.buStop1.state == UIButtonColor.State.Disabled)
            {
                return;
            }
            this.buStop1.isEnabled = false;
            this.iconScroll.StopScroll1();
            this.m_Finger1.stop();
        }
        public void ButtonStop2()
        {
            if (this.buStop2.state == UIButtonColor.State.Disabled)
            {
                return;
            }
            this.buStop2.isEnabled = false;
            this.iconScroll.StopScroll2();
            this.m_Finger2.stop();
        }
        public void ButtonStop3()
        {
            if (this.buStop3.state == UIButtonColor.State.Disabled)
            {
                return;
            }
            this.buStop3.isEnabled = false;
            this.iconScroll.StopScroll3();
            this.m_Finger3.stop();
        }
        /// <summary>
        /// Stops all three reels and the grid turn, and disables all stop controls.
        /// </summary>
        public void AllStop()
        {
            this.iconScroll.StopScroll1();
            this.iconScroll.StopScroll2();
            this.iconScroll.StopScroll3();
            this.iconScroll.StopAll();
            this.buStop1.isEnabled = false;
            this.buStop2.isEnabled = false;
            this.buStop3.isEnabled = false;
            this.gridAction.StopTurn();
            this.m_GameControl.setBtnPlayEnabled(false);
        }
        /// <summary>
        /// The play button starts a round in the BET stage; in any other stage it acts as stop-all.
        /// </summary>
        public void ButtonStart()
        {
            if (this.iGameFlag == Game09Main.FLAG.BET)
            {
                this.StartTurn();
                return;
            }
            this.AllStop();
        }
        /// <summary>
        /// Checks the balance against the total stake, sends the request (or runs testData in test
        /// mode), and starts the waiting animation before any result arrives.
        /// </summary>
        public void StartTurn()
        {
            if (!Game09Main.m_bTestMod && BasicInfo.Money < this.m_GameControl.totalBetValue)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            this.m_HistoricalInfo._bPlaying = true;
            if (!Game09Main.m_bTestMod)
            {
                // Opcode 20 followed by the per-part bet in two big-endian bytes: a bet of 300
                // gives 1 and 44.
                byte[] packet = new byte[]
                {
                20,
                (byte)(this.iBetPoint / 256),
                (byte)(this.iBetPoint % 256)
                };
                // The packet is passed by reference to ItemPanel.UseDockCard before sending, so
                // the bytes sent are whatever that call leaves.
                ItemPanel.UseDockCard(ref packet);
                // The stake is taken from the shown balance at once; the GET_POINT stage later
                // replaces the balance with the server's final value.
                BasicInfo.Money -= this.m_GameControl.totalBetValue;
                this.runBeforeResultAction();
                BasicInfo.BackEnabled = false;
                this.m_isGetResult = false;
                GameNetworkMgr.Current.send(packet);
            }
            else
            {
                // In test mode the result is handled at once, before iconScroll.Initial runs and
                // the stop buttons are enabled below.
                this.runBeforeResultAction();
                this.m_isGetResult = false;
                this.RcvGameStart(ref this.testData);
            }
            this.m_GameControl.setBtnPlayEnabled(false);
            this.m_GameControl.setBtnBetEnabled(false);
            this.iconScroll.Initial();
            if (Game09Main.m_bTestMod)
            {
                this.buStop1.isEnabled = true;
                this.buStop2.isEnabled = true;
                this.buStop3.isEnabled = true;
                this.m_GameControl.setBtnPlayEnabled(true);
                this.m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
            }
        }
        /// <summary>
        /// Resets first, then fills the bonus labels from the room data, whose field order differs
        /// from the start result: machine number (2 bytes), bonus point (4), sums 2 and 3 (1 each),
        /// bonus points 2 and 3 (3 each).
        /// </summary>
        public void rxEnterRoom(ByteArray bt)
        {
            this.reset();
            // Position 1 skips the packet's leading byte.
            bt.position = 1;
            this.m_GameControl.machineNo = ByteArray.readInt(bt, 2);
            this.textBonusPoint.text = ByteArray.readInt(bt, 4) + string.Empty;
            this.textBonusSum2.text = ByteArray.readInt(bt, 1) + string.Empty;
            this.textBonusSum3.text = ByteArray.readInt(bt, 1) + string.Empty;
            this.textBonusPoint2.text = ByteArray.readInt(bt, 3) + string.Empty;
            this.textBonusPoint3.text = ByteArray.readInt(bt, 3) + string.Empty;
            this.gridAction.Init();
            this.m_HistoricalInfo.init();
            this.m_Finger1.hide();
            this.m_Finger2.hide();
            this.m_Finger3.hide();
            SoundMgr.instance.music(SoundMgr.instance.soundBgm, 0);
            this.m_GameControl.setTxtWays("Syms.", "7");
        }
        /// <summary>
        /// j is the car start grid, i1 to i3 the reel icons and i4 the stop grid; grid and icon
        /// numbers are 1-based indexes into gridAction's iGridWin, iIconWin and iLineWin tables.
        /// </summary>
        public void runResultAction(int j, int i1, int i2, int i3, int i4, List<int> sendPointList)
        {
            int i5 = 0;
            bool car = false;
            bool bonus = false;
            bool send = false;
            bool[] icon = new bool[3];
            bool hasIcon = false;
            bool hasLine = false;
            bool hasGet = false;
            this.icon_point = 0;
            this.line_point = 0;
            this.car_point = 0;
            this.send_point = 0;
            this.bonus_point = 0;
            // Six car grids counting down from j and wrapping below 1 to 29: from j = 2 the grids
            // are 2, 1, 29, 28, 27, 26.
            if (i4 == 23)
            {
                car = true;
                for (i5 = 0; i5 < 6; i5++)
                {
                    this.carGrid[i5] = j;
                    j--;
                    if (j <= 0)
                    {
                        j = 29;
                    }
                    hasIcon = false;
                    this.carPoint[i5] = 0;
                    if (this.gridAction.iGridWin[this.carGrid[i5] - 1] == i1)
                    {
                        hasIcon = true;
                        this.carPoint[i5] += this.gridAction.iIconWin[i1 - 1] * this.iBetPoint;
                        this.carBar[i5, 0] = true;
                    }
                    else
                    {
                        this.carBar[i5, 0] = false;
                    }
                    if (this.gridAction.iGridWin[this.carGrid[i5] - 1] == i2)
                    {
                        hasIcon = true;
                        this.carPoint[i5] += this.gridAction.iIconWin[i2 - 1] * this.iBetPoint;
                        this.carBar[i5, 1] = true;
                    }
                    else
                    {
                        this.carBar[i5, 1] = false;
                    }
                    if (this.gridAction.iGridWin[this.carGrid[i5] - 1] == i3)
                    {
                        hasIcon = true;
                        this.carPoint[i5] += this.gridAction.iIconWin[i3 - 1] * this.iBetPoint;
                        this.carBar[i5, 2] = true;
                    }
                    else
                    {
                        this.carBar[i5, 2] = false;
                    }
                    if (hasIcon)
                    {
                        this.carWin[i5] = true;
                    }
                    else
                    {
                        this.carWin[i5] = false;
                    }
                }
            }
            if (i4 == 8)
            {
                send = true;
            }
            // car_point is summed on every round; on rounds without cars the arrays were cleared
            // by processResult, so it stays 0.
            for (i5 = 0; i5 < this.carPoint.Length; i5++)
            {
                this.car_point += this.carPoint[i5];
            }
            if (sendPointList != null)
            {
                for (i5 = 0; i5 < sendPointList.Count; i5++)
                {
                    this.send_point += sendPointList[i5];
                }
            }
            // Each reel icon equal to the stop grid's value in iGridWin adds its iIconWin value
            // times the bet.
            if (this.gridAction.iGridWin[i4 - 1] == i1)
            {
                icon[0] = true;
                hasIcon = true;
                this.icon_point += this.gridAction.iIconWin[i1 - 1] * this.iBetPoint;
            }
            if (this.gridAction.iGridWin[i4 - 1] == i2)
            {
                icon[1] = true;
                hasIcon = true;
                this.icon_point += this.gridAction.iIconWin[i2 - 1] * this.iBetPoint;
            }
            if (this.gridAction.iGridWin[i4 - 1] == i3)
            {
                icon[2] = true;
                hasIcon = true;
                this.icon_point += this.gridAction.iIconWin[i3 - 1] * this.iBetPoint;
            }
            // Three equal icons give a line win of iLineWin for that icon times the bet.
            if (i1 == i2 && i2 == i3)
            {
                hasLine = true;
                this.line_point = this.gridAction.iLineWin[i1 - 1];
                this.line_point = this.gridAction.iLineWin[i1 - 1] * this.iBetPoint;
                // Bonus is possible for icon 1, for icon 4 when the shown sum 2 is at least 2, or
                // for icon 7 when the shown sum 3 is at least 2; those labels still show the
                // values from before this round.
                if (i1 == 1 || (i1 == 4 && int.Parse(this.textBonusSum2.text) >= 2) || (i1 == 7 && int.Parse(this.textBonusSum3.text) >= 2))
                {
                    // Icon 1 also needs stop grid 1; without it no bonus is paid.
                    if (i1 == 1 && i4 != 1)
                    {
                        hasGet = false;
                        this.bonus_point = 0;
                    }
                    else
                    {
                        hasGet = true;
                        bonus = true;
                        this.bonus_point = this.iWinPoint - this.icon_point - this.line_point - this.send_point - this.car_point;
                        // A remainder of zero or less, or one above the shown pool, is replaced by
                        // the pool: with 3800 left and a pool of 3000, 3000 is paid.
                        if (i1 == 1)
                        {
                            if (this.bonus_point <= 0 || this.bonus_point > int.Parse(this.textBonusPoint.text))
                            {
                                this.bonus_point = int.Parse(this.textBonusPoint.text);
                            }
                        }
                        else if (i1 == 4)
                        {
                            if (this.bonus_point <= 0 || this.bonus_point > int.Parse(this.textBonusPoint2.text))
                            {
                                this.bonus_point = int.Parse(this.textBonusPoint2.text);
                            }
                        }
                        else if (i1 == 7)
                        {
                            if (this.bonus_point <= 0 || this.bonus_point > int.Parse(this.textBonusPoint3.text))
                            {
                                this.bonus_point = int.Parse(this.textBonusPoint3.text);
                            }
                        }
                    }
                }
                else
                {
                    hasGet = false;
                    this.bonus_point = 0;
                }
            }
            else
            {
                hasLine = false;
                hasGet = false;
                this.line_point = 0;
                this.bonus_point = 0;
            }
            // Starts the turn animation and the reel stop at the result icons, then sets GOING so
            // that tick picks the stages that follow.
            this.gridAction.SetTurnAction(i4, hasIcon, this.icon_point, icon, hasLine, this.line_point, hasGet, i1, this.bonus_point, bonus, send, car);
            this.iconScroll.StartGame(i1, i2, i3);
            this.iGameFlag = Game09Main.FLAG.GOING;
        }
        /// <summary>
        /// Starts the spin before the server replies; runResultAction later sets the real stop.
        /// </summary>
        public void runBeforeResultAction()
        {
            this.gridAction.SetBeforResultAction();
            this.iconScroll.RunBeforeResult();
            this.iGameFlag = Game09Main.FLAG.GOING;
        }
        /// <summary>
        /// Sends a one-byte packet with opcode 45.
        /// </summary>
        public void txJPEnd()
        {
            byte[] data = new byte[]
            {
            45
            };
            GameNetworkMgr.Current.send(data);
        }
        /// <summary>
        /// Setting IsBonus makes the next ResetGame record the round as a bonus in history.
        /// </summary>
        public void showBouns(int style)
        {
            this.IsBonus = true;
            SoundMgr.instance.stop(0);
            SoundMgr.instance.music(SoundMgr.instance.soundCoinFall, 0);
            this.bounsPanel.GetComponent<BounsLayer>().setStyle(style);
            this.bounsPanel.SetActive(true);
        }
        /// <summary>
        /// Swaps the coin music back to the background music and hides the panel.
        /// </summary>
        public void hideBouns()
        {
            SoundMgr.instance.stop(0);
            SoundMgr.instance.music(SoundMgr.instance.soundBgm, 0);
            this.bounsPanel.SetActive(false);
        }
        /// <summary>
        /// Clears the static cache so m_instance searches again instead of returning a destroyed
        /// object.
        /// </summary>
        private void OnDestroy()
        {
            Game09Main._instance = null;
        }
    }
}
