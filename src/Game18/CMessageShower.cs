/*
 * Drives the prompt sprites of one card game screen as a small state machine. initMessageShower
 * takes existing sprites from under Game18Main's object, moves them under this object and hides
 * them, and builds the reward word display from a prefab. Most toState methods first call reset,
 * which hides everything and sets m_iCount to 120; they then show the sprites for that step and
 * set m_iCurrentState. tick is called repeatedly and blinks or times out the current prompt
 * according to that state, doing real work only on every second call. initMessageShower must run
 * before any other method, because the others use the fields it fills.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game18
{
    public class CMessageShower : MonoBehaviour
    {
        public Game18Main m_mother;

        /// <summary>
        /// Step counter for the Win and GameOver timelines in tick. reset sets it to 120, and
        /// states 3 and 4 react to specific values from 121 up.
        /// </summary>
        public int m_iCount;

        /// <summary>
        /// Selects the branch tick runs: 1 bet blink, 2 reserve, 3 win, 4 game over, 5 give-up
        /// blink, 6 charge, 7 counter only. With 0, tick matches no branch and does nothing.
        /// </summary>
        public int m_iCurrentState;

        /// <summary>
        /// When false, state 1 still advances m_iBetState but leaves the Bet and Reveal sprites as
        /// they are.
        /// </summary>
        public bool m_bFirstShowBet;

        /// <summary>
        /// Position in the 12-step bet blink cycle, kept in the range 0 to 11.
        /// </summary>
        int m_iBetState;

        /// <summary>
        /// Counter that advances only while m_iCurrentState is 7. toStateWinBigBounty zeroes it.
        /// </summary>
        int m_iState7Count;

        /// <summary>
        /// Toggled on every tick, and tick returns whenever it becomes true. All states are
        /// therefore processed on every second call.
        /// </summary>
        bool m_bHalfSpeed;

        /// <summary>
        /// The second and third toggles divide the rate further for states 1 and 5. Both states
        /// share them, so a new blink cycle can start on either phase.
        /// </summary>
        bool m_bQuardSpeed;

        bool m_bQqSpeed;

        bool m_bHalfHalf;
        
        // notice
        public GameObject m_tmpMessage;


        // scene
        public GameObject m_word;

        /// <summary>
        /// Each of these sprites is found by path under Game18Main in initMessageShower and then
        /// moved under this object.
        /// </summary>
        public UISprite m_GameOver;

        public UISprite m_Win;

        public UISprite m_BigCard;

        public UISprite m_SmallCard;

        public UISprite m_FrontSixCard;

        public UISprite m_Bet;

        public UISprite m_Reveal;

        public UISprite m_Reserve;

        public UISprite m_Rate;

        public UISprite m_GiveUp;

        /// <summary>
        /// The three stage indicator sprites; index i is the child named SprTime(i+1). The state
        /// methods show the first m_mother.m_iCurrentStage of them.
        /// </summary>
        public List<UISprite> m_aryScene;

        //board
        public UITexture nWord;
        /// <summary>
        /// nWord and Word are the two layered textures of m_word, at depth 8 under 9. Both take the
        /// entry for the same level from their own array.
        /// </summary>
        public UITexture Word;

        /// <summary>
        /// Indexed by the level passed to toStateWinBigBounty. initMessageShower reads entry 2, so
        /// each array needs at least three textures.
        /// </summary>
        public Texture[] m_aryNWord;
        public Texture[] m_aryWord;

        public GameObject m_prefabWord;

        public bool bFirst;

        /// <summary>
        /// Each sprite gets unit scale, a fixed local position, native size via MakePixelPerfect
        /// and depth 7, and is then hidden. Transform.Find returns null for a missing path, so
        /// every listed child must exist under Main for GetComponent to succeed.
        /// </summary>
        public void initMessageShower(GameObject game18Main)
        {
            m_mother = game18Main.GetComponentInChildren<Game18Main>();

            m_aryScene = new List<UISprite>();
            for (int i = 0; i < 3; i++)
            {
                UISprite tmpUISprite = m_mother.gameObject.transform.Find("Main/SprTime" + (i + 1)).GetComponent<UISprite>();
                // Once a sprite is moved under this object it is no longer under Main, so a second
                // call would not find it again. Initialisation can only run once.
                tmpUISprite.transform.parent = gameObject.transform;
                tmpUISprite.transform.localScale = new Vector3(1f, 1f, 1f);
                tmpUISprite.spriteName = i.ToString();
                tmpUISprite.gameObject.SetActive(false);
                tmpUISprite.depth = 7;

                m_aryScene.Add(tmpUISprite);
            }

            m_GameOver = m_mother.gameObject.transform.Find("Main/SprGameOver").GetComponent<UISprite>();
            m_GameOver.transform.parent = gameObject.transform;
            m_GameOver.transform.localScale = new Vector3(1f, 1f, 1f);
            m_GameOver.transform.localPosition = new Vector3(0f, -45f, 0f);
            m_GameOver.MakePixelPerfect();
            m_GameOver.gameObject.SetActive(false);
            m_GameOver.depth = 7;

            m_Win = m_mother.gameObject.transform.Find("Main/SprWin").GetComponent<UISprite>();
            m_Win.transform.parent = gameObject.transform;
            m_Win.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Win.transform.localPosition = new Vector3(0f, -45f, 0f);
            m_Win.MakePixelPerfect();
            m_Win.gameObject.SetActive(false);
            m_Win.depth = 7;

            m_BigCard = m_mother.gameObject.transform.Find("Main/SprBigCard").GetComponent<UISprite>();
            m_BigCard.transform.parent = gameObject.transform;
            m_BigCard.transform.localScale = new Vector3(1f, 1f, 1f);
            m_BigCard.transform.localPosition = new Vector3(-376f, 73f, 0f);
            m_BigCard.MakePixelPerfect();
            m_BigCard.gameObject.SetActive(false);
            m_BigCard.depth = 7;

            m_SmallCard = m_mother.gameObject.transform.Find("Main/SprSmallCard").GetComponent<UISprite>();
            m_SmallCard.transform.parent = gameObject.transform;
            m_SmallCard.transform.localScale = new Vector3(1f, 1f, 1f);
            m_SmallCard.transform.localPosition = new Vector3(-376f, 73f, 0f);
            m_SmallCard.MakePixelPerfect();
            m_SmallCard.gameObject.SetActive(false);
            m_SmallCard.depth = 7;

            m_FrontSixCard = m_mother.gameObject.transform.Find("Main/SprFrontSixCard").GetComponent<UISprite>();
            m_FrontSixCard.transform.parent = gameObject.transform;
            m_FrontSixCard.transform.localScale = new Vector3(1f, 1f, 1f);
            m_FrontSixCard.transform.localPosition = new Vector3(362f, -102f, 0f);
            m_FrontSixCard.MakePixelPerfect();
            m_FrontSixCard.gameObject.SetActive(false);
            m_FrontSixCard.depth = 7;

            m_Bet = m_mother.gameObject.transform.Find("Main/SprBet").GetComponent<UISprite>();
            m_Bet.transform.parent = gameObject.transform;
            m_Bet.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Bet.transform.localPosition = new Vector3(0f, -76f, 0f);
            m_Bet.MakePixelPerfect();
            m_Bet.gameObject.SetActive(false);
            m_Bet.depth = 7;

            m_Reveal = m_mother.gameObject.transform.Find("Main/SprReveal").GetComponent<UISprite>();
            m_Reveal.transform.parent = gameObject.transform;
            m_Reveal.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Reveal.transform.localPosition = new Vector3(0f, -76f, 0f);
            m_Reveal.MakePixelPerfect();
            m_Reveal.gameObject.SetActive(false);
            m_Reveal.depth = 7;

            m_Reserve = m_mother.gameObject.transform.Find("Main/SprReserve").GetComponent<UISprite>();
            m_Reserve.transform.parent = gameObject.transform;
            m_Reserve.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Reserve.transform.localPosition = new Vector3(0f, 37f, 0f);
            m_Reserve.MakePixelPerfect();
            m_Reserve.gameObject.SetActive(false);
            m_Reserve.depth = 7;

            m_Rate = m_mother.gameObject.transform.Find("Main/chooseBigOrSmall/SprRate").GetComponent<UISprite>();
            m_Rate.transform.parent = gameObject.transform;
            m_Rate.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Rate.transform.localPosition = new Vector3(4f, -56f, 0f);
            m_Rate.MakePixelPerfect();
            m_Rate.gameObject.SetActive(false);
            m_Rate.depth = 7;

            m_GiveUp = m_mother.gameObject.transform.Find("Main/SprGiveUp").GetComponent<UISprite>();
            m_GiveUp.transform.parent = gameObject.transform;
            m_GiveUp.transform.localScale = new Vector3(1f, 1f, 1f);
            m_GiveUp.transform.localPosition = new Vector3(4f, -56f, 0f);
            m_GiveUp.MakePixelPerfect();
            m_GiveUp.gameObject.SetActive(false);
            m_GiveUp.depth = 7;

            m_iCurrentState = 0;

            m_bFirstShowBet = true;

            // Unlike the sprites above, the word display is a fresh prefab instance. It starts
            // with the level 2 textures and is hidden.
            m_word = Instantiate(m_prefabWord) as GameObject;
            m_word.transform.parent = gameObject.transform;
            m_word.transform.localScale = new Vector3(1f, 1f, 1f);
            m_word.transform.localPosition = new Vector3(0f, 0f, 0f);
            // GetComponentInChildren returns the first UITexture it finds, including one on m_word
            // itself, so nWord depends on the prefab's hierarchy order. Word is looked up by name
            // instead.
            nWord = m_word.GetComponentInChildren<UITexture>();
            nWord.depth = 8;
            Word = m_word.transform.Find("word01").GetComponent<UITexture>();
            Word.depth = 9;
            nWord.mainTexture = m_aryNWord[2];
            nWord.MakePixelPerfect();
            Word.mainTexture = m_aryWord[2];
            Word.MakePixelPerfect();
            m_word.gameObject.SetActive(false);
        }

        /// <summary>
        /// Zero hides all three stage sprites. Any other value shows the first iscene of them
        /// without hiding the rest, so setScene(1) after setScene(3) leaves all three on. It
        /// expects 0 to 3, the size of the list.
        /// </summary>
        public void setScene(int iscene)
        {
            if (iscene == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_aryScene[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < iscene; i++)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Returns to the idle state with every prompt hidden.
        /// </summary>
        public void toStateNone()
        {
            m_iCurrentState = 0;
            reset();
        }

        // 首次BET
        public void toStateBetFirst()
        {
            // Restarts the bet blink cycle at step 0, so the Bet sprite is the first to show.
            m_iBetState = 0;
            m_iCurrentState = 0;
            reset();
            // scene
            for (int i = 0; i < m_mother.m_iCurrentStage; i++)
            {
                // Shows stage sprites 1 to m_mother.m_iCurrentStage; that count must not exceed 3.
                if (!m_aryScene[i].isVisible)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
            // bet
            if (!m_Bet.isVisible)
            {
                m_Bet.gameObject.SetActive(true);
            }
            // revealimg
            if (!m_Reveal.isVisible)
            {
                m_Reveal.gameObject.SetActive(true);
            }
            // Both sprites are left hidden here. In state 1, tick switches them on and off from
            // m_iBetState, starting with Bet.
            m_Bet.gameObject.SetActive(false);
            m_Reveal.gameObject.SetActive(false);
            m_iCurrentState = 1;
        }

        /// <summary>
        /// Shows only the stage sprites and leaves m_iCurrentState at 0, so tick changes nothing
        /// while the cards open.
        /// </summary>
        public void toStateOpeningCard()
        {
            m_iCurrentState = 0;
            reset();
            // scene
            for (int i = 0; i < m_mother.m_iCurrentStage; i++)
            {
                if (!m_aryScene[i].isVisible)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
        }

        // 選擇保留牌
        public void toStateSelectReserve()
        {
            m_iCurrentState = 0;
            reset();
            // scene
            for (int i = 0; i < m_mother.m_iCurrentStage; i++)
            {
                if (!m_aryScene[i].isVisible)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
            // reserve
            if (!m_Reserve.isVisible)
            {
                m_Reserve.gameObject.SetActive(true);
            }
            // State 2 makes tick return at once, so the Reserve prompt stays on without blinking.
            m_iCurrentState = 2;
        }

        // 選擇是否開啟賭博
        public void toStateChargeOrNot()
        {
            m_iCurrentState = 0;
            reset();
            // scene
            for (int i = 0; i < m_mother.m_iCurrentStage; i++)
            {
                if (!m_aryScene[i].isVisible)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
            // GiveUp
            if (!m_GiveUp.isVisible)
            {
                m_GiveUp.gameObject.SetActive(true);
            }
            // State 5 blinks the GiveUp prompt: tick flips its active flag once every eight calls.
            m_iCurrentState = 5;
        }

        // charge
        public void toStateCharge()
        {
            m_iCurrentState = 0;
            reset();
            // sixcard
            if (!m_FrontSixCard.isVisible)
            {
                m_FrontSixCard.gameObject.SetActive(true);
            }
            // rate
            if (!m_Rate.isVisible)
            {
                m_Rate.gameObject.SetActive(true);
            }
            // State 6 makes tick return at once, so both sprites stay steady.
            m_iCurrentState = 6;
        }

        /// <summary>
        /// After reset, the result methods keep m_iCurrentState at 0. The big or small sprite then
        /// stays shown without any timing from tick.
        /// </summary>
        public void toStateChargeResultBig()
        {
            m_iCurrentState = 0;
            reset();
            // sixcard
            if (!m_FrontSixCard.isVisible)
            {
                m_FrontSixCard.gameObject.SetActive(true);
            }
            // big
            if (!m_BigCard.isVisible)
            {
                m_BigCard.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same as toStateChargeResultBig, but shows the small sprite.
        /// </summary>
        public void toStateChargeResultSmall()
        {
            m_iCurrentState = 0;
            reset();
            // sixcard
            if (!m_FrontSixCard.isVisible)
            {
                m_FrontSixCard.gameObject.SetActive(true);
            }
            // small
            if (!m_SmallCard.isVisible)
            {
                m_SmallCard.gameObject.SetActive(true);
            }
        }

        // 結束
        public void toStateContinueWL(bool haveWin)
        {
            // Unlike the other state methods this one skips reset, so earlier prompts stay
            // visible. m_iCount also keeps whatever the last reset and ticks left in it, and the
            // timelines in tick assume it starts near 120.
            if (haveWin)
            {
                m_mother.playSound(10, false);
                // win
                if (!m_Win.isVisible)
                {
                    m_Win.gameObject.SetActive(true);
                }
                // Win timeline in tick: the sprite shows again at 121, hides at 128, shows at 135
                // and hides at 143, and the state returns to 0 at 158.
                m_iCurrentState = 3;
            }
            else
            {
                m_mother.playSound(9, false);
                // gameover
                if (!m_GameOver.isVisible)
                {
                    m_GameOver.gameObject.SetActive(true);
                }
                // Game over blinks three times (shown at 121, 135 and 150, hidden at 128, 143 and
                // 158). It then stays in state 4 with the sprite hidden until another state method
                // runs.
                m_iCurrentState = 4;
            }
        }

        /// <summary>
        /// iprideLevel must be a valid index into both texture arrays. The state stays 0 after
        /// reset, so the word display remains until closeWord or the next reset.
        /// </summary>
        public void toStateWinBigBounty(int iprideLevel)
        {
            m_iCurrentState = 0;
            reset();
            // scene
            for (int i = 0; i < m_mother.m_iCurrentStage; i++)
            {
                if (!m_aryScene[i].isVisible)
                {
                    m_aryScene[i].gameObject.SetActive(true);
                }
            }
            m_iState7Count = 0;
            m_word.gameObject.SetActive(true);
            nWord.mainTexture = m_aryNWord[iprideLevel];
            nWord.MakePixelPerfect();
            Word.mainTexture = m_aryWord[iprideLevel];
            Word.MakePixelPerfect();
            m_mother.playSound(11, false);
        }

        /// <summary>
        /// Each call toggles m_bHalfSpeed and returns on alternate calls. In states 3 and 4,
        /// m_iCount therefore moves one step per two calls.
        /// </summary>
        public void tick()
        {
            m_bHalfSpeed = !m_bHalfSpeed;
            if (m_bHalfSpeed)
            {
                return;
            }

            if (m_iCurrentState == 1)
            {
                // bCheck is a one-shot flag on Game18Main. The first processed tick in state 1
                // clears it, calling MissionAchieveNetwork.CheckEventStatus unless test mode is
                // on.
                if (m_mother.bCheck)
                {
                    if (!m_mother.getTestMode)
                    {
                        MissionAchieveNetwork.CheckEventStatus();
                    }
                    m_mother.bCheck = false;
                }
                // These two extra toggles cut the rate to one step per eight calls, so a full
                // 12-step cycle takes 96 calls.
                m_bQuardSpeed = !m_bQuardSpeed;
                if (m_bQuardSpeed)
                {
                    return;
                }

                m_bQqSpeed = !m_bQqSpeed;
                if (m_bQqSpeed)
                {
                    return;
                }
                // Wraps the cycle: steps 0-2 show Bet, 3-5 show neither, 6-8 show Reveal and 9-11
                // show neither.
                if (m_iBetState >= 12)
                {
                    m_iBetState = 0;
                }

                // toStateBetFirst
                if (m_bFirstShowBet)
                {
                    if (m_iBetState < 3)
                    {
                        m_Bet.gameObject.SetActive(true);
                        m_Reveal.gameObject.SetActive(false);
                    }
                    else if (m_iBetState < 6)
                    {
                        m_Bet.gameObject.SetActive(false);
                        m_Reveal.gameObject.SetActive(false);
                    }
                    else if (m_iBetState < 9)
                    {
                        m_Bet.gameObject.SetActive(false);
                        m_Reveal.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_Bet.gameObject.SetActive(false);
                        m_Reveal.gameObject.SetActive(false);
                    }

                }
                // The step advances even when m_bFirstShowBet is false, so the cycle keeps its
                // phase if the flag changes.
                m_iBetState++;

                return;
            }

            // States 2 and 6 hold their sprites steady; there is nothing to animate.
            if (m_iCurrentState == 2)
            {

                return;
            }
            // Win
            if (m_iCurrentState == 3)
            {
                // The value is checked before the increment. Starting from 120, the hide at 128
                // comes on the ninth processed tick and the return to idle at 158 on the 39th.
                if (m_iCount == 121 || m_iCount == 135)
                {
                    m_Win.gameObject.SetActive(true);
                }
                else if (m_iCount == 128 || m_iCount == 143)
                {
                    m_Win.gameObject.SetActive(false);
                }
                else if (m_iCount >= 158)
                {
                    m_iCurrentState = 0;
                }
                m_iCount++;
                return;
            }
            // gameover
            if (m_iCurrentState == 4)
            {
                if (m_iCount == 121 || m_iCount == 135 || m_iCount == 150)
                {
                    m_GameOver.gameObject.SetActive(true);
                }
                else if (m_iCount == 128 || m_iCount == 143 || m_iCount == 158)
                {
                    m_GameOver.gameObject.SetActive(false);
                }
                m_iCount++;
                return;
            }
            // GiveUp
            if (m_iCurrentState == 5)
            {
                // These toggles are shared with state 1, so the blink phase depends on where state
                // 1 left them.
                m_bQuardSpeed = !m_bQuardSpeed;
                if (m_bQuardSpeed)
                {
                    return;
                }

                m_bQqSpeed = !m_bQqSpeed;
                if (m_bQqSpeed)
                {
                    return;
                }

                // Sets the prompt to the opposite of its current visibility, which gives an on/off
                // blink.
                m_GiveUp.gameObject.SetActive(!m_GiveUp.isVisible);
                return;
            }
            if (m_iCurrentState == 6)
            {

                return;
            }
            // State 7 only counts, and toStateWinBigBounty zeroes the counter.
            if (m_iCurrentState == 7)
            {
                m_iState7Count++;
            }
        }

        /// <summary>
        /// Hides the reward word display without touching the state or the other prompts.
        /// </summary>
        public void closeWord()
        {
            m_word.gameObject.SetActive(false);
        }

        /// <summary>
        /// The stage sprites and the word display are hidden unconditionally. The other sprites are
        /// hidden only when isVisible reports them visible.
        /// </summary>
        public void reset()
        {
            m_iCurrentState = 0;
            // 120 is the base the Win and GameOver timelines in tick count up from; their first
            // event is at 121.
            m_iCount = 120;

            for (int i = 0; i < 3; i++)
            {
                m_aryScene[i].gameObject.SetActive(false);
            }

            if (m_GameOver.isVisible)
            {
                m_GameOver.gameObject.SetActive(false);
            }

            if (m_Win.isVisible)
            {
                m_Win.gameObject.SetActive(false);
            }

            if (m_BigCard.isVisible)
            {
                m_BigCard.gameObject.SetActive(false);
            }

            if (m_SmallCard.isVisible)
            {
                m_SmallCard.gameObject.SetActive(false);
            }

            if (m_FrontSixCard.isVisible)
            {
                m_FrontSixCard.gameObject.SetActive(false);
            }

            if (m_Bet.isVisible)
            {
                m_Bet.gameObject.SetActive(false);
            }

            if (m_Reveal.isVisible)
            {
                m_Reveal.gameObject.SetActive(false);
            }

            if (m_Reserve.isVisible)
            {
                m_Reserve.gameObject.SetActive(false);
            }

            if (m_Rate.isVisible)
            {
                m_Rate.gameObject.SetActive(false);
            }

            if (m_GiveUp.isVisible)
            {
                m_GiveUp.gameObject.SetActive(false);
            }
            m_word.gameObject.SetActive(false);
        }
    }
}
