/*
 * Shows a single derived-road cell as a sprite. eNone hides it with zero alpha, and other marks
 * make it visible with a sprite chosen by the mark.
 */
using UnityEngine;

namespace Solvovia {
    public class SmallRoadUnit : MonoBehaviour {
        public UISprite sprResult = null;

        public void setShowResult(eSmallRoadMark smallRoadMark) {
            // Any value not matched below stays visible with whatever sprite it last had.
            sprResult.alpha = 1.0f;
            switch (smallRoadMark) {
                case eSmallRoadMark.eNone:
                    sprResult.alpha = 0.0f;
                    break;
                case eSmallRoadMark.eRed:
                    sprResult.spriteName = "s1";
                    break;
                case eSmallRoadMark.eBlue:
                    sprResult.spriteName = "s2";
                    break;
            }
        }

        public void reset() {
            sprResult.alpha = 0.0f;
        }
    }
}
