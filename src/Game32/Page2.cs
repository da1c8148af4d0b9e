/*
 * Runs a double-or-nothing round screen. ReSet plays an intro animation and a round label. The
 * player then picks left or right: the pick is sent as one byte over the network and further picks
 * are locked for three seconds. The result comes back through SetServerRateResul, or straight away
 * in test mode, and either doubles the shared current win or sets it to zero. ShowStateState stops
 * the coin animation and publishes the win. PlayPage2RateResult then either shows yes/no buttons
 * or fades the panel out, collects the money and deactivates the page; OnYes starts another round
 * and OnNo cashes out.
 */
using UnityEngine;
using System.Collections;

namespace Game32
{
    //=========================================
    // 하이로우게임
    //=========================================
    public class Game32Page2 : MonoBehaviour
    {
        /// <summary>
        /// ReSet sets its alpha to 1, and AlphaDes fades it to 0 before the page is hidden.
        /// </summary>
        private UIPanel mainPanel;

        /// <summary>
        /// Index 0 is yes and 1 is no; YNShowBtn always shows or hides both together.
        /// </summary>
        private GameObject[] btnObjs = new GameObject[2];//yes, no
        /// <summary>
        /// Each entry pairs with the LRBtnSptites entry at the same index, and ShowBtnState keeps
        /// one of each pair visible.
        /// </summary>
        private UIButton[] LRBtns = new UIButton[2];//left,right
        private UISprite[] LRBtnSptites = new UISprite[2];
        /// <summary>
        /// Indices 0 to 4 are the letter sprites, 5 is the tens digit and 6 the units digit;
        /// SetRound writes only 5 and 6, and the reveal loops show them in index order.
        /// </summary>
        private UISprite[] roundnum = new UISprite[7];
        private GSpriteAniCtrl coin;

        private GameObject BackBG3;
        private GameObject BackBG4;

        /// <summary>
        /// Looping coin sound for one round; the null checks before playing keep a second loop from
        /// stacking, and ShowStateState or SetLoopSound stop it and clear the reference.
        /// </summary>
        private AudioSource coinSound = null;

        [HideInInspector]
        public AudioSource kissSound = null;
        [HideInInspector]
        public AudioSource laughingSound = null;

        private GameObject guessCoin;

        private UILabel WinBetTop;      //win
        private UILabel WinBet;         //win

        /// <summary>
        /// True means left and false means right; serverRateResult compares it with the result.
        /// </summary>
        private bool bPlayerSelect;     //플레이어가 누른값
        /// <summary>
        /// Set by serverRateResult and read later by PlayPage2RateResult, once the coin has
        /// stopped.
        /// </summary>
        private bool bPlayerWin = false;

        /// <summary>
        /// Rounds played since ReSet; it is incremented before each SetRound, so the first round
        /// shows 1.
        /// </summary>
        private int playRouneNum = 0;

        /// <summary>
        /// Input lock in seconds, measured with realtimeSinceStartup so time scaling does not
        /// stretch it; lockTime holds the time of the last accepted pick.
        /// </summary>
        float fMAX_LOCK_TIME = 3.0f;
        float lockTime;
        //FlopAni
        FlopAni ScoreBG;

        void Awake()
        {
            mainPanel = gameObject.GetComponent<UIPanel>();
            InitPage2();
        }

        // Use this for initialization
        void Start()
        {
            // Backdating lockTime by the full lock means the first pick is accepted at once: the
            // elapsed time is already at least 3.0, so the "< 3" check in OnLSelect/OnRSelect
            // fails.
            lockTime = Time.realtimeSinceStartup - fMAX_LOCK_TIME;
        }

        // Update is called once per frame
        void Update()
        {
            // Update only runs while enabled, which the select handlers turn on. For example, a
            // pick at t=10.0 restores both buttons at the first frame after t=13.0, then Update
            // switches itself off.
            if ((Time.realtimeSinceStartup - lockTime) > fMAX_LOCK_TIME)
            {
                ShowBtnState(true, 0);
                enabled = false;
            }
        }

        void InitPage2()
        {
            // Paths are relative to this object; a missing child makes GetComponent throw here at
            // Awake.
            ScoreBG = gameObject.transform.FindChild("ScoreBG").GetComponent<FlopAni>();
            ScoreBG.Init();
            //round
            roundnum[0] = gameObject.transform.Find("ScoreBG/R").GetComponent<UISprite>();
            roundnum[1] = gameObject.transform.Find("ScoreBG/O").GetComponent<UISprite>();
            roundnum[2] = gameObject.transform.Find("ScoreBG/U").GetComponent<UISprite>();
            roundnum[3] = gameObject.transform.Find("ScoreBG/N").GetComponent<UISprite>();
            roundnum[4] = gameObject.transform.Find("ScoreBG/D").GetComponent<UISprite>();
            roundnum[5] = gameObject.transform.Find("ScoreBG/num2").GetComponent<UISprite>();
            roundnum[6] = gameObject.transform.Find("ScoreBG/num").GetComponent<UISprite>();
            coin = gameObject.transform.Find("ScoreBG/coin").GetComponent<GSpriteAniCtrl>();
            guessCoin = gameObject.transform.Find("ScoreBG/guessCoin").gameObject;

            btnObjs[0] = gameObject.transform.Find("ScoreBG/yes").gameObject;
            btnObjs[1] = gameObject.transform.Find("ScoreBG/no").gameObject;

            LRBtns[0] = gameObject.transform.Find("ScoreBG/LSelect").GetComponent<UIButton>();
            LRBtns[1] = gameObject.transform.Find("ScoreBG/RSelect").GetComponent<UIButton>();


            LRBtnSptites[0] = gameObject.transform.Find("ScoreBG/LSelectF").GetComponent<UISprite>();
            LRBtnSptites[1] = gameObject.transform.Find("ScoreBG/RSelectF").GetComponent<UISprite>();

            BackBG3 = gameObject.transform.Find("BG/BackBG3").gameObject;
            BackBG4 = gameObject.transform.Find("BG/BackBG4").gameObject;

            WinBetTop = gameObject.transform.Find("inside/Text/WinBetTop").GetComponent<UILabel>();
            WinBet = gameObject.transform.Find("inside/Text/WinNumber").GetComponent<UILabel>();

            // Starts with both select buttons active and their frame sprites hidden.
            ShowBtnState(true, 0);
        }

        //////////////////////////////////////////////////////////////////////////
        //버튼 활성화 비활성화 for. left,right
        public void ShowBtnState(bool bEnable, int nWhere)//0 default, 1 left, 2 right
        {
            // nWhere 0 applies bEnable to both sides; 1 or 2 applies it only to index nWhere-1.
            // For example, (false, 1) hides the left button and shows LSelectF, while the right
            // button stays visible with isEnabled false.
            for (int i = 0; i < 2; ++i)
            {
                if (nWhere == 0)
                {
                    LRBtns[i].gameObject.SetActive(bEnable);
                    LRBtnSptites[i].gameObject.SetActive(!bEnable);
                }
                else
                    if (nWhere == (i + 1))
                    {
                        LRBtns[i].gameObject.SetActive(bEnable);
                        LRBtnSptites[i].gameObject.SetActive(!bEnable);
                    }
                    else if (nWhere != (i + 1))
                    {
                        LRBtns[i].gameObject.SetActive(true);
                        // ShowBtnState(true, 0) only sets active state, so this isEnabled=false
                        // stays until LRBtnEnable(true) runs at the next round start.
                        LRBtns[i].isEnabled = false;
                        LRBtnSptites[i].gameObject.SetActive(false);
                    }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //리셋
        public void ReSet()
        {
            // The shown round number depends on playRouneNum being 0 here, before PlayPage2
            // increments it to 1.
            guessCoin.SetActive(true);

            mainPanel.alpha = 1;
            // SetRound(1) also hides all seven round sprites, so the intro animation starts with
            // an empty label.
            SetRound(1);
            playRouneNum = 0;

            // Hosted on CoroutineMgr rather than this component, so the coroutine does not depend
            // on this object's active state.
            CoroutineMgr.Instangce.StartCoroutine(PlayPage2());

            BackBG3.SetActive(false);
            BackBG4.SetActive(false);

            // Both labels start from the shared current win; only WinBetTop changes the moment a
            // result arrives.
            WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();
            WinBet.text = Game32Main.GetInstance.currentWin.ToString();// playCoin (start coin for this round)
        }

        //////////////////////////////////////////////////////////////////////////
        //글로벌 버튼
        public void OnYes()
        {
            // Continue: hide the win backdrop, stop the kiss sound and start the next round.
            BackBG4.SetActive(false);
            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }
            CoroutineMgr.Instangce.StartCoroutine(PlayPage2RePlay());
        }

        public void OnNo()
        {
            BackBG4.SetActive(false);
            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }

            // At least three rounds with languageCode 18 shows a share prompt; PlayPage2Win is
            // started in either case, so cashing out goes on behind the box.
            if (Utility.RentetiaUtility.languageCode == 18 && playRouneNum >= 3) //español 
            {
                string Sharetext = Utility.RentetiaUtility.GetSystemMsg(25355);
                UIMsgBox.Show(Sharetext, XMain.instance.OnClickFBShare, UIMsgBox.ResetOKText, MsgBoxType.MsgBoxType_OkCancel);
                UIMsgBox.ChangeOKText("Share", true);
            }
            CoroutineMgr.Instangce.StartCoroutine(PlayPage2Win());
        }

        public void OnLSelect()
        {
            // The click sound plays even when the lock rejects the pick.
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(9), false);

            // Ignores picks made within fMAX_LOCK_TIME of the last accepted one.
            if ((Time.realtimeSinceStartup - lockTime) < fMAX_LOCK_TIME)
                return;

            // Turns Update back on so it can restore the buttons once the lock expires.
            enabled = true;
            lockTime = Time.realtimeSinceStartup;

            ShowBtnState(false, 1);

            bPlayerSelect = true;

            // The real result arrives later through SetServerRateResul.
            sendData(true);

            // In test mode the result is always true, so left always wins and right always loses.
            if (Game32Root.bTestMode)
            {
                CoroutineMgr.Instangce.StartCoroutine(serverRateResult(true));
            }
        }

        public void OnRSelect()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(9), false);

            if ((Time.realtimeSinceStartup - lockTime) < fMAX_LOCK_TIME)
                return;

            enabled = true;
            lockTime = Time.realtimeSinceStartup;

            ShowBtnState(false, 2);

            bPlayerSelect = false;

            sendData(false);

            // Same fixed true result as the left handler, which here counts as a loss.
            if (Game32Root.bTestMode)
            {
                CoroutineMgr.Instangce.StartCoroutine(serverRateResult(true));
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public void SetServerRateResul(bool bResult)
        {
            // Entry point for the network result; each call starts its own result coroutine.
            CoroutineMgr.Instangce.StartCoroutine(serverRateResult(bResult));
        }

        //////////////////////////////////////////////////////////////////////////
        IEnumerator serverRateResult(bool bResult)
        {
            // A matching result doubles the win (500 becomes 1000), while WinBet only catches up
            // after the coin stops.
            if (bResult == bPlayerSelect)
            {
                Game32Main.GetInstance.currentWin *= 2;
                WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();//when user selected the rate, top win was double

                // The stop frame depends only on the result: true stops at 1 and false at 7,
                // because the mapping is reversed in the loss branch.
                if (!bPlayerSelect)
                    coin.nStopAt = 7;
                else
                    coin.nStopAt = 1;

                bPlayerWin = true;

                CoroutineMgr.Instangce.StartCoroutine(ShowStateState());
            }
            else
            {
                // A wrong pick loses everything, and the loss path in PlayPage2RateResult then
                // ends the game.
                Game32Main.GetInstance.currentWin = 0;
                WinBetTop.text = Game32Main.GetInstance.currentWin.ToString();

                if (bPlayerSelect)
                    coin.nStopAt = 7;
                else
                    coin.nStopAt = 1;

                bPlayerWin = false;

                CoroutineMgr.Instangce.StartCoroutine(ShowStateState());
            }


            yield return null;
        }

        //////////////////////////////////////////////////////////////////////////
        IEnumerator ShowStateState()
        {
            // Waits 0.7 s, asks the coin to halt at nStopAt, then polls each frame until it
            // reports inactive.
            yield return new WaitForSeconds(0.7f);
            coin.bStopAtOnce = true;
            while (coin.mActive)
                yield return new WaitForEndOfFrame();
            if (coinSound != null)
            {
                coinSound.Stop();
                coinSound = null;
            }

            yield return new WaitForSeconds(0.5f);
            WinBet.text = Game32Main.GetInstance.currentWin.ToString();
            // Hands the final amount to the score manager before the win/loss presentation.
            Game32Root.GetInstance.cGameControlMgr.scoreValue = Game32Main.GetInstance.currentWin;

            CoroutineMgr.Instangce.StartCoroutine(PlayPage2RateResult());

        }

        /// <summary>
        /// One-byte message; left and right send different values.
        /// </summary>
        public void sendData(bool playerSelect)
        {
            byte[] sendData = new byte[1];

            if (playerSelect)
                sendData[0] = 23;//0x17
            else
                sendData[0] = 24;//0x18

            GameNetworkMgr.Current.send(sendData);
        }

        /// <summary>
        /// Stops all three sounds and nulls each reference, so the null checks elsewhere will start
        /// fresh ones.
        /// </summary>
        public void SetLoopSound()
        {
            if (laughingSound != null)
            {
                laughingSound.Stop();
                laughingSound = null;
            }

            if (kissSound != null)
            {
                kissSound.Stop();
                kissSound = null;
            }

            if (coinSound != null)
            {
                coinSound.Stop();
                coinSound = null;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // Play Page 2 의 라운드 수를 바꾼다.
        void SetRound(int n)
        {
            // A one-digit round hides the tens sprite by disabling it rather than deactivating it;
            // for 12, the tens sprite is "round_1" and the units sprite "round_2".
            if (n < 10)
            {
                roundnum[6].spriteName = "round_" + n.ToString();
                roundnum[5].enabled = false;
            }
            else
            {
                roundnum[5].enabled = true;
                roundnum[5].spriteName = "round_" + (n / 10).ToString();
                roundnum[6].spriteName = "round_" + (n % 10).ToString();
            }

            // Round 1 hides every round sprite; the reveal loops switch them back on one by one.
            if (n == 1)
            {
                for (int i = 0; i < roundnum.Length; i++)
                {
                    roundnum[i].gameObject.SetActive(false);
                }
            }
        }

        void YNShowBtn(bool bShow)
        {
            for (int i = 0; i < btnObjs.Length; ++i)
                btnObjs[i].SetActive(bShow);
        }

        void LRBtnEnable(bool bEnable)
        {
            for (int i = 0; i < LRBtns.Length; ++i)
                LRBtns[i].isEnabled = bEnable;
        }

        IEnumerator PlayPage2()
        {
            // Waits one frame, then locks yes/no and the select buttons while ScoreBG animates,
            // polling every 0.1 s.
            yield return null;

            YNShowBtn(false);
            LRBtnEnable(false);

            ScoreBG.enabled = true;
            ScoreBG.AniPlay();
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false);

            while (ScoreBG.isAnimationPlay)
                yield return new WaitForSeconds(0.1f);

            SetRound(++playRouneNum);

            guessCoin.SetActive(false);
            // Started on this component, unlike the other coroutines, so deactivating the object
            // would stop it.
            StartCoroutine(PlayRoundNum());
        }

        IEnumerator PlayRoundNum()
        {
            // Seven sprites 0.15 s apart take about 1.05 s before the coin starts.
            for (int i = 0; i < roundnum.Length; ++i)
            {
                roundnum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.15f);
            }

            if (coinSound == null)
            {
                coinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), true);
            }
            coin.Reset();
            coin.PlayAni();

            // Picks become clickable only after the coin animation has started.
            LRBtnEnable(true);
        }

        //on left, right select
        IEnumerator PlayPage2RateResult()
        {
            yield return new WaitForSeconds(1f);
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false);

            if (bPlayerWin)
            {
                // Checked after doubling: 600,000 becomes 1,200,000 and cashes out automatically,
                // while exactly 1,000,000 still offers yes/no.
                if (Game32Main.GetInstance.currentWin > 1000000)
                {
                    kissSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(23), false);//키스
                    BackBG4.SetActive(true);
                    yield return new WaitForSeconds(2.0f);
                    // The page switch is requested before this panel finishes fading.
                    Game32Root.ChangePage(0, false);

                    // AlphaDes takes 0.05 per frame and clamps at 0, so the loop always ends,
                    // after about 20 frames from 1.
                    while (mainPanel.alpha != 0)
                    {
                        AlphaDes();
                        yield return new WaitForEndOfFrame();
                    }

                    Game32Main.GetInstance.OnGetMoney();

                    // The coroutine keeps running after this because it is hosted on CoroutineMgr,
                    // which lets the laugh play afterwards.
                    gameObject.SetActive(false);

                    //laughSound            
                    yield return new WaitForSeconds(2.0f);
                    laughingSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(35), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    ScoreBG.Reset();
                }
                else
                {
                    kissSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(23), false);//키스
                    BackBG4.SetActive(true);

                    // Net effect: select buttons disabled and yes/no visible, waiting for OnYes or
                    // OnNo.
                    LRBtnEnable(false);
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false);
                    YNShowBtn(false);

                    ScoreBG.enabled = true;
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false);
                    YNShowBtn(true);
                }

                // Takes a screenshot for sharing under the same condition that OnNo later uses for
                // its prompt.
                if (Utility.RentetiaUtility.languageCode == 18 && playRouneNum >= 3) //español
                {
                    string filename = Utility.RentetiaUtility.GetFBShareFileName(32);
                    filename = Utility.RentetiaUtility.GetDocFileName(filename);
                    Application.CaptureScreenshot(filename);
                }
            }
            else
            {
                // Loss path: shows the loss backdrop, then fades out and collects just like the
                // automatic cash-out.
                ScoreBG.Reset();
                BackBG3.SetActive(true);
                yield return new WaitForSeconds(2.0f);
                Game32Root.ChangePage(0, false);

                while (mainPanel.alpha != 0)
                {
                    AlphaDes();
                    yield return new WaitForEndOfFrame();
                }

                Game32Main.GetInstance.OnGetMoney();

                gameObject.SetActive(false);
            }
        }

        void AlphaDes()
        {
            // Clamping keeps alpha at exactly 0, which the fade loops' "!= 0" exit test needs.
            mainPanel.alpha -= 0.05f;
            if (mainPanel.alpha <= 0)
                mainPanel.alpha = 0;
        }


        IEnumerator PlayPage2RePlay()
        {
            // Replay skips the ScoreBG intro and only redraws the round label with the incremented
            // count.
            YNShowBtn(false);

            for (int i = 0; i < roundnum.Length; ++i)
            {
                roundnum[i].gameObject.SetActive(false);
            }

            SetRound(++playRouneNum);

            // The short wait lets the hidden sprites update before the staggered reveal.
            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < roundnum.Length; ++i)
            {
                roundnum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.15f);
            }

            if (coinSound == null)
            {
                coinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), true);
            }
            coin.Reset();
            coin.PlayAni();

            LRBtnEnable(true);
        }

        IEnumerator PlayPage2Win()
        {
            // Cash out: the laugh starts right away, the panel fades, OnGetMoney collects the win
            // and the page is deactivated.
            YNShowBtn(false);

            ScoreBG.Reset();
            laughingSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(35), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            yield return new WaitForSeconds(0.1f);
            Game32Root.ChangePage(0, false);

            while (mainPanel.alpha != 0)
            {
                AlphaDes();
                yield return new WaitForEndOfFrame();
            }

            Game32Main.GetInstance.OnGetMoney();
            gameObject.SetActive(false);
        }
    }
}
