/*
 * Represents one playing card: an integer result encodes rank and suit, and the open flag decides
 * whether that value is drawn as a face sprite or as the back ("logo"). Setting either open or
 * result goes through the result setter, which rebuilds the sprite and, only while open, the rank
 * in number. Show, ShowThirdCard, MoveForThirdCard and Hide drive the NGUI position and alpha
 * tweens on the same GameObject, looking them up when first needed.
 */
using UnityEngine;

namespace Solvovia
{
public class Card : MonoBehaviour
{
    public UISprite display;
    
    [HideInInspector]
    public int number;
    private bool _open;
    private int _result = 0;

    /// <summary>
    /// A card drawn as the back scores -1; ranks 10 to 13, and the 0 left by reset, score 0; any
    /// other rank scores itself, e.g. an open rank-7 card gives 7.
    /// </summary>
    public int score
    {
        get {
            if(display.spriteName.Equals("logo")) return -1;

            if(number > 9 || number <= 0) return 0;
            return number;
        }
    }

    public bool open {
        get {
            return _open;
        }
        set {
            _open = value;
            // Re-running the result setter redraws the card for the new state: closing shows the
            // back, and opening draws the face of the stored result.
            result = _result;
        }
    }
    public int result {
        get{
            return _result;
        }
        set {
            _result = value;
            // The back is drawn first, so a closed card or an out-of-range value keeps showing the
            // back and leaves number unchanged.
            display.spriteName = "logo";
            if(!open) return;

            if(value < 0 || value > 52) return;
            int flowerIndex = value % 4;
            // Results map four per rank: 1 to 4 give rank 1, and 37 to 40 give rank 10. For
            // example, 37 gives number 10 and flowerIndex 1, so the sprite name is "A" followed by
            // the decimal text of flowerPow[1].
            number = 1 + (value - 1) / 4;
            
            string value_str;
            if(number == 10) value_str = "A";
            else if(number == 11) value_str = "B";
            else if(number == 12) value_str = "C";
            else if(number == 13) value_str = "D";
            else value_str = number.ToString();
            string flower = flowerPow[flowerIndex].ToString();
            display.spriteName = value_str + flower;
        }
    }
    private TweenPosition tp;
    private TweenAlpha ta;
    public Vector3 fromPos;
    public Vector3 toPos;
    public Vector3 toPosMoveForThirdCard;
    static int[] flowerPow = new int[] {0x8,0x1,0x2,0x4};
    public void Show() {
        display.enabled = true;
        display.alpha = 1f;
        if(tp == null)  tp = gameObject.GetComponent<TweenPosition>();
        if(tp == null) return;
        tp.@from = fromPos ;
        tp.to = toPos;
        tp.delay = 0;
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void ShowThirdCard() {
        display.enabled = true;
        if(ta == null)  ta = gameObject.GetComponent<TweenAlpha>();
        if(ta != null) {
            ta.from = 0;
            ta.to = 1;
            ta.duration = 1/30.0f;
            ta.ResetToBeginning();
            ta.PlayForward();
        }
        if(tp == null)  tp = gameObject.GetComponent<TweenPosition>();
        if(tp != null) {
            tp.from = fromPos ;
            tp.to = toPos;
            tp.duration = 10/30.0f;
            tp.delay = 0;
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        else return;
    }
    public void MoveForThirdCard() {
        if(tp == null)  tp = gameObject.GetComponent<TweenPosition>();
        if(tp == null) return;
        if(tp != null) {
            // Starts from the card's current local position rather than fromPos, so a card that is
            // still moving continues from where it is.
            tp.@from = gameObject.transform.localPosition;
            tp.to = toPosMoveForThirdCard;
            tp.duration = 6/30.0f;
            tp.delay = 0.07f;
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        else return;
    }
    // 发牌时产生音效
    public void PlayDealSound() {
        GameCenter.instance.playOnceSound("card_a");
    }
    // 打开卡牌
    public void Open() {
        open = true;
    }

    public void Flip() {
        open = !open;
    }

    public void Hide() {
        if(ta == null)  ta = gameObject.GetComponent<TweenAlpha>();
        if(ta != null) {
            ta.from = 1;
            ta.to = 0;
            ta.duration = 1/6.0f;
            ta.ResetToBeginning();
            ta.PlayForward();
        }
    }
    public void reset() {
        display.spriteName = "logo";
        display.enabled = false;
        number = 0;
        open = false;
        if(tp == null)  tp = gameObject.GetComponent<TweenPosition>();
        if(tp == null) return;
    }

    public void init() {
        // Assigning through the property redraws the card for a zero result.
        result = 0;
    }
}

}
