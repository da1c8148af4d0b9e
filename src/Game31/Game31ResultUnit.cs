/*
 * Displays one result row: a two-digit round number, the dealer point and a player result word,
 * with both value labels colored by the result code.
 */
using UnityEngine;

namespace Game31
{
    public class Game31ResultUnit : MonoBehaviour
    {
        public UILabel m_txtRound;
        public UILabel m_txtDealerPoint;
        public UILabel m_txtPlayerResult;
        public void setRound(int round)
        {
            // D2 pads to two digits, so round 7 shows "07".
            m_txtRound.text = round.ToString("D2");
        }

        public void setUI(int dealerPoint, int Player)
        {
            // Passing round 0 leaves the round label unchanged, because only positive rounds are
            // written.
            setUI(0, dealerPoint, Player);
        }

        public void setUI(int round, int dealerPoint, int Player)
        {
            if (round > 0)
            {
                m_txtRound.text = round.ToString("D2");
            }

            // A zero or negative point blanks the dealer label.
            if (dealerPoint <= 0)
            {
                m_txtDealerPoint.text = string.Empty;
            }
            else
            {
                m_txtDealerPoint.text = dealerPoint.ToString();
            }
            if (Player < 0)
            {
                m_txtPlayerResult.text = string.Empty;
            }
            // Codes 2, 1 and 0 set the word and give both value labels the same color (red, green
            // and amber in turn). Any other code leaves the text and colors as they were, except
            // that a negative code has already blanked the text above.
            if (Player == 2)
            {
                m_txtPlayerResult.text = "豹子";
                m_txtPlayerResult.color = new Color32(255, 0, 0, 255);
                m_txtDealerPoint.color = new Color32(255, 0, 0, 255);
            }
            else if (Player == 1)
            {
                m_txtPlayerResult.text = "大";
                m_txtPlayerResult.color = new Color32(0, 255, 0, 255);
                m_txtDealerPoint.color = new Color32(0, 255, 0, 255);
            }
            else if (Player == 0)
            {
                m_txtPlayerResult.text = "小";
                m_txtPlayerResult.color = new Color32(255, 200, 0, 255);
                m_txtDealerPoint.color = new Color32(255, 200, 0, 255);
            }
        }
    }
}
