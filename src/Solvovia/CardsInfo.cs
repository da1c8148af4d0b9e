/*
 * Groups one hand's cards, totals their points from the raw result values, and passes init and
 * reset on to each card.
 */
using UnityEngine;

namespace Solvovia
{
public class CardsInfo : MonoBehaviour {

    public Card[] Cards;
    public bool stepToThirdCard = false;
    public int point {
        get {
            int sum = 0;
            int num = stepToThirdCard ? 3 : 2;
            for(int i=0;i<num;++i){
                // Uses result rather than number, so it also works on cards that are still face
                // down. For example, results 37, 20 and 33 give 0+5+9 = 14, which is point 4 once
                // a third card counts.
                var number = 1 + (Cards[i].result - 1) / 4;
                sum += number > 9 || number <= 0 ? 0 : number;
            }
            return sum%10;
        }
    }

    public void init() {
        for(int i=0; i < this.Cards.Length; ++i) {
            Cards[i].init();
        }
    }

    public void reset() {
        for(int i=0; i < this.Cards.Length; ++i) {
            Cards[i].reset();
        }
        stepToThirdCard = false;
    }

    public bool isPair() {
        // number is set only when a card is opened, so this is meaningful only after both cards
        // are open.
        return Cards[0].number == Cards[1].number;
    }
}
}
