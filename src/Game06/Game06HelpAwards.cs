/*
 * Drives a two-section help panel that lists card-hand awards: a normal section with nine hand
 * buttons and a bonus section with six. Awake looks up two explanation sprites by path under the
 * scroll view, hides two word labels, and shows the first entry of each section. OnButtonClick
 * then dispatches on the clicked object's name. It highlights the chosen button in its section,
 * masks the rest, and swaps that section's card sprite, rule text and explanation image together.
 * The info button puts both sections back on their first entry.
 */
using UnityEngine;

namespace Game06
{
    /// <summary>
    /// Expects to sit on the panel's root object so the relative paths used in Awake resolve; every
    /// public reference below is assigned in the inspector.
    /// </summary>
    public class Game06HelpAwards : MonoBehaviour
    {
        /// <summary>
        /// Fields ending in _N belong to the normal section and fields ending in _B to the bonus
        /// section; each case in OnButtonClick touches only one section's set, except btnInfo,
        /// which resets both.
        /// </summary>
        public UISprite CardAward_N;
        public UISprite CardAward_B;
        public UILabel CardAwardText_N;
        public UILabel CardAwardText_B;
        /// <summary>
        /// Indices 0 to 8 map in order to the nine normal-hand cases in OnButtonClick, from 0 for
        /// royal flush to 8 for two pair. Unity replaces this initializer with the
        /// inspector-serialized array, so that array must hold at least nine entries or the
        /// indexing below throws IndexOutOfRangeException.
        /// </summary>
        public UIButton[] BtnFrames_N = new UIButton[9];
        /// <summary>
        /// Indices 0 to 5 map in order to the six bonus cases, from 0 for the four sevens to 5 for
        /// four of a kind with a joker; the same inspector length requirement applies, here six
        /// entries.
        /// </summary>
        public UIButton[] BtnFrames_B = new UIButton[6];
        /// <summary>
        /// Found by path in Awake rather than set in the inspector; OnButtonClick dereferences
        /// both, so a click handled after a failed lookup would throw NullReferenceException.
        /// </summary>
        UISprite Game06SpriteCardExp;
        UISprite Game06SpriteCardExp2;

        /// <summary>
        /// Sets the initial view to entry 0 of each section. Only index 0 of each button array gets
        /// its highlight here; the other frames keep whatever sprite the inspector gave them,
        /// unlike the btnInfo reset, which masks them explicitly.
        /// </summary>
        public void Awake()
        {
            CardAward_N.spriteName = "poker_royalflush";
            CardAward_B.spriteName = "poker_fourof7";
            BtnFrames_N[0].normalSprite = "bud_01";
            BtnFrames_B[0].normalSprite = "bud_02";
            CardAwardText_N.text = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
            // Bonus texts follow one pattern: a full four-layer bet of 800 pays four times the
            // per-layer amount, here 4 × 300,000 = 1,200,000. The other bonus cases keep the same
            // ratio, such as 4 × 260,000 = 1,040,000, so both figures must change together. The
            // \r\n forces a line break inside the label.
            CardAwardText_B.text = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，\r\n如果沒押滿則每層以300,000星幣計算。";

            // transform.Find takes a slash-separated path relative to this object; if any segment
            // is renamed, Find returns null and .gameObject throws, which aborts the rest of
            // Awake.
            GameObject word01 = transform.Find("Scroll View/Grid/01/poker/word").gameObject;
            UILabel word01Text = word01.GetComponent<UILabel>();
            // Disabling only the UILabel component hides the text while the word object itself
            // stays active.
            word01Text.enabled = false;

            GameObject word02 = transform.Find("Scroll View/Grid/02/poker/word").gameObject;
            UILabel word02Text = word02.GetComponent<UILabel>();
            word02Text.enabled = false;

            GameObject CardShow01 = transform.Find("Scroll View/Grid/01/poker/Game06SpriteCardExp").gameObject;
            Game06SpriteCardExp = CardShow01.GetComponent<UISprite>();
            // cardtype images serve the normal section, numbered 1 to 9 in the same order as
            // BtnFrames_N; prize images serve the bonus section, numbered 1 to 6 in the order of
            // BtnFrames_B.
            Game06SpriteCardExp.spriteName = "Game06_cardtype1";

            GameObject CardShow02 = transform.Find("Scroll View/Grid/02/poker/Game06SpriteCardExp2").gameObject;
            Game06SpriteCardExp2 = CardShow02.GetComponent<UISprite>();
            Game06SpriteCardExp2.spriteName = "Game06_prize1";
        }

        /// <summary>
        /// Dispatches on obj.name with an exact, case-sensitive string match, so scene object names
        /// must equal these labels. A null obj throws on the name access; a name matching no case
        /// leaves every sprite and label unchanged.
        /// </summary>
        public void OnButtonClick(GameObject obj)
        {
            switch (obj.name)
            {
                // Each normal case takes the same steps: highlight its own index with bud_01, set
                // the other eight frames to mask, then update the card sprite, rule text and
                // cardtype image. Adding a hand means adding its frame to the masking list of
                // every case as well.
                case "Btn_N_RoyalFlush":
                    // Changing normalSprite swaps the button's resting sprite, so the highlight
                    // stays until another case in this section overwrites it.
                    BtnFrames_N[0].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_royalflush";
                    CardAwardText_N.text = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype1";
                    break;
                // Index 1 pairs with cardtype2; throughout this section the image number is the
                // frame index plus one.
                case "Btn_N_FiveAKind":
                    BtnFrames_N[1].normalSprite = "bud_01";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_fiveplums";
                    CardAwardText_N.text = "4張相同點數加上1張鬼牌，或3張相同點數加上2張鬼牌的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype2";
                    break;
                case "Btn_N_StraightFlush":
                    BtnFrames_N[2].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_straightflush";
                    CardAwardText_N.text = "5張為點數連續又是同花色的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype3";
                    break;
                case "Btn_N_FourAKind":
                    BtnFrames_N[3].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_fourofakind";
                    CardAwardText_N.text = "4張相同點數的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype4";
                    break;
                case "Btn_N_FullHouse":
                    BtnFrames_N[4].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_fullhouse";
                    CardAwardText_N.text = "3張相同點數加上2張相同點數的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype5";
                    break;
                case "Btn_N_Flush":
                    BtnFrames_N[5].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_flush";
                    CardAwardText_N.text = "5張為同花色的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype6";
                    break;
                case "Btn_N_Straight":
                    BtnFrames_N[6].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_straight";
                    CardAwardText_N.text = "5張為點數連續的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype7";
                    break;
                case "Btn_N_ThreeAKind":
                    BtnFrames_N[7].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_threeofakind";
                    CardAwardText_N.text = "3張相同點數加上2張任意牌的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype8";
                    break;
                case "Btn_N_TwoPair":
                    BtnFrames_N[8].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[0].normalSprite = "mask";

                    CardAward_N.spriteName = "poker_twopairs";
                    // This rule text is narrower than plain two pair: one of the two pairs must be
                    // made of J, Q, K or A.
                    CardAwardText_N.text = "2組2張相同點數，並且任1組為J、Q、K、A所組成的牌組。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype9";
                    break;

                // Bonus cases mirror the normal ones but use bud_02 across six frames and never
                // touch the normal section, so each section keeps its own selection independently.
                // Image numbers again equal the frame index plus one.
                case "Btn_B_Seven":
                    BtnFrames_B[0].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_fourof7";
                    CardAwardText_B.text = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，\r\n如果沒押滿則每層以300,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize1";
                    break;
                case "Btn_B_RoyalFlush":
                    BtnFrames_B[1].normalSprite = "bud_02";
                    BtnFrames_B[0].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_royalflush";
                    // Here a joker is allowed, unlike the four-sevens case; the per-layer amount
                    // is 260,000, and four layers give 1,040,000.
                    CardAwardText_B.text = "開出10、J、Q、K、A同花順牌型，可含鬼牌。押滿4層800分則\r\n外送1,040,000星幣，如果沒押滿則每層以260,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize2";
                    break;
                case "Btn_B_FiveAKind":
                    BtnFrames_B[2].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[0].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_fiveplums";
                    CardAwardText_B.text = "含鬼牌開出5張相同數字牌型。押滿4層800分則外送240,000星幣，\r\n如果沒押滿則每層以60,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize3";
                    break;
                case "Btn_B_StraightFlush":
                    BtnFrames_B[3].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[0].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_straightflush";
                    CardAwardText_B.text = "開出同花順牌型，可含鬼牌。押滿4層800分則外送200,000星幣，\r\n如果沒押滿則每層以50,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize4";
                    break;
                // Pos and Neg both concern four of a kind: the Pos text forbids jokers and pays
                // 30,000 per layer, while the Neg text counts a joker and pays 10,000 per layer.
                case "Btn_B_FourAKind_Pos":
                    BtnFrames_B[4].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[0].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_fourofakind";
                    CardAwardText_B.text = "正開鐵支，不得含鬼牌。押滿4層800分則外送120,000星幣，\r\n如果沒押滿則每層以30,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize5";
                    break;
                case "Btn_B_FourAKind_Neg":
                    BtnFrames_B[5].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[0].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_auxiliaryquads";
                    CardAwardText_B.text = "含鬼牌開出4張相同數字牌型。押滿4層800分則外送40,000星幣，\r\n如果沒押滿則每層以10,000星幣計算。";
                    Game06SpriteCardExp2.spriteName = "Game06_prize6";
                    break;

                // Clicks from these three buttons are matched here and leave the panel's sprites
                // and labels as they are.
                case "btnLeft":
                    break;
                
                case "btnRight":
                    break;
                
                case "btnClose":
                    break;
                
                // Resets both sections to entry 0 as Awake shows them, but also masks the
                // remaining frames, which Awake does not. The two word labels that Awake disabled
                // are left untouched.
                case "btnInfo":
                    CardAward_N.spriteName = "poker_royalflush";
                    BtnFrames_N[0].normalSprite = "bud_01";
                    BtnFrames_N[1].normalSprite = "mask";
                    BtnFrames_N[2].normalSprite = "mask";
                    BtnFrames_N[3].normalSprite = "mask";
                    BtnFrames_N[4].normalSprite = "mask";
                    BtnFrames_N[5].normalSprite = "mask";
                    BtnFrames_N[6].normalSprite = "mask";
                    BtnFrames_N[7].normalSprite = "mask";
                    BtnFrames_N[8].normalSprite = "mask";

                    CardAward_B.spriteName = "poker_fourof7";
                    BtnFrames_B[0].normalSprite = "bud_02";
                    BtnFrames_B[1].normalSprite = "mask";
                    BtnFrames_B[2].normalSprite = "mask";
                    BtnFrames_B[3].normalSprite = "mask";
                    BtnFrames_B[4].normalSprite = "mask";
                    BtnFrames_B[5].normalSprite = "mask";

                    // These strings repeat the ones in Awake and in the first case of each
                    // section, so a wording change must be made in all three places to keep the
                    // views consistent.
                    CardAwardText_N.text = "5張為點數連續又是同花色，且牌組為10、J、Q、K、A。";
                    CardAwardText_B.text = "正開4張7鐵支，不得含鬼牌。押滿4層800分則外送1,200,000星幣，\r\n如果沒押滿則每層以300,000星幣計算。";
                    Game06SpriteCardExp.spriteName = "Game06_cardtype1";
                    Game06SpriteCardExp2.spriteName = "Game06_prize1";
                    break;
            }
        }
    }
}
