/*
 * Arranges one sprite per Menu entry around an ellipse the size of the widget, like a carousel,
 * and turns the ring by the angle RA. Start creates the sprites through CREATE_OPTIONS. Each
 * Update then either moves a timed turn started by ROT_TO_OPTIONS forward or adds the per-frame
 * spin ADD_RA, and it works out every option's position, scale and sprite slot again. Options near
 * the bottom of the ellipse are scaled toward NEAR_SC and options near the top toward FAR_SC. When
 * a timed turn ends, the Finish event gets the target index, and the targeted option stays fully
 * opaque while the rest are dimmed.
 */
using System;
using UnityEngine;

namespace Public
{
    public class Z_ROUND_MENU : MonoBehaviour {
        public UIAtlas ATLAS_p;
        public string[] Menu;
        private UIWidget WIDGET_p;
        /// <summary>
        /// Number of options created so far. Every loop runs to this count, not to Menu.Length.
        /// </summary>
        private int ALL_OPTIONS;
        private UISprite[] DRAW_p;
        private OPTIONS_STRUCT[] OPTIONS_p;
        private float NOW_TIME;
        private float ALL_TIME;
        /// <summary>
        /// RA is the current angle in degrees and ADD_RA the spin added each frame. RA1 and RA2 are
        /// the start and end of a timed turn, and ROT_MODE picks the turn direction.
        /// </summary>
        private int ROT_MODE;
        private float RA;
        private float ADD_RA;
        private float RA1;
        private float RA2;
        /// <summary>
        /// Scratch arrays for the depth ordering, reused each frame.
        /// </summary>
        private int[] SORT_KEY;
        private int[] SORT_ITEM;
        [HideInInspector]
        public int m_iTempTarget = 0;
        public float FAR_SC = 1f;
        public float NEAR_SC = 1f;
        /// <summary>
        /// Index of the option being turned to or highlighted, or -1 for none.
        /// </summary>
        private int TARGET_OPTIONS = -1;
        /// <summary>
        /// While this is false, Update does nothing at all, which holds the menu still for a short
        /// delay after ROT_TO_OPTIONS.
        /// </summary>
        private bool StartTurn = true;
        private struct OPTIONS_STRUCT {
            public string NAME;
            public float X;
            public float Y;
            public int Z;
            public float SC;
        }
        public event Action<int> Finish;
        private void Start() {
            if(WIDGET_p == null)
                WIDGET_p = gameObject.GetComponent<UIWidget>();
            NOW_TIME = 0f;
            ALL_TIME = 0f;
            ALL_OPTIONS = 0;
            DRAW_p = new UISprite[Menu.Length];
            OPTIONS_p = new OPTIONS_STRUCT[Menu.Length];
            SORT_KEY = new int[Menu.Length];
            SORT_ITEM = new int[Menu.Length];
            for (var ii = 0; ii < Menu.Length; ++ii)
                CREATE_OPTIONS (Menu[ii]);
        }
        private void CREATE_OPTIONS(string sprite_name) {
            // Keeps the count within the size the arrays were created with.
            if (ALL_OPTIONS >= Menu.Length) {
                return;
            }
            if (WIDGET_p == null)
                WIDGET_p = gameObject.GetComponent<UIWidget>();
            OPTIONS_p[ALL_OPTIONS].NAME = sprite_name;
            // A sprite already in this slot is kept, and only the name is recorded.
            if (DRAW_p[ALL_OPTIONS] == null) {
                DRAW_p[ALL_OPTIONS] = NGUITools.AddSprite(gameObject, ATLAS_p, sprite_name);
                DRAW_p[ALL_OPTIONS].depth     = WIDGET_p.depth;
                DRAW_p[ALL_OPTIONS].spriteName = sprite_name;
                SPECIAL_DRAW.SNAP(DRAW_p[ALL_OPTIONS]);
            }
            ++ALL_OPTIONS;
        }
        public void SET_RA(float ra) { RA = SPECIAL_DRAW.FIX_RA(ref ra); }
        public void SetAlpha(float value) {
            for (var ii = 0; ii < ALL_OPTIONS; ++ii)
                DRAW_p[ii].alpha = value;
        }
        /// <summary>
        /// Starts a continuous spin and clears the target, so the highlight is no longer refreshed.
        /// A timed turn in progress sets this spin to zero each frame.
        /// </summary>
        public void SET_ADD_RA(float ra) {
            ADD_RA = SPECIAL_DRAW.FIX_RA(ref ra);
            TARGET_OPTIONS = -1;
            StartTurn = true;
        }
        /// <summary>
        /// Ignores a target outside 0 to ALL_OPTIONS-1 and a mode outside 0 to 2.
        /// </summary>
        public void ROT_TO_OPTIONS(int target_options, float need_sec, int rot_mode) {
            if (target_options < 0) {
                return;
            }
            if (target_options >= ALL_OPTIONS) {
                return;
            }
            if (rot_mode < 0) {
                return;
            }
            if (rot_mode > 2) {
                return;
            }
            // Keeps the duration positive, because Update treats an ALL_TIME of 0 as no turn
            // running.
            if (need_sec == 0f) {
                need_sec = 0.0001f;
            }
            NOW_TIME   = 0f;
            ALL_TIME = need_sec;
            ROT_MODE       = rot_mode;
            RA1            = RA;
            // Example: 4 options give 90 degrees per option, so target 3 turns to 270.
            RA2     = 360f / ALL_OPTIONS * target_options;
            TARGET_OPTIONS   = target_options;
            StartTurn       = false;
            // Update stays frozen for 0.3 seconds before the turn starts moving.
            Invoke("RestartTurn", 0.3f);
        }

        private void RestartTurn() {
            CancelInvoke("RestartTurn");
            StartTurn = true;
        }

        public void Update() {
            if (WIDGET_p == null) {
                return;
            }
            if (ALL_OPTIONS <= 0) {
                return;
            }
            if (!StartTurn) {
                return;
            }
            if (ALL_TIME > 0f) {
                ADD_RA = 0f;
                NOW_TIME += Time.deltaTime;
                if (NOW_TIME >= ALL_TIME) {
                    // On the last step RA lands exactly on RA2, and the timer is cleared before
                    // Finish is raised.
                    RA = RA2;
                    NOW_TIME = 0f;
                    ALL_TIME = 0f;
                    if (Finish != null)
                        Finish(TARGET_OPTIONS);
                } else {
                    var t = NOW_TIME / ALL_TIME;
                    var ra2 = RA2;
                    switch (ROT_MODE) {
                        // Mode 0 takes the shorter way round, so from 0 to 270 it goes to -90
                        // instead. Mode 1 always moves to a larger angle and mode 2 to a smaller
                        // one.
                        case 0:
                            if (ra2 - RA1 > 180f) {
                                ra2 -= 360f;
                            }
                            if (ra2 - RA1 < -180f) {
                                ra2 += 360f;
                            }
                            // The int cast makes the angle move in whole-degree steps.
                            RA = RA1 + (int)((ra2 - RA1) * t);
                            break;
                        case 1:
                            if (ra2 < RA1) {
                                ra2 += 360f;
                            }
                            RA = RA1 + (int)((ra2 - RA1) * t);
                            break;
                        case 2:
                            if (ra2 > RA1) {
                                ra2 -= 360f;
                            }
                            RA = RA1 + (int)((ra2 - RA1) * t);
                            break;
                    }
                }
            }
            // h_sc squashes the circle of radius w/2 into an ellipse w wide and h tall.
            var w = WIDGET_p.localSize.x;
            var h = WIDGET_p.localSize.y;
            var h_sc = 0f;
            if (w > 0f) {
                h_sc = h / w;
            }
            RA            += ADD_RA;
            SPECIAL_DRAW.FIX_RA(ref RA);
            var one_ra = 360 / (float)ALL_OPTIONS;
            var r = w / 2f;
            var sc_range = NEAR_SC - FAR_SC;
            var base_sc = (NEAR_SC + FAR_SC) / 2f;
            for (var i = 0; i < ALL_OPTIONS; ++i) {
                var x = r;
                var y = 0f;
                // Option i is placed at one_ra * i - RA - 90 degrees. When RA equals a target's
                // option angle, that target lands on the same spot of the ellipse as any other
                // target would.
                SPECIAL_DRAW.ROT_2D(ref x, ref y, (one_ra * i) - RA - 90f);
                y *= h_sc;
                // The top of the ellipse (y = h/2) gives FAR_SC and the bottom (y = -h/2) gives
                // NEAR_SC. x is then stretched by the same difference from the average scale.
                var now_sc = (sc_range * ((-y + (h / 2f)) / h)) + FAR_SC;
                x *= now_sc - base_sc + 1f;
                OPTIONS_p[i].X  = x;
                OPTIONS_p[i].Y  = y;
                OPTIONS_p[i].SC = now_sc;
                // Keys rise as y falls, so the sort puts the highest option first. Tied keys may
                // come back in any order.
                SORT_KEY[i]    = (int)-y;
                SORT_ITEM[i]   = i;
            }
            Array.Sort(SORT_KEY, SORT_ITEM, 0, ALL_OPTIONS);
            for (var j = 0; j < ALL_OPTIONS; ++j) {
                // Z is the sprite slot an option is drawn with: the highest option uses slot 0 and
                // the lowest uses the last slot.
                OPTIONS_p[SORT_ITEM[j]].Z = j;
            }
            var obj_sort = 0;
            var theObj = 0;
            for (var i = 0; i < ALL_OPTIONS; ++i) {
                obj_sort = OPTIONS_p[i].Z;
                // Options move between sprite objects each frame through their names, so a sprite
                // index does not stay tied to one option.
                DRAW_p[obj_sort].spriteName = OPTIONS_p[i].NAME;
                SPECIAL_DRAW.SET_XY(DRAW_p[obj_sort], OPTIONS_p[i].X, OPTIONS_p[i].Y);
                SPECIAL_DRAW.SNAP(DRAW_p[obj_sort], OPTIONS_p[i].SC);
                var rotation = WIDGET_p.transform.rotation;
                // For a widget turned only about z, negating z gives the inverse turn, so the
                // sprites stay upright on screen.
                rotation.z = -rotation.z;
                DRAW_p[obj_sort].transform.localRotation = rotation;
                if (TARGET_OPTIONS > -1 && TARGET_OPTIONS == i) {
                    theObj = obj_sort;
                }
            }
            if (TARGET_OPTIONS <= -1) {
                return;
            }
            // Dims every sprite, then restores full alpha on the one now showing the target.
            SetAlpha(0.3f);
            DRAW_p[theObj].alpha = 1f;
        }
    }
}
