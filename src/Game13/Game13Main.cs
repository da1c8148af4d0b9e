/*
 * Runs one betting game screen round by round: the player places bets, starts a run, picks cards
 * and gets a win result, with buttons, labels and sounds updated at each step. Outside test mode,
 * the button handlers send one-byte requests through Game13.SendMessage, and recvFromServerBet,
 * startRun and recvFromServerIsBingo are then called with the replies. In test mode the handlers
 * call those methods directly with local values. The expected order is bet (repeatable), play,
 * result, then goNextRun to reset. Other components reach the shared instance through the static
 * GetInstance.
 */
using UnityEngine;

namespace Game13
{
    public class Game13Main : MonoBehaviour
    {
        /// <summary>
        /// Ceiling for the running total bet: once a confirmed total reaches it, the bet button
        /// becomes unclickable for the rest of the round.
        /// </summary>
        private const int MAX_BET = 1000;

        /// <summary>
        /// Inspector switch for the frame-counted autoplay script in Update.
        /// </summary>
        public bool m_bAutoPlay = false;
        /// <summary>
        /// Only goNextRun sets this, so automatic play starts after the first finished round.
        /// </summary>
        private bool m_bAutoPlayRun;
        /// <summary>
        /// When true, Awake applies m_nFps as the target frame rate, which also sets the pace of
        /// the frame-counted autoplay.
        /// </summary>
        public bool m_bSetFps = false;
        public int m_nFps = 30;

        public enum eBingoType
        {
            eNoWin,
            eGetMoney,
            eGetCard,
        };
        public eBingoType m_eBingoType = eBingoType.eNoWin;

        private static Game13Main m_Instance = null;

        private GameObject m_goPaper;
        private int m_nFeedbackMoney = 0;
        public int m_nTotalBet = 0;
        private UILabel m_txtFeedbackMoney;
        private UILabel m_txtTotalBet;
        public UIButton m_btnBet;
        public UIButton m_btnPlay;

        /// <summary>
        /// Index into m_nGiftType from the win result; recvFromServerIsBingo uses it to pick the
        /// payout multiplier.
        /// </summary>
        public int m_nLine = 0; // gift type line

        /// <summary>
        /// Test mode passes these defaults to startRun; outside test mode startRun replaces them
        /// with the missions it is given.
        /// </summary>
        public int[] m_nMission = new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2 };
        /// <summary>
        /// Payout multiplier per line; each bet confirmation replaces the whole array.
        /// </summary>
        public int[] m_nGiftType = new int[] { 3, 1, 8, 20, 2, 31, 6 };

        private AudioSource m_soundBG;
        public AudioSource m_soundStart;
        private AudioSource m_soundBingo;

        /// <summary>
        /// Returns the cached instance and falls back to a scene search when Awake has not run yet
        /// or OnDestroy has cleared it; it can still be null if no such component exists.
        /// </summary>
        public static Game13Main GetInstance
        {
            get
            {
                if (null == m_Instance)
                {
                    Game13Main instance = GameObject.FindObjectOfType(typeof(Game13Main)) as Game13Main;
                    if (instance != null)
                    {
                        m_Instance = instance;
                    }
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            if (m_bSetFps)
            {
                Application.targetFrameRate = m_nFps;
            }

            m_Instance = this;

            // Lookups use fixed scene paths; if Texts or Buttons is missing, the chained calls
            // below throw a NullReferenceException, so the hierarchy must match these names.
            m_goPaper = GameObject.Find("Game13/GameRoot/Paper");

            GameObject textsObject = GameObject.Find("Game13/GameRoot/Texts");
            m_txtFeedbackMoney = textsObject.transform.FindChild("txtFeedbackMoney").gameObject.GetComponent<UILabel>();
            m_txtTotalBet = textsObject.transform.FindChild("txtTotalBet").gameObject.GetComponent<UILabel>();

            GameObject buttonsObject = GameObject.Find("Game13/GameRoot/Buttons");
            m_btnBet = buttonsObject.transform.FindChild("btnBet").gameObject.GetComponent<UIButton>();
            m_btnPlay = buttonsObject.transform.FindChild("btnPlay").gameObject.GetComponent<UIButton>();

            // 請先下注
            m_btnPlay.isEnabled = false;

            // Counters start at zero so the labels match the state before any bet confirmation.
            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nFeedbackMoney = 0;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
        }

        void Start()
        {
            // Test mode initialises right away and seeds 2180 of feedback money, enough for 21
            // local bets of 100 (2180 − 2100 = 80, below the 100 minimum).
            if (Game13.bTestMode)
            {
                this.initial();

                m_nTotalBet = 0;
                m_txtTotalBet.text = m_nTotalBet.ToString();
                m_nFeedbackMoney = 2180;
                m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
            }
        }

        /// <summary>
        /// Both buttons share this click target, which dispatches on the GameObject name; renaming
        /// btnPlay or btnBet in the scene disconnects them without any error.
        /// </summary>
        public void onButtonClick(GameObject obj)
        {
            switch (obj.name)
            {
                case "btnPlay":
                    this.onPlayClick();
                    break;
                case "btnBet":
                    this.onBetClick();
                    break;
            }
        }

        /// <summary>
        /// Returns the screen to the pre-bet state. Outside test mode it also re-enables the lobby
        /// back action and starts looping background music. The back-click flag is cleared last, so
        /// onPlayClick is no longer blocked.
        /// </summary>
        public void initial()
        {
            m_goPaper.SetActive(true);

            // 請先下注
            m_btnPlay.isEnabled = false;

            m_btnBet.isEnabled = true;
            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();

            PokeBox.GetInstance.reset();
            GiftBox.GetInstance.reset();

            if (!Game13.bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = true;
                // The looping handle is kept so OnDestroy can stop it.
                m_soundBG = SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BG), true, SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,false);
            }

            Game13.GetInstance.m_bIsBackClick = false;
        }

        /// <summary>
        /// Stops each kept sound handle and drops the static reference, so GetInstance falls back
        /// to a scene search afterwards.
        /// </summary>
        void OnDestroy()
        {
            if(m_soundBG!=null)
            {
                m_soundBG.Stop();
                m_soundBG = null;
            }
            if (m_soundStart != null)
            {
                m_soundStart.Stop();
                m_soundStart = null;
            }
            if (m_soundBingo != null)
            {
                m_soundBingo.Stop();
                m_soundBingo = null;
            }
            m_Instance = null;
        }


        /// <summary>
        /// Updates only the feedback money and its label; bet and button state stay as they are.
        /// </summary>
        public void setFeedback(int money)
        {
            m_nFeedbackMoney = money;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();
        }

        #region interface

        // 下注後收到server回來的確認
        public void recvFromServerBet(int totalBet, int[] giftType, int feedback)
        {
            // Totals from the reply overwrite the local values; nothing is added to them.
            m_nTotalBet = totalBet;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nGiftType = giftType;
            m_nFeedbackMoney = feedback;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();

            // A confirmed bet is what allows the run to start.
            m_btnPlay.isEnabled = true;

            if (!Game13.bTestMode)
            {
                // Back navigation stays off from the first confirmed bet until goNextRun or
                // initial turns it back on.
                Lobby.BasicInfo.BackEnabled = false;
            }

            // Restores the enabled guard that onBetClick cleared when sending. Below MAX_BET more
            // bets are allowed: a total of 900 keeps betting open, while 1000 makes the button
            // unclickable.
            if (totalBet < MAX_BET)
            {
                m_btnBet.enabled = true;
            }
            else
            {
                m_btnBet.enabled = true;
                m_btnBet.isEnabled = false;
            }

            // Called last, after the new totals and gift types are stored.
            GiftBox.GetInstance.setGift();

            return;
        }


        // 按下啟動後server回來暗牌
        public void startRun(int[] missions)
        {
            // Stores the missions, hides the paper cover and lets PokeBox accept card picks.
            m_nMission = missions;
            m_goPaper.SetActive(false);

            PokeBox.GetInstance.m_bCanPoke = true;
            // Kept in m_soundStart so OnDestroy can stop it.
            m_soundStart = SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.START), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

        }

        // 輪盤跑完後送server判斷是否有中獎
        public void recvFromServerIsBingo(eBingoType bingoType, int line)
        {
            // Line and type are stored before branching.
            m_nLine = line;
            m_eBingoType = bingoType;

            switch (bingoType)
            {
                case eBingoType.eNoWin:
                    {
                        // 沒中獎
                        SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.NO_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
                        GiftBox.GetInstance.play();
                    }
                    break;
                case eBingoType.eGetMoney:
                    {
                        m_soundBingo = SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
                        // 中獎有回饋金獎勵
                        int nReward = GetInstance.m_nTotalBet * GetInstance.m_nGiftType[m_nLine];
                        // The message box shows two system strings followed by the reward amount.
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(247) + " " + Utility.RentetiaUtility.GetSystemMsg(252) + " " + nReward, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                        GiftBox.GetInstance.play();
                    }
                    break;
                case eBingoType.eGetCard:
                    {
                        m_soundBingo = SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
                        GiftBox.GetInstance.play();
                    }
                    break;
            }
        }

        // 準備跑下一輪
        public void goNextRun()
        {
            // Ends a round: asks MissionAchieveNetwork to check event status, then returns the
            // buttons, total bet, paper cover and both boxes to the pre-bet state like initial.
            // Unlike initial, it does not restart the background music.
            MissionAchieveNetwork.CheckEventStatus();

            m_btnPlay.isEnabled = false;
            m_btnBet.isEnabled = true;
            m_nTotalBet = 0;
            m_txtTotalBet.text = m_nTotalBet.ToString();

            m_goPaper.SetActive(true);

            PokeBox.GetInstance.reset();
            GiftBox.GetInstance.reset();

            if (!Game13.bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = true;
            }

            // Arms Update's frame script for one more automatic round.
            if (m_bAutoPlay)
            {
                m_bAutoPlayRun = true;
            }
        }
        #endregion

        #region button event
        public void onPlayClick()
        {
            // Refuses while the play button component is disabled or a back click is pending.
            if (!m_btnPlay.enabled || Game13.GetInstance.m_bIsBackClick)
                return;

            if (!Game13.bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = false;
            }

            SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BUTTON_START), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound,false);
            // Outside test mode, sends opcode 2 and waits for startRun to be called with the
            // reply; test mode starts at once with the stored missions.
            if (!Game13.bTestMode)
            {
                byte[] data = new byte[1];
                data[0] = 2;
                Game13.SendMessage(data);
            }
            else
            {
                this.startRun(m_nMission);
            }

            // Bet and play both stay unclickable until goNextRun. The bet component flag is left
            // on, so later restoring isEnabled is enough to reopen it.
            m_btnBet.enabled = true;
            m_btnBet.isEnabled = false;
            m_btnPlay.isEnabled = false;
        }

        public void onBetClick()
        {
            // enabled works as an in-flight guard. It is cleared when a bet is sent and set again
            // by the bet confirmation, so repeated clicks send no duplicate bets.
            if (!m_btnBet.enabled)
                return;

            SoundPlayer.PlaySound((AudioClip)Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.BUTTON_BET), false, SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound,false);
            if (!Game13.bTestMode)
            {
                // Level 0 accounts get a message box and no bet is sent.
                if (Lobby.BasicInfo.Level == 0)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(331), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return;
                }

                // Each bet costs 100 of feedback money; with less than that, a message is shown
                // and nothing is sent.
                if (m_nFeedbackMoney < 100)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102023), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return;
                }
                byte[] data = new byte[1];
                data[0] = 1;
                // Opcode 1 requests a bet; play uses opcode 2.
                Game13.SendMessage(data);

                m_btnBet.enabled = false;
            }
            else
            {
                // for test server用
                int[] type = new int[] { 3, 1, 8, 20, 2, 31, 6 };

                if (m_nFeedbackMoney < 100)
                {
                    Debug.Log("回饋金不足");
                    return;
                }
                m_btnBet.enabled = false;
                this.recvFromServerBetTest(m_nTotalBet + 100, type, m_nFeedbackMoney - 100);
            }
        }
        #endregion

        /// <summary>
        /// Counts frames while armed. Frame 10 bets, 100 plays, 130, 160 and 190 click the three
        /// poke objects, and 200 resets the counter and disarms. At 30 fps, one round of input
        /// takes about 6.7 seconds.
        /// </summary>
        void Update()
        {
            if (m_bAutoPlay && m_bAutoPlayRun)
            {
                autoCount++;
                if (autoCount == 10)
                {
                    this.onBetClick();
                }
                else if (autoCount == 100)
                {
                    onPlayClick();
                }
                else if (autoCount == 130)
                {
                    PokeBox.GetInstance.onButtonClick(poke1);
                }
                else if (autoCount == 160)
                {
                    PokeBox.GetInstance.onButtonClick(poke2);
                }
                else if (autoCount == 190)
                {
                    PokeBox.GetInstance.onButtonClick(poke3);
                }
                else if (autoCount == 200)
                {
                    autoCount = 0;
                    m_bAutoPlayRun = false;
                }
            }
        }

        #region for test

        /// <summary>
        /// Inspector-assigned card objects that autoplay clicks through PokeBox.
        /// </summary>
        public GameObject poke1;
        public GameObject poke2;
        public GameObject poke3;
        private int autoCount = 0;
        // 下注後收到server回來的確認
        public void recvFromServerBetTest(int totalBet, int[] giftType, int feedback)
        {
            // Same steps as recvFromServerBet, except the lobby back setting is left untouched;
            // used for local test bets.
            m_nTotalBet = totalBet;
            m_txtTotalBet.text = m_nTotalBet.ToString();
            m_nGiftType = giftType;
            m_nFeedbackMoney = feedback;
            m_txtFeedbackMoney.text = m_nFeedbackMoney.ToString();

            m_btnPlay.isEnabled = true;

            if (totalBet < MAX_BET)
            {
                m_btnBet.enabled = true;
            }
            else
            {
                m_btnBet.enabled = true;
                m_btnBet.isEnabled = false;
            }

            GiftBox.GetInstance.setGift();
        }

        #endregion
    }
}
