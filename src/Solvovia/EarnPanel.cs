/*
 * Holds six earnings slots, with five bet areas at indices 0 to 4 and their sum at 5. A round
 * counter is kept as text in Labels[6], so Labels needs at least seven entries. updateEarn takes
 * new totals and derives per-update deltas, updateTempEarns folds pending amounts in, and
 * updatePanel shows total plus pending.
 */
using UnityEngine;

namespace Solvovia
{
public class EarnPanel : MonoBehaviour {
    public UILabel[] Labels;
    
    [HideInInspector] public int[] totalEarn = new int[6];
    [HideInInspector] public int[] tmpEarn = new int[6];
    [HideInInspector] public int[] prevEarn = new int[6];
    [HideInInspector] public int[] singleEarn = new int[6];
    
    public int round {
        get {
            int roundNum;
            // Any text that does not parse as an integer reads as round 0.
            if(int.TryParse(Labels[6].text, out roundNum))
                return roundNum;
            return 0;
        }
        set {
            Labels[6].text = value.ToString();
        }
    }

    public void init() {
        round = 0;
        for(int i=0; i<6; ++i) {
            this.totalEarn[i] = 0;
            this.tmpEarn[i] = 0;
            this.prevEarn[i] = 0;
            this.singleEarn[i] = 0;
        }
        
        for(int i = 0; i < this.Labels.Length; ++i) {
            this.Labels[i].text = "0";
        }
    }

    public void initGameFlow() {
        for(int i=0; i<6; ++i) {
            this.singleEarn[i] = 0;
        }
    }

    public void updateTempEarns() {
        for(int i=0; i<6; ++i) {
            totalEarn[i] += tmpEarn[i];
            // Zeroing prevEarn makes the next updateEarn report whole totals as deltas; tmpEarn
            // itself is not cleared here.
            prevEarn[i] = 0;
        }
    }

    public void updateEarn(int bankerEarn, int playerEarn, int tieEarn, int bankerPairEarn, int playerPairEarn) {
        totalEarn[0] = bankerEarn;
        totalEarn[1] = playerEarn;
        totalEarn[2] = tieEarn;
        totalEarn[3] = bankerPairEarn;
        totalEarn[4] = playerPairEarn;
        totalEarn[5] = 0;
        for(int i=0; i<6; ++i) {
            // The sum at index 5 is complete before i reaches 5, so its delta uses the full total.
            // For example, a previous banker total of 100 and a new one of 150 give singleEarn[0]
            // = 50.
            if(i < 5) totalEarn[5] += totalEarn[i];
            singleEarn[i] = totalEarn[i] - prevEarn[i];
            prevEarn[i] = totalEarn[i];
        }
    }
    public void updatePanel () {
        for(int i = 0; i < 6; ++i) {
            Labels[i].text = (totalEarn[i] + tmpEarn[i]).ToString();
        }
    }
}
}
