/*
 * Shows an integer as a row of up to ten digit sprites from an NGUI atlas, sized to the widget's
 * height and aligned by its pivot, and counts it to a new value over a short time. Start builds
 * one sprite per slot, and the atlas setter measures the digit size and then has COUNT_ALL_OBJ lay
 * out the digits of NUMBER. While NOW_TIME is below ALL_TIME, Update moves NUMBER from NUMBER1
 * toward NUMBER2 and redoes the layout only when the shown value changes; otherwise it redoes the
 * layout when the widget's pivot changes. The SET_NUMBER methods only set the target and timing,
 * and later frames do the work.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Public
{
    public class Z_NUMBER_OBJ : MonoBehaviour {
        private UIWidget WIDGET_p;
        private UIWidget.Pivot PIVOT;
        public UIAtlas ATLAS_p;
        public string[] DRAW_NAME_p;
        /// <summary>
        /// Ten digit slots: slot 9 holds the ones digit, slot 8 the tens, and so on. NOW_NUM is the
        /// digit on the sprite now and NEW_NUM the one wanted, and -1 means the slot is blank.
        /// </summary>
        private NUMBER_STRUCT[] NUMBER_p;
        /// <summary>
        /// NUMBER is the value on screen, NUMBER1 is where a count starts and NUMBER2 is where it
        /// ends.
        /// </summary>
        public int NUMBER;
        public int NUMBER1;
        public int NUMBER2;
        private float NUMBER_W;
        private float NUMBER_H;
        /// <summary>
        /// Elapsed and total seconds of the current count. A count runs while NOW_TIME is below
        /// ALL_TIME, and both are set to 0.2 when it is idle.
        /// </summary>
        private float NOW_TIME;
        private float ALL_TIME;
        private int INIT_FL;
        public float SPACING;
        private Color ENABLE_COLOR =  new Color(1f, 1f, 1f, 1f);
        /// <summary>
        /// Blank slots keep this almost invisible alpha rather than being disabled.
        /// </summary>
        private Color DISENABLE_COLOR = new Color(1f, 1f, 1f, 0.001f);
        /// <summary>
        /// Scale and start position worked out in COUNT_ALL_OBJ.
        /// </summary>
        private Vector2 S_SC;
        private Vector3 S_POS;
        private struct NUMBER_STRUCT  {
            public UISprite DRAW_p;
            public int NOW_NUM;
            public int NEW_NUM;
        }
        private void Start() {
            WIDGET_p = gameObject.GetComponent<UIWidget>();
            // Sprites are built only while INIT_FL is zero. SET_ATLAS(UIAtlas) and COUNT_ALL_OBJ
            // index NUMBER_p, so they need this step to have run.
            if (INIT_FL == 0) {
                // With ALL_TIME at 0.2 and NOW_TIME at 0, the first Update counts from NUMBER1 to
                // NUMBER2 over 0.2 seconds.
                if (ALL_TIME == 0f) {
                    ALL_TIME = 0.2f;
                }
                // The names run num_0 to num_9, so a digit value indexes its own sprite name. Any
                // names set in the Inspector are replaced.
                DRAW_NAME_p = new string[10];
                for (var i = 0; i < 10; ++i) {
                    DRAW_NAME_p[i] = string.Format("num_" + i);
                }
                NUMBER_p = new NUMBER_STRUCT[10];
                for (var i = 0; i < 10; ++i) {
                    NUMBER_p[i].DRAW_p = NGUITools.AddSprite(gameObject, ATLAS_p, DRAW_NAME_p[i]);
                    // -1 in both fields marks the slot blank, so the first layout writes every
                    // digit it needs.
                    NUMBER_p[i].NOW_NUM = -1;
                    NUMBER_p[i].NEW_NUM = -1;
                    NUMBER_p[i].DRAW_p.depth = WIDGET_p.depth;
                }
                SET_ATLAS(ATLAS_p);
            }
        }
        /// <summary>
        /// Loads an atlas prefab from Resources by name. It does nothing if that atlas is already
        /// set, and it leaves the atlas cleared when the name is null or the load gives no
        /// GameObject.
        /// </summary>
        private int SET_ATLAS(string atlas_name) {
            if (ATLAS_p != null && ATLAS_p.name == atlas_name) {
                return 0;
            }
            SET_ATLAS((UIAtlas)null);
            if (atlas_name == null) {
                return 0;
            }
            var gameObject = Resources.Load(atlas_name) as GameObject;
            if (gameObject != null) {
                SET_ATLAS(gameObject.GetComponent<UIAtlas>());
            }
            return 0;
        }
        /// <summary>
        /// Clears every slot's atlas and the digit size first, so a null argument leaves the digits
        /// with no atlas.
        /// </summary>
        private int SET_ATLAS(UIAtlas atlas_p) {
            ATLAS_p = null;
            NUMBER_W = 0f;
            NUMBER_H = 0f;
            for (var i = 0; i < 10; ++i) {
                NUMBER_p[i].DRAW_p.atlas = null;
            }
            if (atlas_p == null) {
                return 0;
            }
            ATLAS_p = atlas_p;
            for (var i = 0; i < 10; ++i) {
                NUMBER_p[i].DRAW_p.atlas = ATLAS_p;
            }
            // Every slot is sized from slot 0's atlas sprite, so all digit sprites are taken to
            // share one size.
            var atlasSprite = NUMBER_p[0].DRAW_p.GetAtlasSprite();
            NUMBER_W = atlasSprite.width;
            NUMBER_H = atlasSprite.height;
            COUNT_ALL_OBJ();
            return 0;
        }
        /// <summary>
        /// Lays out NUMBER. It fills digits right to left and scales each sprite so its height
        /// fills the widget's height. It places the used slots left to right from a start set by
        /// the pivot, and it changes a sprite name only when that slot's digit changed.
        /// </summary>
        private int COUNT_ALL_OBJ() {
            int i;
            for (i = 0; i < 10; ++i) {
                NUMBER_p[i].NEW_NUM = -1;
            }
            var rest = NUMBER;
            float digitCount = 0f;
            // Example: NUMBER 305 gives slot 9 = 5, slot 8 = 0, slot 7 = 3 and a digitCount of 3,
            // which leaves slots 0 to 6 blank. A NUMBER of 0 still fills slot 9 with one digit.
            for (i = 9; i >= 0; --i) {
                NUMBER_p[i].NEW_NUM = rest % 10;
                digitCount += 1f;
                rest /= 10;
                if (rest == 0) {
                    break;
                }
            }
            S_SC.y = 0f;
            if (NUMBER_H != 0f) {
                // Example: a widget 40 high and digits 20 high give a scale of 2 on both axes.
                // With no atlas the height is 0 and the scale stays 0.
                S_SC.y = WIDGET_p.localSize.y / NUMBER_H;
            }
            S_SC.x = S_SC.y;
            // Distance from the first digit's centre to the last one's. For 3 digits 20 wide with
            // SPACING 4 at scale 2, this is 24 * 2 * 2 = 96.
            var totalWidth = (NUMBER_W + SPACING) * S_SC.x * (digitCount - 1f);
            switch (WIDGET_p.pivot) {
                case UIWidget.Pivot.Left:
                    // Puts the first digit's left edge on the widget origin.
                    S_POS.x = NUMBER_W * S_SC.x / 2f;
                    S_POS.y = 0f;
                    break;
                case UIWidget.Pivot.Center:
                    // Centres the row: with the 96 above, the first digit's centre sits at -48 and
                    // the last one's at 48.
                    S_POS.x = -totalWidth / 2f;
                    S_POS.y = 0f;
                    break;
                case UIWidget.Pivot.Right:
                    // Puts the last digit's right edge on the widget origin.
                    S_POS.x = -(NUMBER_W * S_SC.x / 2f) - totalWidth;
                    S_POS.y = 0f;
                    break;
            }
            S_POS.z = 0f;
            for (i = 0; i < 10; ++i) {
                NUMBER_p[i].DRAW_p.width = (int)NUMBER_W;
                NUMBER_p[i].DRAW_p.height = (int)NUMBER_H;
                NUMBER_p[i].DRAW_p.transform.localScale = S_SC;
                // Slots run from 0 to 9, so used slots get increasing x from left to right.
                if (NUMBER_p[i].NEW_NUM >= 0) {
                    NUMBER_p[i].DRAW_p.color = ENABLE_COLOR;
                    NUMBER_p[i].DRAW_p.transform.localPosition = S_POS;
                    S_POS.x += (NUMBER_W + SPACING) * S_SC.x;
                } else {
                    NUMBER_p[i].DRAW_p.color = DISENABLE_COLOR;
                }
                // Skipping unchanged digits avoids setting the same spriteName on every frame of a
                // count.
                if (NUMBER_p[i].NOW_NUM == NUMBER_p[i].NEW_NUM) {
                    continue;
                }
                if (NUMBER_p[i].NEW_NUM >= 0) {
                    NUMBER_p[i].DRAW_p.spriteName = DRAW_NAME_p[NUMBER_p[i].NEW_NUM];
                }
                NUMBER_p[i].NOW_NUM = NUMBER_p[i].NEW_NUM;
            }
            // Stored so Update can notice a later pivot change.
            PIVOT = WIDGET_p.pivot;
            return 0;
        }
        /// <summary>
        /// Keeps both alphas. The new colour reaches the sprites on the next COUNT_ALL_OBJ, not at
        /// once.
        /// </summary>
        public int SET_RGB(float r, float g, float b) {
            ENABLE_COLOR.r = r;
            ENABLE_COLOR.g = g;
            ENABLE_COLOR.b = b;
            DISENABLE_COLOR.r = r;
            DISENABLE_COLOR.g = g;
            DISENABLE_COLOR.b = b;
            return 0;
        }
        /// <summary>
        /// Leaves 0.001 seconds of the span, so the next Update with a deltaTime at least that
        /// large jumps straight to n.
        /// </summary>
        public int SET_NUMBER(int n) {
            NUMBER2 = n;
            NOW_TIME = 0.199f;
            ALL_TIME = 0.2f;
            return 0;
        }
        /// <summary>
        /// Counts to n over 0.2 seconds, starting from NUMBER1 (the last finished target), not from
        /// whatever NUMBER shows mid-count.
        /// </summary>
        public int SET_NUMBER2(int n) {
            NUMBER2 = n;
            NOW_TIME = 0f;
            ALL_TIME = 0.2f;
            return 0;
        }
        public int SET_NUMBER2(int n, float need_sec) {
            // A zero duration falls back to the near-instant SET_NUMBER.
            if (need_sec == 0f) {
                return SET_NUMBER(n);
            }
            NUMBER2 = n;
            NOW_TIME = 0f;
            ALL_TIME = need_sec;
            return 0;
        }
        public void Update() {
            if (NOW_TIME < ALL_TIME) {
                var oldNumber = NUMBER;
                NOW_TIME += Time.deltaTime;
                if (NOW_TIME >= ALL_TIME) {
                    NUMBER = NUMBER2;
                    NUMBER1 = NUMBER2;
                    // Setting both to 0.2 ends the count and marks the object idle.
                    NOW_TIME = 0.2f;
                    ALL_TIME = 0.2f;
                } else {
                    // Example: NUMBER1 100, NUMBER2 200, ALL_TIME 0.2 and NOW_TIME 0.05 give a
                    // rate of 0.25 and a NUMBER of 125. The cast truncates toward zero.
                    var rate = NOW_TIME / ALL_TIME;
                    NUMBER = NUMBER1 + (int)((NUMBER2 - NUMBER1) * rate);
                }
                if (oldNumber != NUMBER) {
                    COUNT_ALL_OBJ();
                }
                return;
            }
            // When idle, the layout is redone only if the pivot changed, so the alignment follows
            // pivot edits.
            if (WIDGET_p.pivot == PIVOT) {
                return;
            }
            PIVOT = WIDGET_p.pivot;
            COUNT_ALL_OBJ();
        }
        /// <summary>
        /// Looks up obj_name under the root of go's hierarchy and returns the Z_NUMBER_OBJ found
        /// through the UIWidget on it.
        /// </summary>
        public static Z_NUMBER_OBJ GET_ME(GameObject go, string obj_name) {
            var transform = go.transform.root.FindChild(obj_name);
            var component = transform.gameObject.GetComponent<UIWidget>();
            return component.GetComponent<Z_NUMBER_OBJ>();
        }
    }
}
