/*
 * Controls the five-card hand of a round. initNormalMachina creates five card displayers from
 * m_mother.m_PrefabCard, binds five SelectCard widgets the player toggles to keep cards, and adds
 * five highlight objects. The player's choices flow from the CSelectCard flags into
 * m_aryReserveCard through buttonUpCallBack, or into a 0/1 map through getReserveMap. slowReveal
 * clears the cards not kept and, depending on m_mother.m_iFinishState, either slides every card in
 * before flipping or flips at once. tick runs both animations and calls
 * m_mother.slowCardRevealDone at the end, and setCardLight highlights the winning cards that
 * slowReveal marked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game18
{
    public class CNormalMachina : MonoBehaviour
    {
        public Game18Main m_mother;

        /// <summary>
        /// Ends up holding the last CSelectCard created in initNormalMachina (index 4). Per-card
        /// access goes through m_arySelectCard.
        /// </summary>
        public CSelectCard m_SelectCard;

        /// <summary>
        /// The five card GameObjects, each carrying a CCardDisplayer. Indexes match
        /// m_arySelectCard, m_aryCardLight and m_aryReserveCard.
        /// </summary>
        public ArrayList m_aryNormalCards;

        public ArrayList m_arySelectCard;

        /// <summary>
        /// Target card codes for the reveal. slowReveal sets them and the flip steps in tick read
        /// them.
        /// </summary>
        public List<int> m_aryDestination;

        /// <summary>
        /// True per card when the card is kept through the reveal. buttonUpCallBack fills it from
        /// the select widgets.
        /// </summary>
        public List<bool> m_aryReserveCard;

        /// <summary>
        /// Per-card highlight flags. They stay null until the first slowReveal, and setCardLight
        /// depends on them.
        /// </summary>
        public List<bool> m_aryWinCard;

        public List<GameObject> m_aryCardLight;

        /// <summary>
        /// Reveal phase flag and its counter: flips happen at counts 5, 10, 15, 20 and 25, and
        /// completion is reported at 50.
        /// </summary>
        private bool m_bRevealAnimate;

        private int m_iRevealCounter;

        /// <summary>
        /// Counter for the deal phase. Only slowReveal resets it; reset does not.
        /// </summary>
        private int m_iMoveCount;

        /// <summary>
        /// Loop index for tick's pass over the displayers, kept as a field.
        /// </summary>
        private int m_iCardCount;

        /// <summary>
        /// Deal phase flag. When the deal ends, it hands over to the reveal phase.
        /// </summary>
        private bool m_bMoveCard;

        /// <summary>
        /// The last highlight object created; m_aryCardLight holds all five.
        /// </summary>
        private GameObject m_cardLight;

        /// <summary>
        /// Positions step by 208 units. Card i moves to x = -494 + 208*i (-494 to 338), its select
        /// widget and light sit at -415 + 208*i (-415 to 417), and every card starts at x -807.
        /// Children SelectCard0 to SelectCard4 must exist under this object.
        /// </summary>
        public void initNormalMachina(GameObject game18Main)
        {
            m_mother = game18Main.GetComponentInChildren<Game18Main>();

            m_aryNormalCards = new ArrayList();

            m_arySelectCard = new ArrayList();

            m_aryDestination = new List<int>(new int[] { 0, 0, 0, 0, 0 });

            m_aryReserveCard = new List<bool>();
            m_aryCardLight = new List<GameObject>();

            for (int i = 0; i < 5; i++)
            {
                // 初始化 普通牌 Prefab 目的地設定
                GameObject tmpNormalCards = (GameObject)Instantiate(m_mother.m_PrefabCard);
                tmpNormalCards.transform.parent = gameObject.transform;
                tmpNormalCards.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                tmpNormalCards.transform.localPosition = new Vector3(-807f, -130f, 0f);
                CCardDisplayer tmpCardDisplayer = tmpNormalCards.GetComponent<CCardDisplayer>();
                tmpCardDisplayer.initCardDisplayer(m_mother);
                tmpCardDisplayer.setMoveX(-494 + i * 208);
                tmpNormalCards.name = "NormalCard" + i;
                UISprite tmpCardUISprite = tmpNormalCards.GetComponentInChildren<UISprite>();
                tmpCardUISprite.pivot = UIWidget.Pivot.Left;
                tmpCardUISprite.depth = 3;
                tmpCardUISprite.spriteName = "00";
                m_aryNormalCards.Add(tmpNormalCards);

                // 初始化 SelectCard UI 位置
                UIWidget tmpSelectCardUIWidget = gameObject.transform.Find("SelectCard" + i).gameObject.GetComponent<UIWidget>();
                tmpSelectCardUIWidget.transform.parent = gameObject.transform;
                tmpSelectCardUIWidget.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                tmpSelectCardUIWidget.transform.localPosition = new Vector3(-415 + i * 208, -130f, 0f);
                tmpSelectCardUIWidget.depth = 4;

                // 最終存到arraylist
                m_SelectCard = tmpSelectCardUIWidget.GetComponentInChildren<CSelectCard>();
                m_SelectCard.initSelectCard(gameObject, 1);
                m_arySelectCard.Add(m_SelectCard);

                m_cardLight = (GameObject)Instantiate(m_mother.m_prefabCardLight);
                m_cardLight.transform.parent = gameObject.transform;
                m_cardLight.transform.localScale = new Vector3(1f, 1f, 1f);
                m_cardLight.transform.localPosition = new Vector3(-415 + i * 208, -130f, 0f);
                UITexture tmpCardLight = m_cardLight.GetComponent<UITexture>();
                tmpCardLight.depth = 5;
                m_cardLight.gameObject.SetActive(false);
                m_aryCardLight.Add(m_cardLight);
                m_aryReserveCard.Add(false);
            }

            // reset runs last so that all the lists are complete before it indexes them.
            reset();
        }

        /// <summary>
        /// Clears the reveal and deal flags, every displayer, every select widget and every keep
        /// flag.
        /// </summary>
        public void reset()
        {
            m_iRevealCounter = 0;
            m_bRevealAnimate = false;
            m_bMoveCard = false;
            for (int i = 0; i < 5; i++)
            {
                GameObject tmpCardObj = (GameObject)m_aryNormalCards[i];
                CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
                tmpCardDisplayer.reset();
                ((CSelectCard)m_arySelectCard[i]).reset();
                m_aryReserveCard[i] = false;
            }
        }

        /// <summary>
        /// Sets all five faces at once with no animation. It ignores the keep flags and does not
        /// call slowCardRevealDone.
        /// </summary>
        public void directReveal(int card0, int card1, int card2, int card3, int card4)
        {
            ArrayList tmpAryCard = new ArrayList();
            tmpAryCard.Add(card0);
            tmpAryCard.Add(card1);
            tmpAryCard.Add(card2);
            tmpAryCard.Add(card3);
            tmpAryCard.Add(card4);

            for (int i = 0; i < 5; i++)
            {
                GameObject tmpCardObj = (GameObject)m_aryNormalCards[i];
                CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
                tmpCardDisplayer.setCardByStandardCode((int)tmpAryCard[i]);
            }
        }

        /// <summary>
        /// Selection is turned off but the pictures are kept (stopSense(false)). If m_iFinishState
        /// is neither 1 nor 2, no animation starts and slowCardRevealDone is not reached through
        /// tick.
        /// </summary>
        public void slowReveal(int card0, int card1, int card2, int card3, int card4, int WinKind)
        {
            stopSense(false);
            m_iRevealCounter = 0;

            m_aryDestination[0] = card0;
            m_aryDestination[1] = card1;
            m_aryDestination[2] = card2;
            m_aryDestination[3] = card3;
            m_aryDestination[4] = card4;

            m_aryWinCard = new List<bool> { false, false, false, false, false };
            // WinKind 3 asks m_mother.judgeRemainCard which destination cards win. Values below 3
            // mark all five, and 4 or above mark none.
            if (WinKind < 4)
            {
                if (WinKind == 3)
                {
                    m_aryWinCard = m_mother.judgeRemainCard(m_aryDestination);
                }
                else
                {
                    m_aryWinCard = new List<bool> { true, true, true, true, true };
                }
            }

            // Cards not kept are reset before animating; kept cards keep their faces.
            hide(!m_aryReserveCard[0], !m_aryReserveCard[1], !m_aryReserveCard[2], !m_aryReserveCard[3], !m_aryReserveCard[4]);

            if (m_mother.m_iFinishState == 1)
            {
                // 開牌動畫
                for (int i = 0; i < 5; i++)
                {
                    GameObject tmpCardObj = (GameObject)m_aryNormalCards[i];
                    // Every card, kept or not, goes back to the start x, and tick then slides them
                    // in.
                    tmpCardObj.transform.localPosition = new Vector3(-807f, -130f, 0f);
                }
                m_iMoveCount = 0;
                m_bMoveCard = true;
            }
            else if (m_mother.m_iFinishState == 2)
            {
                m_bRevealAnimate = true;
            }
        }

        public void startSense()
        {
            for (int i = 0; i < 5; i++)
            {
                ((CSelectCard)m_arySelectCard[i]).m_bEnableSelect = true;
            }
        }

        public void stopSense(bool disablePic)
        {
            for (int i = 0; i < 5; i++)
            {
                if (disablePic)
                {
                    ((CSelectCard)m_arySelectCard[i]).disablePic();
                }
                ((CSelectCard)m_arySelectCard[i]).disable();
            }
        }

        /// <summary>
        /// Returns 1 for each selected card and 0 otherwise, so selections on cards 0 and 3 give
        /// 1,0,0,1,0. Each unselected card is also set to standard code 0 as a side effect.
        /// </summary>
        public List<int> getReserveMap()
        {
            List<int> tmpReserveMap = new List<int>();

            for (int i = 0; i < 5; i++)
            {
                if (((CSelectCard)m_arySelectCard[i]).m_bSelected)
                {
                    tmpReserveMap.Add(1);
                }
                else
                {
                    tmpReserveMap.Add(0);
                    GameObject tmpCardObj = (GameObject)m_aryNormalCards[i];
                    CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
                    tmpCardDisplayer.setCardByStandardCode(0);
                }
            }

            return tmpReserveMap;
        }

        /// <summary>
        /// Each true argument resets that card's displayer; a false one leaves the card as it is.
        /// </summary>
        public void hide(bool card0, bool card1, bool card2, bool card3, bool card4)
        {
            if (card0)
            {
                GameObject tmpCardObj1 = (GameObject)m_aryNormalCards[0];
                CCardDisplayer tmpCardDisplayer1 = tmpCardObj1.GetComponent<CCardDisplayer>();
                tmpCardDisplayer1.reset();
            }
            if (card1)
            {
                GameObject tmpCardObj2 = (GameObject)m_aryNormalCards[1];
                CCardDisplayer tmpCardDisplayer2 = tmpCardObj2.GetComponent<CCardDisplayer>();
                tmpCardDisplayer2.reset();
            }
            if (card2)
            {
                GameObject tmpCardObj3 = (GameObject)m_aryNormalCards[2];
                CCardDisplayer tmpCardDisplayer3 = tmpCardObj3.GetComponent<CCardDisplayer>();
                tmpCardDisplayer3.reset();
            }
            if (card3)
            {
                GameObject tmpCardObj4 = (GameObject)m_aryNormalCards[3];
                CCardDisplayer tmpCardDisplayer4 = tmpCardObj4.GetComponent<CCardDisplayer>();
                tmpCardDisplayer4.reset();
            }
            if (card4)
            {
                GameObject tmpCardObj5 = (GameObject)m_aryNormalCards[4];
                CCardDisplayer tmpCardDisplayer5 = tmpCardObj5.GetComponent<CCardDisplayer>();
                tmpCardDisplayer5.reset();
            }

        }

        /// <summary>
        /// id is ignored. All five flags are copied from the widgets on every call.
        /// </summary>
        public void buttonUpCallBack(int id)
        {
            for (int i = 0; i < 5; i++)
            {
                m_aryReserveCard[i] = ((CSelectCard)m_arySelectCard[i]).m_bSelected;
            }
        }

        public CCardDisplayer getCardDisplayer(int count)
        {
            GameObject tmpCardObj = (GameObject)m_aryNormalCards[count];
            CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
            return tmpCardDisplayer;
        }

        /// <summary>
        /// Every call advances all five displayers first, then the deal phase and then the reveal
        /// phase.
        /// </summary>
        public void tick()
        {
            m_iCardCount = 0;
            while (m_iCardCount < 5)
            {
                GameObject tmpCardObj = (GameObject)m_aryNormalCards[m_iCardCount];
                CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
                tmpCardDisplayer.tick();
                m_iCardCount++;
            }

            if (m_bMoveCard)
            {
                // Cards are dealt right to left: card 4 at count 5, then 3, 2, 1 and 0 every 10
                // calls. At 55 the reveal phase starts and gets its first step in this same call.
                m_iMoveCount++;
                if (m_iMoveCount == 5)
                {
                    CCardDisplayer tmpCardDisplayer = getCardDisplayer(4);
                    tmpCardDisplayer.setMove();
                }
                else if (m_iMoveCount == 15)
                {
                    CCardDisplayer tmpCardDisplayer = getCardDisplayer(3);
                    tmpCardDisplayer.setMove();
                }
                else if (m_iMoveCount == 25)
                {
                    CCardDisplayer tmpCardDisplayer = getCardDisplayer(2);
                    tmpCardDisplayer.setMove();
                }
                else if (m_iMoveCount == 35)
                {
                    CCardDisplayer tmpCardDisplayer = getCardDisplayer(1);
                    tmpCardDisplayer.setMove();
                }
                else if (m_iMoveCount == 45)
                {
                    CCardDisplayer tmpCardDisplayer = getCardDisplayer(0);
                    tmpCardDisplayer.setMove();
                }
                else if (m_iMoveCount == 55)
                {
                    m_bMoveCard = false;
                    m_bRevealAnimate = true;
                }
            }

            if (m_bRevealAnimate)
            {
                m_iRevealCounter++;

                // Skipping a kept card jumps the counter to one below the next slot, so the next
                // card flips on the following call. With card 0 kept, count 5 becomes 9 and card 1
                // flips at 10 on the next call. A kept card 4 gets no jump.
                if (m_iRevealCounter == 5)
                {
                    if (!m_aryReserveCard[0])
                    {
                        CCardDisplayer tmpCardDisplayer = getCardDisplayer(0);
                        tmpCardDisplayer.turnRound(m_aryDestination[0]);
                    }
                    else
                    {
                        m_iRevealCounter = 0 + 9;
                    }
                }
                else if (m_iRevealCounter == 10)
                {
                    if (!m_aryReserveCard[1])
                    {
                        CCardDisplayer tmpCardDisplayer = getCardDisplayer(1);
                        tmpCardDisplayer.turnRound(m_aryDestination[1]);
                    }
                    else
                    {
                        m_iRevealCounter = 10 + 4;
                    }
                }
                else if (m_iRevealCounter == 15)
                {
                    if (!m_aryReserveCard[2])
                    {
                        CCardDisplayer tmpCardDisplayer = getCardDisplayer(2);
                        tmpCardDisplayer.turnRound(m_aryDestination[2]);
                    }
                    else
                    {
                        m_iRevealCounter = 15 + 4;
                    }
                }
                else if (m_iRevealCounter == 20)
                {
                    if (!m_aryReserveCard[3])
                    {
                        CCardDisplayer tmpCardDisplayer = getCardDisplayer(3);
                        tmpCardDisplayer.turnRound(m_aryDestination[3]);
                    }
                    else
                    {
                        m_iRevealCounter = 20 + 4;
                    }
                }
                else if (m_iRevealCounter == 25)
                {
                    if (!m_aryReserveCard[4])
                    {
                        CCardDisplayer tmpCardDisplayer = getCardDisplayer(4);
                        tmpCardDisplayer.turnRound(m_aryDestination[4]);
                    }
                }
                else if (m_iRevealCounter >= 50)
                {
                    m_mother.slowCardRevealDone();
                    m_bRevealAnimate = false;
                }
            }
        }

        //取得這回合目前牌面，供下回合參考
        public List<int> getCurrentCardArray()
        {
            List<int> returnIntArray = new List<int>();

            for (int i = 0; i < 5; i++)
            {
                GameObject tmpCardObj = (GameObject)m_aryNormalCards[i];
                CCardDisplayer tmpCardDisplayer = tmpCardObj.GetComponent<CCardDisplayer>();
                // m_iStandardCode is converted to int through its string form.
                returnIntArray.Add(int.Parse(tmpCardDisplayer.m_iStandardCode.ToString()));
            }

            return returnIntArray;
        }

        /// <summary>
        /// Calls onClick(0) on each card flagged true. False entries get no call, so any existing
        /// selection there stays. sug needs at least five entries.
        /// </summary>
        public void suggest(List<bool> sug)
        {

            for (int i = 0; i < 5; i++)
            {
                if (sug[i])
                {
                    ((CSelectCard)m_arySelectCard[i]).onClick(0);
                }
            }
        }

        /// <summary>
        /// Lights each card whose m_aryWinCard flag is true and turns the others off. slowReveal
        /// must have run first.
        /// </summary>
        public void setCardLight()
        {
            for (int i = 0; i < 5; i++)
            {
                m_aryCardLight[i].gameObject.SetActive(m_aryWinCard[i]);
            }
        }

        /// <summary>
        /// Turns off all five highlights without changing m_aryWinCard.
        /// </summary>
        public void stopLight()
        {
            for (int i = 0; i < 5; i++)
            {
                m_aryCardLight[i].gameObject.SetActive(false);
            }
        }
    }
}
