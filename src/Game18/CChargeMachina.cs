/*
 * Builds a row of three card displayers and a row of six history cards under this object from
 * Game18Main's card prefab. initChargeMachina must run first, because setResult, getThreeCardsDis
 * and reset index the two lists it fills. Each prefab instance needs a CCardDisplayer on its root
 * and a UISprite below it. setResult hands out nine card codes: the first three to the main row
 * and the rest to history in order.
 */
using UnityEngine;
using System.Collections;

namespace Game18
{
public class CChargeMachina : MonoBehaviour {

    public Game18Main m_mother;
    public ArrayList m_aryHistoryCards;
    public ArrayList m_aryThreeCards;
    public UISprite m_CardDisplayer;

    public void initChargeMachina(GameObject game18Main)
    {
        m_mother =  game18Main.GetComponentInChildren<Game18Main>() ;
        //six frames to record histroy
        m_aryHistoryCards = new ArrayList();

        for(int i = 0; i< 6; ++i)
        {
            GameObject standardCard = GameObject.Instantiate(m_mother.m_PrefabCard) as GameObject;
            standardCard.transform.parent = gameObject.transform;
            standardCard.transform.localScale = new Vector3(1f, 1f, 1f);

            // History cards are spaced 33 units apart, at x from 289 to 454.
            standardCard.transform.localPosition = new Vector3(289 + i * 33,-130, 0f);

            // m_CardDisplayer is overwritten for each card, so after setup it refers to the last
            // sprite created.
            m_CardDisplayer = (UISprite)standardCard.GetComponentInChildren(typeof(UISprite));
            // The left pivot makes the given x the card's left edge.
            m_CardDisplayer.pivot = UIWidget.Pivot.Left;
            m_CardDisplayer.depth = 3;
            m_CardDisplayer.spriteName = "00";

            m_aryHistoryCards.Add(standardCard);
        }

        //three frames as a machina
        m_aryThreeCards = new ArrayList();

        for(int i = 0; i< 3; ++i)
        {
            GameObject standardCard = GameObject.Instantiate(m_mother.m_PrefabCard) as GameObject;
            standardCard.transform.parent = gameObject.transform;
            standardCard.transform.localScale = new Vector3(1f, 1f, 1f);

            // The three main cards sit 58 units apart at x -417, -359 and -301.
            standardCard.transform.localPosition = new Vector3(-417 + i * 58,-130, 0f);

            m_CardDisplayer = (UISprite)standardCard.GetComponentInChildren(typeof(UISprite));
            m_CardDisplayer.depth = 3;
            m_CardDisplayer.spriteName = "00";

            m_aryThreeCards.Add(standardCard);
        }
        // Runs each new card's own reset, setting it to code 0.
        reset();
    }
    public void setResult(int showCard0,int showCard1,int showCard2,
        int historyCard0,int historyCard1,int historyCard2,
        int historyCard3,int historyCard4,int historyCard5)
    {
        // Packing the codes into a list lets one loop hand index i to card i; the values are boxed
        // and then cast back to int.
        ArrayList aryData = new ArrayList(){showCard0,showCard1,showCard2};

        for (int i = 0; i< 3; ++i )
        {
           GameObject standardCard = (GameObject)m_aryThreeCards[i];
           CCardDisplayer StandardCardDisp = standardCard.GetComponent<CCardDisplayer>();
        
                StandardCardDisp.setCardByStandardCode((int)aryData[i]);
        }

        aryData = new ArrayList(){historyCard0,historyCard1,historyCard2,historyCard3,historyCard4,historyCard5};

        for (int i = 0; i< 6; ++i )
        {
           GameObject standardCard = (GameObject)m_aryHistoryCards[i];
           CCardDisplayer StandardCardDisp = standardCard.GetComponent<CCardDisplayer>();
        
                StandardCardDisp.setCardByStandardCode((int)aryData[i]);
        }
    }
    public CCardDisplayer getThreeCardsDis(int iCount)
    {
        // Valid counts are 0 to 2, matching the three main cards from left to right.
        GameObject standardCard = (GameObject)m_aryThreeCards[iCount];
        CCardDisplayer StandardCardDisp = standardCard.GetComponent<CCardDisplayer>();
        return StandardCardDisp;
    }
    public void reset()
    {
        for (int i = 0; i< 6; ++i )
         {
            GameObject standardCard = (GameObject)m_aryHistoryCards[i];
            CCardDisplayer StandardCardDisp = standardCard.GetComponent<CCardDisplayer>();
            StandardCardDisp.reset();
         }

        //reset three machina cards
        for (int i = 0; i< 3; ++i )
         {
            GameObject standardCard = (GameObject)m_aryThreeCards[i];
            CCardDisplayer StandardCardDisp = standardCard.GetComponent<CCardDisplayer>();
            StandardCardDisp.reset();
         }
    }
}
}
