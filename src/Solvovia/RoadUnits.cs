using UnityEngine;

namespace Solvovia {
    // a cell of the bead road: the winner's sprite, its point and the pair dots
    public class BeadRoadUnit : MonoBehaviour {
        public UISprite sprResult = null;
        public UILabel txtPoint = null;
        public UISprite sprBankerPair = null;
        public UISprite sprPlayerPair = null;

        public void setShowResult(eResultType resultType, ePairType pairType, int winPoint) {
            RoadUnitShow.result(sprResult, resultType, "b");
            // The point label is optional. A cell without one only shows the sprite.
            if (txtPoint != null) {
                txtPoint.text = winPoint.ToString();
            }
            RoadUnitShow.pairs(sprBankerPair, sprPlayerPair, pairType);
        }

        public void reset() {
            // Only the alpha is cleared and spriteName stays. setShowResult sets the alpha back to
            // 1.
            sprResult.alpha = 0.0f;
            if (txtPoint != null) {
                txtPoint.text = string.Empty;
            }
            RoadUnitShow.pairs(sprBankerPair, sprPlayerPair, ePairType.eNone);
        }
    }

    // a cell of the big road: a ring of the winner's colour, the ties on it and the pair dots
    public class BigRoadUnit : MonoBehaviour {
        public UISprite sprResult = null;
        public UILabel txtTie = null;
        public UISprite sprBankerPair = null;
        public UISprite sprPlayerPair = null;

        public void setShowResult(eResultType resultType, ePairType pairType, int winPoint) {
            // Names run "r0" banker, "r1" player, "r2" tie.
            RoadUnitShow.result(sprResult, resultType, "r");
            RoadUnitShow.pairs(sprBankerPair, sprPlayerPair, pairType);
        }

        public void reset() {
            sprResult.alpha = 0.0f;
            if (txtTie != null) {
                txtTie.text = string.Empty;
            }
            RoadUnitShow.pairs(sprBankerPair, sprPlayerPair, ePairType.eNone);
        }
    }

    // a cell of the big-eye road ("s3" red, "s4" blue as the ask road shows them)
    public class BigEyeRoadUnit : MonoBehaviour {
        public UISprite sprResult = null;

        public void setShowResult(eSmallRoadMark smallRoadMark) {
            // The red or blue sprite name is passed in, so each derived road can use its own pair
            // of sprites.
            RoadUnitShow.mark(sprResult, smallRoadMark, "s3", "s4");
        }

        public void reset() {
            sprResult.alpha = 0.0f;
        }
    }

    // a cell of the cockroach road ("s5" red, "s6" blue as the ask road shows them)
    public class CockroachRoadUnit : MonoBehaviour {
        public UISprite sprResult = null;

        public void setShowResult(eSmallRoadMark smallRoadMark) {
            RoadUnitShow.mark(sprResult, smallRoadMark, "s5", "s6");
        }

        public void reset() {
            sprResult.alpha = 0.0f;
        }
    }

    // what the road cells share
    public static class RoadUnitShow {
        public static void result(UISprite spr, eResultType resultType, string prefix) {
            spr.alpha = 1.0f;
            // The sprite name is the prefix plus the enum number, for example "b0" banker, "b1"
            // player, "b2" tie. Renumbering eResultType changes which sprites load.
            spr.spriteName = prefix + (int)resultType;
        }

        public static void pairs(UISprite banker, UISprite player, ePairType pairType) {
            // A null dot is skipped, so cells without pair dots are allowed.
            if (banker != null) {
                banker.alpha = (pairType == ePairType.eBankerPair || pairType == ePairType.eBoth) ? 1.0f : 0.0f;
            }
            if (player != null) {
                player.alpha = (pairType == ePairType.ePlayerPair || pairType == ePairType.eBoth) ? 1.0f : 0.0f;
            }
        }

        public static void mark(UISprite spr, eSmallRoadMark smallRoadMark, string red, string blue) {
            // eNone hides the sprite and leaves its old name in place.
            spr.alpha = smallRoadMark == eSmallRoadMark.eNone ? 0.0f : 1.0f;
            if (smallRoadMark != eSmallRoadMark.eNone) {
                spr.spriteName = smallRoadMark == eSmallRoadMark.eRed ? red : blue;
            }
        }
    }
}
