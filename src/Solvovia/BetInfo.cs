/*
 * One row of a bet list: Labels[0] holds a name and Labels[1] to Labels[5] the amounts for the
 * five areas, each written as text with zero shown blank. Reset blanks the amounts but keeps the
 * name, which BetPanel uses to find the row.
 */
using UnityEngine;

namespace Solvovia
{
    public class BetInfo : MonoBehaviour
    {

        public UILabel[] Labels;

        public string infoName { get { return Labels[0].text; } set { Labels[0].text = value; } }
        public int banker { set { Labels[1].text = (value == 0) ? string.Empty : value.ToString(); } }
        public int player { set { Labels[2].text = (value == 0) ? string.Empty : value.ToString(); } }
        public int tie { set { Labels[3].text = (value == 0) ? string.Empty : value.ToString(); } }
        public int bankerPair { set { Labels[4].text = (value == 0) ? string.Empty : value.ToString(); } }
        public int playerPair { set { Labels[5].text = (value == 0) ? string.Empty : value.ToString(); } }


        public void Reset()
        {
            banker = 0;
            player = 0;
            tie = 0;
            bankerPair = 0;
            playerPair = 0;
        }
    }
}
