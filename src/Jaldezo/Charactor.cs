/*
 * Drives a frame-by-frame sprite animation on one UISprite by setting its sprite name on each
 * Update and switching its atlas to whichever atlas holds that frame. Start fills two lookup
 * tables that map frame names to atlas indices, then begins looping the type 1 sequence. Update
 * reads the shared animateType and animateCounter, builds a zero-padded frame name such as
 * "knight_07" and passes it to paly. On the last frame of a sequence, Update resets the counter
 * and picks the next type. The public methods only reset the counter and set animateType, plus
 * nextAnimateType for the report methods, so their effect appears on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jaldezo
{
    /// <summary>
    /// Needs shower and both atlas arrays assigned from outside, since nothing here creates them
    /// and paly dereferences shower on every frame it plays.
    /// </summary>
    public class Charactor : MonoBehaviour
    {
        /// <summary>
        /// Target sprite: every played frame sets its spriteName, and sets its atlas too whenever
        /// the frame name is in one of the lookup tables.
        /// </summary>
        public UISprite shower;
        /// <summary>
        /// Indexed by the values in altNormalFinder, which run from 0 to 9, so it needs at least
        /// ten entries; otherwise paly throws IndexOutOfRangeException on the first frame mapped to
        /// a missing slot.
        /// </summary>
        public UIAtlas[] normalAtlas;
        /// <summary>
        /// Indexed by the values in altSpecialFinder, which run from 0 to 2, so it needs at least
        /// three entries for the same reason.
        /// </summary>
        public UIAtlas[] specialAtlas;


        /// <summary>
        /// Selects the sequence Update plays: 1 is the startup loop and 2 to 13 are the named
        /// sequences. The value 0, which it holds until Start runs, and any other unmatched value
        /// make Update do nothing.
        /// </summary>
        private int animateType;
        /// <summary>
        /// One-based frame number within the current sequence; Update increments it before building
        /// the name, so a reset to 0 makes the next shown frame 01.
        /// </summary>
        private int animateCounter;
        /// <summary>
        /// Sequence started when the type 9 sequence ends; only the report methods set it, to 2, 3,
        /// 4 or 13.
        /// </summary>
        private int nextAnimateType;

        /// <summary>
        /// Toggled on each type 1 Update so that only every other Update shows a frame; it is not
        /// reset when the counter wraps, so the set of frames shown changes from one cycle to the
        /// next (traced in Update).
        /// </summary>
        private bool slowDown;

        /// <summary>
        /// Maps frame names to an index in specialAtlas; paly consults it only when altNormalFinder
        /// lacks the name.
        /// </summary>
        private Dictionary<string, int> altSpecialFinder = new Dictionary<string, int>();
        /// <summary>
        /// Maps frame names to an index in normalAtlas, so each frame is drawn from the atlas that
        /// packs it.
        /// </summary>
        private Dictionary<string, int> altNormalFinder = new Dictionary<string, int>();

        /// <summary>
        /// Fills both tables before the first Update. Dictionary.Add throws ArgumentException on a
        /// repeated key, so adding a name twice would stop Start before animateType is set and
        /// leave the component idle.
        /// </summary>
        private void Start()
        {
            // Entries are grouped by normal atlas index, and each group is closed by an
            // "AnimationNormalN" entry carrying that same index N.
            altNormalFinder.Add("Robin_awards_21",0);
			altNormalFinder.Add("Robin_awards_22",0);
			altNormalFinder.Add("Robin_awards_23",0);
			altNormalFinder.Add("Robin_awards_24",0);
			altNormalFinder.Add("Robin_awards_27",0);
			altNormalFinder.Add("Robin_awards_28",0);
			altNormalFinder.Add("Robin_awards_31",0);
			altNormalFinder.Add("Robin_awards_33",0);
			altNormalFinder.Add("Robin_in_01",0);
			altNormalFinder.Add("Robin_in_05",0);
			altNormalFinder.Add("Robin_in_06",0);
			altNormalFinder.Add("Robin_in_07",0);
			altNormalFinder.Add("Robin_in_08",0);
			altNormalFinder.Add("Robin_in_09",0);
			altNormalFinder.Add("Robin_in_10",0);
			altNormalFinder.Add("Robin_in_11",0);
			altNormalFinder.Add("Robin_in_12",0);
			altNormalFinder.Add("Robin_in_13",0);
			altNormalFinder.Add("Robin_in_15",0);
			altNormalFinder.Add("Robin_start_06",0);
			altNormalFinder.Add("Robin_start_07",0);
			altNormalFinder.Add("Robin_start_11",0);
			altNormalFinder.Add("Robin_start_12",0);
			// Frames of one sequence are spread over many atlases; "bishop_" names appear in every
			// group from 0 to 9, so the type 2 sequence switches atlas many times as it plays.
			altNormalFinder.Add("bishop_12",0);
			altNormalFinder.Add("bishop_34",0);
			altNormalFinder.Add("bishop_42",0);
			altNormalFinder.Add("knight_01",0);
			altNormalFinder.Add("AnimationNormal0",0);
			altNormalFinder.Add("Mary_06",1);
			altNormalFinder.Add("Mary_07",1);
			altNormalFinder.Add("Robin_awards_19",1);
			altNormalFinder.Add("Robin_awards_20",1);
			altNormalFinder.Add("Robin_awards_25",1);
			altNormalFinder.Add("Robin_awards_26",1);
			altNormalFinder.Add("Robin_awards_29",1);
			altNormalFinder.Add("Robin_awards_30",1);
			altNormalFinder.Add("Robin_awards_32",1);
			altNormalFinder.Add("Robin_awards_34",1);
			altNormalFinder.Add("Robin_awards_35",1);
			altNormalFinder.Add("Robin_awards_36",1);
			altNormalFinder.Add("Robin_awards_37",1);
			altNormalFinder.Add("Robin_awards_38",1);
			altNormalFinder.Add("Robin_awards_39",1);
			altNormalFinder.Add("Robin_in_02",1);
			altNormalFinder.Add("Robin_in_03",1);
			altNormalFinder.Add("Robin_in_04",1);
			altNormalFinder.Add("Robin_in_14",1);
			altNormalFinder.Add("Robin_small_a_08",1);
			altNormalFinder.Add("Robin_small_b_10",1);
			altNormalFinder.Add("Robin_start_08",1);
			altNormalFinder.Add("Robin_start_09",1);
			altNormalFinder.Add("Robin_start_10",1);
			altNormalFinder.Add("baron_12",1);
			altNormalFinder.Add("baron_25",1);
			altNormalFinder.Add("bishop_24",1);
			altNormalFinder.Add("bishop_47",1);
			altNormalFinder.Add("bishop_56",1);
			altNormalFinder.Add("AnimationNormal1",1);
			altNormalFinder.Add("Mary_10",2);
			altNormalFinder.Add("Mary_11",2);
			altNormalFinder.Add("Mary_57",2);
			altNormalFinder.Add("Mary_58",2);
			altNormalFinder.Add("Robin_awards_40",2);
			altNormalFinder.Add("Robin_awards_42",2);
			altNormalFinder.Add("Robin_awards_43",2);
			altNormalFinder.Add("Robin_awards_44",2);
			altNormalFinder.Add("Robin_awards_45",2);
			altNormalFinder.Add("Robin_fail_15",2);
			altNormalFinder.Add("Robin_out_05",2);
			altNormalFinder.Add("Robin_small_a_09",2);
			altNormalFinder.Add("Robin_small_a_10",2);
			altNormalFinder.Add("Robin_small_a_11",2);
			altNormalFinder.Add("Robin_small_a_12",2);
			altNormalFinder.Add("Robin_small_a_13",2);
			altNormalFinder.Add("Robin_small_a_14",2);
			altNormalFinder.Add("Robin_small_a_15",2);
			altNormalFinder.Add("Robin_small_a_16",2);
			altNormalFinder.Add("Robin_small_a_17",2);
			altNormalFinder.Add("Robin_small_a_18",2);
			altNormalFinder.Add("Robin_small_a_19",2);
			altNormalFinder.Add("Robin_small_a_20",2);
			altNormalFinder.Add("Robin_small_a_21",2);
			altNormalFinder.Add("Robin_small_a_22",2);
			altNormalFinder.Add("Robin_small_b_08",2);
			altNormalFinder.Add("Robin_start_03",2);
			altNormalFinder.Add("Robin_start_05",2);
			altNormalFinder.Add("baron_26",2);
			altNormalFinder.Add("baron_27",2);
			altNormalFinder.Add("baron_28",2);
			altNormalFinder.Add("baron_37",2);
			altNormalFinder.Add("bishop_01",2);
			altNormalFinder.Add("knight_11",2);
			altNormalFinder.Add("knight_29",2);
			altNormalFinder.Add("knight_34",2);
			altNormalFinder.Add("knight_36",2);
			altNormalFinder.Add("knight_57",2);
			altNormalFinder.Add("knight_58",2);
			altNormalFinder.Add("AnimationNormal2",2);
			altNormalFinder.Add("Mary_02",3);
			altNormalFinder.Add("Mary_03",3);
			altNormalFinder.Add("Mary_05",3);
			altNormalFinder.Add("Mary_29",3);
			altNormalFinder.Add("Robin_awards_07",3);
			altNormalFinder.Add("Robin_awards_09",3);
			altNormalFinder.Add("Robin_awards_10",3);
			altNormalFinder.Add("Robin_awards_11",3);
			altNormalFinder.Add("Robin_awards_41",3);
			altNormalFinder.Add("Robin_out_01",3);
			altNormalFinder.Add("Robin_small_a_07",3);
			altNormalFinder.Add("Robin_small_b_06",3);
			altNormalFinder.Add("Robin_small_b_07",3);
			altNormalFinder.Add("Robin_small_b_09",3);
			altNormalFinder.Add("Robin_small_b_21",3);
			altNormalFinder.Add("Robin_start_02",3);
			altNormalFinder.Add("Robin_start_04",3);
			altNormalFinder.Add("baron_01",3);
			altNormalFinder.Add("baron_06",3);
			altNormalFinder.Add("baron_09",3);
			altNormalFinder.Add("baron_24",3);
			altNormalFinder.Add("bishop_26",3);
			altNormalFinder.Add("bishop_27",3);
			altNormalFinder.Add("bishop_28",3);
			altNormalFinder.Add("bishop_30",3);
			altNormalFinder.Add("bishop_31",3);
			altNormalFinder.Add("bishop_45",3);
			altNormalFinder.Add("bishop_46",3);
			altNormalFinder.Add("bishop_48",3);
			altNormalFinder.Add("bishop_49",3);
			altNormalFinder.Add("bishop_50",3);
			altNormalFinder.Add("bishop_53",3);
			altNormalFinder.Add("knight_16",3);
			altNormalFinder.Add("knight_17",3);
			altNormalFinder.Add("knight_18",3);
			altNormalFinder.Add("knight_19",3);
			altNormalFinder.Add("knight_20",3);
			altNormalFinder.Add("knight_32",3);
			altNormalFinder.Add("knight_41",3);
			altNormalFinder.Add("knight_42",3);
			altNormalFinder.Add("knight_43",3);
			altNormalFinder.Add("knight_44",3);
			altNormalFinder.Add("knight_49",3);
			altNormalFinder.Add("knight_56",3);
			altNormalFinder.Add("AnimationNormal3",3);
			altNormalFinder.Add("Mary_21",4);
			altNormalFinder.Add("Mary_23",4);
			altNormalFinder.Add("Mary_56",4);
			altNormalFinder.Add("Robin_fail_16",4);
			altNormalFinder.Add("Robin_idle_25",4);
			altNormalFinder.Add("Robin_idle_26",4);
			altNormalFinder.Add("Robin_idle_27",4);
			altNormalFinder.Add("Robin_idle_28",4);
			altNormalFinder.Add("Robin_idle_29",4);
			altNormalFinder.Add("Robin_idle_30",4);
			altNormalFinder.Add("Robin_in_16",4);
			altNormalFinder.Add("Robin_out_02",4);
			altNormalFinder.Add("Robin_out_18",4);
			altNormalFinder.Add("Robin_small_a_01",4);
			altNormalFinder.Add("Robin_small_a_04",4);
			altNormalFinder.Add("Robin_small_b_01",4);
			altNormalFinder.Add("Robin_small_b_11",4);
			altNormalFinder.Add("Robin_small_b_12",4);
			altNormalFinder.Add("Robin_small_b_22",4);
			altNormalFinder.Add("Robin_small_b_23",4);
			altNormalFinder.Add("Robin_start_01",4);
			altNormalFinder.Add("baron_07",4);
			altNormalFinder.Add("baron_17",4);
			altNormalFinder.Add("baron_18",4);
			altNormalFinder.Add("baron_53",4);
			altNormalFinder.Add("baron_54",4);
			altNormalFinder.Add("bishop_02",4);
			altNormalFinder.Add("bishop_16",4);
			altNormalFinder.Add("bishop_36",4);
			altNormalFinder.Add("bishop_38",4);
			altNormalFinder.Add("bishop_44",4);
			altNormalFinder.Add("bishop_51",4);
			altNormalFinder.Add("bishop_54",4);
			altNormalFinder.Add("bishop_57",4);
			altNormalFinder.Add("bishop_58",4);
			altNormalFinder.Add("knight_03",4);
			altNormalFinder.Add("knight_21",4);
			altNormalFinder.Add("knight_27",4);
			altNormalFinder.Add("knight_28",4);
			altNormalFinder.Add("knight_30",4);
			altNormalFinder.Add("knight_31",4);
			altNormalFinder.Add("knight_33",4);
			altNormalFinder.Add("knight_38",4);
			altNormalFinder.Add("knight_39",4);
			altNormalFinder.Add("knight_40",4);
			altNormalFinder.Add("knight_50",4);
			altNormalFinder.Add("knight_51",4);
			altNormalFinder.Add("knight_52",4);
			altNormalFinder.Add("AnimationNormal4",4);
			altNormalFinder.Add("Mary_04",5);
			altNormalFinder.Add("Mary_08",5);
			altNormalFinder.Add("Mary_09",5);
			altNormalFinder.Add("Mary_27",5);
			altNormalFinder.Add("Mary_28",5);
			altNormalFinder.Add("Mary_55",5);
			altNormalFinder.Add("Robin_awards_06",5);
			altNormalFinder.Add("Robin_fail_06",5);
			altNormalFinder.Add("Robin_fail_14",5);
			altNormalFinder.Add("Robin_fail_24",5);
			altNormalFinder.Add("Robin_idle_13",5);
			altNormalFinder.Add("Robin_idle_14",5);
			altNormalFinder.Add("Robin_idle_15",5);
			altNormalFinder.Add("Robin_idle_16",5);
			altNormalFinder.Add("Robin_idle_17",5);
			altNormalFinder.Add("Robin_idle_18",5);
			altNormalFinder.Add("Robin_idle_19",5);
			altNormalFinder.Add("Robin_idle_20",5);
			altNormalFinder.Add("Robin_idle_21",5);
			altNormalFinder.Add("Robin_idle_22",5);
			altNormalFinder.Add("Robin_idle_23",5);
			altNormalFinder.Add("Robin_idle_24",5);
			altNormalFinder.Add("Robin_out_17",5);
			altNormalFinder.Add("Robin_small_a_02",5);
			altNormalFinder.Add("Robin_small_a_05",5);
			altNormalFinder.Add("Robin_small_a_06",5);
			altNormalFinder.Add("Robin_small_b_05",5);
			altNormalFinder.Add("bishop_05",5);
			altNormalFinder.Add("bishop_11",5);
			altNormalFinder.Add("bishop_13",5);
			altNormalFinder.Add("bishop_14",5);
			altNormalFinder.Add("bishop_20",5);
			altNormalFinder.Add("bishop_23",5);
			altNormalFinder.Add("bishop_29",5);
			altNormalFinder.Add("bishop_32",5);
			altNormalFinder.Add("bishop_33",5);
			altNormalFinder.Add("bishop_35",5);
			altNormalFinder.Add("bishop_37",5);
			altNormalFinder.Add("bishop_39",5);
			altNormalFinder.Add("bishop_40",5);
			altNormalFinder.Add("bishop_41",5);
			altNormalFinder.Add("bishop_43",5);
			altNormalFinder.Add("knight_26",5);
			altNormalFinder.Add("AnimationNormal5",5);
			altNormalFinder.Add("Mary_01",6);
			altNormalFinder.Add("Mary_12",6);
			altNormalFinder.Add("Mary_24",6);
			altNormalFinder.Add("Robin_awards_01",6);
			altNormalFinder.Add("Robin_awards_02",6);
			altNormalFinder.Add("Robin_awards_03",6);
			altNormalFinder.Add("Robin_awards_04",6);
			altNormalFinder.Add("Robin_awards_05",6);
			altNormalFinder.Add("Robin_fail_01",6);
			altNormalFinder.Add("Robin_fail_11",6);
			altNormalFinder.Add("Robin_fail_12",6);
			altNormalFinder.Add("Robin_fail_13",6);
			altNormalFinder.Add("Robin_fail_18",6);
			altNormalFinder.Add("Robin_idle_01",6);
			altNormalFinder.Add("Robin_idle_02",6);
			altNormalFinder.Add("Robin_idle_03",6);
			altNormalFinder.Add("Robin_idle_04",6);
			altNormalFinder.Add("Robin_idle_05",6);
			altNormalFinder.Add("Robin_idle_06",6);
			altNormalFinder.Add("Robin_idle_07",6);
			altNormalFinder.Add("Robin_idle_08",6);
			altNormalFinder.Add("Robin_idle_09",6);
			altNormalFinder.Add("Robin_idle_10",6);
			altNormalFinder.Add("Robin_idle_11",6);
			altNormalFinder.Add("Robin_idle_12",6);
			altNormalFinder.Add("Robin_out_12",6);
			altNormalFinder.Add("Robin_out_15",6);
			altNormalFinder.Add("Robin_small_a_03",6);
			altNormalFinder.Add("Robin_small_b_02",6);
			altNormalFinder.Add("Robin_small_b_13",6);
			altNormalFinder.Add("baron_02",6);
			altNormalFinder.Add("baron_11",6);
			altNormalFinder.Add("baron_39",6);
			altNormalFinder.Add("baron_51",6);
			altNormalFinder.Add("baron_58",6);
			altNormalFinder.Add("bishop_04",6);
			altNormalFinder.Add("bishop_10",6);
			altNormalFinder.Add("bishop_15",6);
			altNormalFinder.Add("bishop_52",6);
			altNormalFinder.Add("bishop_55",6);
			altNormalFinder.Add("knight_04",6);
			altNormalFinder.Add("knight_25",6);
			altNormalFinder.Add("knight_35",6);
			altNormalFinder.Add("knight_53",6);
			altNormalFinder.Add("AnimationNormal6",6);
			altNormalFinder.Add("Robin_fail_02",7);
			altNormalFinder.Add("Robin_fail_03",7);
			altNormalFinder.Add("Robin_fail_05",7);
			altNormalFinder.Add("Robin_fail_07",7);
			altNormalFinder.Add("Robin_fail_17",7);
			altNormalFinder.Add("Robin_small_a_23",7);
			altNormalFinder.Add("Robin_small_b_03",7);
			altNormalFinder.Add("Robin_small_b_04",7);
			altNormalFinder.Add("Robin_small_b_20",7);
			altNormalFinder.Add("baron_05",7);
			altNormalFinder.Add("baron_08",7);
			altNormalFinder.Add("baron_10",7);
			altNormalFinder.Add("baron_13",7);
			altNormalFinder.Add("baron_14",7);
			altNormalFinder.Add("baron_15",7);
			altNormalFinder.Add("baron_16",7);
			altNormalFinder.Add("baron_42",7);
			altNormalFinder.Add("baron_44",7);
			altNormalFinder.Add("baron_45",7);
			altNormalFinder.Add("baron_46",7);
			altNormalFinder.Add("baron_47",7);
			altNormalFinder.Add("baron_48",7);
			altNormalFinder.Add("baron_49",7);
			altNormalFinder.Add("bishop_06",7);
			altNormalFinder.Add("bishop_09",7);
			altNormalFinder.Add("bishop_17",7);
			altNormalFinder.Add("bishop_18",7);
			altNormalFinder.Add("bishop_21",7);
			altNormalFinder.Add("bishop_22",7);
			altNormalFinder.Add("bishop_25",7);
			altNormalFinder.Add("knight_05",7);
			altNormalFinder.Add("knight_06",7);
			altNormalFinder.Add("knight_13",7);
			altNormalFinder.Add("knight_15",7);
			altNormalFinder.Add("knight_45",7);
			altNormalFinder.Add("knight_46",7);
			altNormalFinder.Add("knight_47",7);
			altNormalFinder.Add("knight_48",7);
			altNormalFinder.Add("knight_54",7);
			altNormalFinder.Add("AnimationNormal7",7);
			altNormalFinder.Add("Mary_25",8);
			altNormalFinder.Add("Mary_26",8);
			altNormalFinder.Add("Robin_fail_04",8);
			altNormalFinder.Add("Robin_fail_08",8);
			altNormalFinder.Add("Robin_fail_19",8);
			altNormalFinder.Add("Robin_fail_21",8);
			altNormalFinder.Add("Robin_fail_22",8);
			altNormalFinder.Add("Robin_fail_23",8);
			altNormalFinder.Add("Robin_out_03",8);
			altNormalFinder.Add("Robin_out_04",8);
			altNormalFinder.Add("Robin_out_07",8);
			altNormalFinder.Add("Robin_out_08",8);
			altNormalFinder.Add("Robin_out_09",8);
			altNormalFinder.Add("Robin_out_10",8);
			altNormalFinder.Add("Robin_out_11",8);
			altNormalFinder.Add("Robin_out_16",8);
			altNormalFinder.Add("Robin_small_b_14",8);
			altNormalFinder.Add("Robin_small_b_15",8);
			altNormalFinder.Add("Robin_small_b_16",8);
			altNormalFinder.Add("Robin_small_b_17",8);
			altNormalFinder.Add("Robin_small_b_18",8);
			altNormalFinder.Add("Robin_small_b_19",8);
			altNormalFinder.Add("baron_03",8);
			altNormalFinder.Add("baron_04",8);
			altNormalFinder.Add("baron_19",8);
			altNormalFinder.Add("baron_23",8);
			altNormalFinder.Add("baron_40",8);
			altNormalFinder.Add("baron_43",8);
			altNormalFinder.Add("baron_52",8);
			altNormalFinder.Add("baron_56",8);
			altNormalFinder.Add("baron_57",8);
			altNormalFinder.Add("bishop_03",8);
			altNormalFinder.Add("bishop_07",8);
			altNormalFinder.Add("bishop_19",8);
			altNormalFinder.Add("knight_02",8);
			altNormalFinder.Add("knight_07",8);
			altNormalFinder.Add("knight_08",8);
			altNormalFinder.Add("knight_09",8);
			altNormalFinder.Add("knight_10",8);
			altNormalFinder.Add("knight_12",8);
			altNormalFinder.Add("knight_14",8);
			altNormalFinder.Add("knight_22",8);
			altNormalFinder.Add("knight_23",8);
			altNormalFinder.Add("knight_37",8);
			altNormalFinder.Add("knight_55",8);
			altNormalFinder.Add("AnimationNormal8",8);
			altNormalFinder.Add("Mary_13",9);
			altNormalFinder.Add("Mary_14",9);
			altNormalFinder.Add("Mary_15",9);
			altNormalFinder.Add("Mary_16",9);
			altNormalFinder.Add("Mary_17",9);
			altNormalFinder.Add("Mary_18",9);
			altNormalFinder.Add("Mary_19",9);
			altNormalFinder.Add("Mary_20",9);
			altNormalFinder.Add("Mary_22",9);
			altNormalFinder.Add("Robin_awards_08",9);
			altNormalFinder.Add("Robin_fail_09",9);
			altNormalFinder.Add("Robin_fail_10",9);
			altNormalFinder.Add("Robin_fail_20",9);
			altNormalFinder.Add("Robin_fail_25",9);
			altNormalFinder.Add("Robin_out_06",9);
			altNormalFinder.Add("Robin_out_13",9);
			altNormalFinder.Add("Robin_out_14",9);
			altNormalFinder.Add("baron_20",9);
			altNormalFinder.Add("baron_21",9);
			altNormalFinder.Add("baron_22",9);
			altNormalFinder.Add("baron_38",9);
			altNormalFinder.Add("baron_41",9);
			altNormalFinder.Add("baron_50",9);
			altNormalFinder.Add("baron_55",9);
			altNormalFinder.Add("bishop_08",9);
			altNormalFinder.Add("knight_24",9);
			altNormalFinder.Add("AnimationNormal9",9);


            // Names in this table are reached only if they are absent from altNormalFinder, so a
            // name added to both tables would be drawn from normalAtlas.
            altSpecialFinder.Add("Robin_awards_13", 0);
			altSpecialFinder.Add("Robin_awards_14", 0);
			altSpecialFinder.Add("Robin_awards_15", 0);
			altSpecialFinder.Add("Robin_awards_16", 0);
			altSpecialFinder.Add("Robin_awards_17", 0);
			altSpecialFinder.Add("Robin_awards_18", 0);
			// Robin_start_13 to Robin_start_19 are here and not in the normal table, so the tail
			// of the type 12 sequence draws from specialAtlas[0].
			altSpecialFinder.Add("Robin_start_13", 0);
			altSpecialFinder.Add("Robin_start_14", 0);
			altSpecialFinder.Add("Robin_start_15", 0);
			altSpecialFinder.Add("Robin_start_16", 0);
			altSpecialFinder.Add("Robin_start_17", 0);
			altSpecialFinder.Add("Robin_start_18", 0);
			altSpecialFinder.Add("Robin_start_19", 0);
			altSpecialFinder.Add("baron_29", 0);
			altSpecialFinder.Add("baron_30", 0);
			altSpecialFinder.Add("baron_31", 0);
			altSpecialFinder.Add("baron_32", 0);
			altSpecialFinder.Add("baron_33", 0);
			altSpecialFinder.Add("baron_34", 0);
			altSpecialFinder.Add("baron_35", 0);
			altSpecialFinder.Add("baron_36", 0);
			altSpecialFinder.Add("AnimationSpecial0", 0);
			// Mary_35 to Mary_54 sit in group 1 and Mary_30 to Mary_34 in group 2, while the other
			// Mary frames up to Mary_58 are in the normal table, so the type 4 sequence alternates
			// between both atlas arrays.
			altSpecialFinder.Add("Mary_35", 1);
			altSpecialFinder.Add("Mary_36", 1);
			altSpecialFinder.Add("Mary_37", 1);
			altSpecialFinder.Add("Mary_38", 1);
			altSpecialFinder.Add("Mary_39", 1);
			altSpecialFinder.Add("Mary_40", 1);
			altSpecialFinder.Add("Mary_41", 1);
			altSpecialFinder.Add("Mary_42", 1);
			altSpecialFinder.Add("Mary_43", 1);
			altSpecialFinder.Add("Mary_44", 1);
			altSpecialFinder.Add("Mary_45", 1);
			altSpecialFinder.Add("Mary_46", 1);
			altSpecialFinder.Add("Mary_47", 1);
			altSpecialFinder.Add("Mary_48", 1);
			altSpecialFinder.Add("Mary_49", 1);
			altSpecialFinder.Add("Mary_50", 1);
			altSpecialFinder.Add("Mary_51", 1);
			altSpecialFinder.Add("Mary_52", 1);
			altSpecialFinder.Add("Mary_53", 1);
			altSpecialFinder.Add("Mary_54", 1);
			altSpecialFinder.Add("Robin_awards_12", 1);
			altSpecialFinder.Add("AnimationSpecial1", 1);
			altSpecialFinder.Add("Mary_30", 2);
			altSpecialFinder.Add("Mary_31", 2);
			altSpecialFinder.Add("Mary_32", 2);
			altSpecialFinder.Add("Mary_33", 2);
			altSpecialFinder.Add("Mary_34", 2);
			altSpecialFinder.Add("AnimationSpecial2", 2);
            // Starts the type 1 loop; until this line runs, Update plays nothing.
            animateType = 1;
        }

        /// <summary>
        /// Advances the active sequence by one frame per call, so playback speed follows the frame
        /// rate; only type 1 skips calls. Last frames: bishop (2), knight (3), Mary (4) and baron
        /// (13) 58; Robin_awards (5) 45; Robin_fail (6) 25; Robin_idle (7) 30; Robin_in (8) 16;
        /// Robin_out (9) 18; Robin_small_a (10) and Robin_small_b (11) 23; Robin_start (12) 19.
        /// </summary>
        private void Update()
        {
            // Once left, type 1 is never re-entered, because animateType is private and no branch
            // or public method here assigns 1 except the loop below.
            if (animateType == 1)
            {
                animateCounter++;
                slowDown = !slowDown;
                // Trace: the first call gives counter 1 and slowDown true, so Huter_Spin_01 is
                // shown, and counter 2 is skipped, so the first cycle shows odd frames 01 to 61.
                // Since slowDown is still true at 61, the next cycle starts with it false and
                // shows even frames 02 to 60; the cycle after that shows odd frames again.
                if (slowDown)
                {
                    // Zero-pads single digits: counter 7 gives "Huter_Spin_07" and 12 gives
                    // "Huter_Spin_12". Every branch below uses the same pattern, which holds for
                    // counters up to 99.
                    if (animateCounter < 10)
                    {
                        // "Huter_Spin_" names are in neither table, so paly leaves shower.atlas as
                        // it is and only changes spriteName; the atlas already on shower must hold
                        // these frames.
                        paly("Huter_Spin_0" + animateCounter);
                    }
                    else
                    {
                        paly("Huter_Spin_" + animateCounter);
                    }
                }

                // Frame 61 is the last; reassigning type 1 restarts the loop, which runs until a
                // public method changes animateType.
                if (animateCounter == 61)
                {
                    animateCounter = 0;
                    animateType = 1;
                }
            }
            else
            if (animateType == 2)
            {
                // Unlike type 1, every call here shows a frame, so 58 calls cover bishop_01 to
                // bishop_58.
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("bishop_0" + animateCounter);
                }
                else
                {
                    paly("bishop_" + animateCounter);
                }

                if (animateCounter == 58)
                {
                    animateCounter = 0;
                    // After its last frame this sequence hands over to type 8, Robin_in; types 3,
                    // 4 and 13 do the same.
                    animateType = 8;
                }
            }
            else
            if (animateType == 3)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("knight_0" + animateCounter);
                }
                else
                {
                    paly("knight_" + animateCounter);
                }

                if (animateCounter == 58)
                {
                    animateCounter = 0;
                    animateType = 8;
                }
            }
            else
            if (animateType == 4)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Mary_0" + animateCounter);
                }
                else
                {
                    paly("Mary_" + animateCounter);
                }

                if (animateCounter == 58)
                {
                    animateCounter = 0;
                    animateType = 8;
                }
            }
            else
            if (animateType == 5)
            {
                // Robin_awards_12 to Robin_awards_18 resolve through altSpecialFinder and the rest
                // through altNormalFinder, so this sequence also switches between both atlas
                // arrays.
                animateCounter++;

                if (animateCounter < 10)
                {
                    paly("Robin_awards_0" + animateCounter);
                }
                else
                {
                    paly("Robin_awards_" + animateCounter);
                }

                if (animateCounter == 45)
                {
                    animateCounter = 0;
                    // The bonus, fail, small-win and start sequences all end in type 7, the idle
                    // loop.
                    animateType = 7;
                }
            }
            else
            if (animateType == 6)
            {
                animateCounter++;

                if (animateCounter < 10)
                {
                    paly("Robin_fail_0" + animateCounter);
                }
                else
                {
                    paly("Robin_fail_" + animateCounter);
                }

                if (animateCounter == 25)
                {
                    animateCounter = 0;
                    animateType = 7;
                }
            }
            else
            if (animateType == 7)
            {
                animateCounter++;

                if (animateCounter < 10)
                {
                    paly("Robin_idle_0" + animateCounter);
                }
                else
                {
                    paly("Robin_idle_" + animateCounter);
                }

                if (animateCounter == 30)
                {
                    // Idle restarts at frame 01 after frame 30, so type 7 repeats until a public
                    // method replaces it.
                    animateCounter = 0;
                    animateType = 7;
                }
            }
            else
            if (animateType == 8)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Robin_in_0" + animateCounter);
                }
                else
                {
                    paly("Robin_in_" + animateCounter);
                }

                if (animateCounter == 16)
                {
                    animateCounter = 0;
                    // Robin_in ends in idle, so robinHoodComeIn gives 16 frames of Robin_in
                    // followed by the idle loop.
                    animateType = 7;
                }
            }
            else
            if (animateType == 9)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Robin_out_0" + animateCounter);
                }
                else
                {
                    paly("Robin_out_" + animateCounter);
                }

                if (animateCounter == 18)
                {
                    animateCounter = 0;
                    // Hands over to the type stored by the report method that started this
                    // sequence. Any new path into type 9 must set nextAnimateType first, because
                    // its initial value 0 matches no branch and the sprite would stay on
                    // Robin_out_18.
                    animateType = nextAnimateType;
                }
            }
            else
            if (animateType == 10)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Robin_small_a_0" + animateCounter);
                }
                else
                {
                    paly("Robin_small_a_" + animateCounter);
                }

                if (animateCounter == 23)
                {
                    animateCounter = 0;
                    animateType = 7;
                }
            }
            else
            if (animateType == 11)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Robin_small_b_0" + animateCounter);
                }
                else
                {
                    paly("Robin_small_b_" + animateCounter);
                }

                if (animateCounter == 23)
                {
                    animateCounter = 0;
                    animateType = 7;
                }
            }
            else
            if (animateType == 12)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("Robin_start_0" + animateCounter);
                }
                else
                {
                    paly("Robin_start_" + animateCounter);
                }

                if (animateCounter == 19)
                {
                    animateCounter = 0;
                    animateType = 7;
                }
            }
            else
            if (animateType == 13)
            {
                animateCounter++;
                if (animateCounter < 10)
                {
                    paly("baron_0" + animateCounter);
                }
                else
                {
                    paly("baron_" + animateCounter);
                }

                if (animateCounter == 58)
                {
                    animateCounter = 0;
                    animateType = 8;
                }
            }
        }

        /// <summary>
        /// Sets the atlas before the name so that, when spriteName changes, shower already points
        /// at the atlas containing that frame. The normal table wins over the special one, and a
        /// name in neither keeps the current atlas. Example: "Mary_40" is absent from
        /// altNormalFinder and maps to 1 in altSpecialFinder, so shower uses specialAtlas[1].
        /// </summary>
        private void paly(string iname)
        {
            if (altNormalFinder.ContainsKey(iname))
            {
                // Throws IndexOutOfRangeException if normalAtlas is shorter than the stored index
                // requires.
                shower.atlas = normalAtlas[altNormalFinder[iname]];
            }
            else if (altSpecialFinder.ContainsKey(iname))
            {
                shower.atlas = specialAtlas[altSpecialFinder[iname]];
            }
            // Runs even when no table matched, so an unknown name is still applied to whatever
            // atlas shower holds.
            shower.spriteName = iname;
        }

        /// <summary>
        /// Every public method interrupts the running sequence; resetting the counter makes the
        /// next Update show frame 01 of the new one. This method leaves nextAnimateType untouched.
        /// </summary>
        public void robinHoodComeIn()
        {
            animateCounter = 0;
            animateType = 8;
        }

        /// <summary>
        /// Plays Robin_start for 19 frames, then the idle loop.
        /// </summary>
        public void robinHoodStart()
        {
            animateCounter = 0;
            animateType = 12;
        }

        /// <summary>
        /// Plays Robin_small_a for 23 frames, then the idle loop.
        /// </summary>
        public void robinHoodWinBig()
        {
            animateCounter = 0;
            animateType = 10;
        }

        /// <summary>
        /// Plays Robin_small_b for 23 frames, then the idle loop.
        /// </summary>
        public void robinHoodWinSmall()
        {
            animateCounter = 0;
            animateType = 11;
        }

        /// <summary>
        /// Plays Robin_awards for 45 frames, then the idle loop.
        /// </summary>
        public void robinHoodWinBonus()
        {
            animateCounter = 0;
            animateType = 5;
        }

        /// <summary>
        /// Plays Robin_fail for 25 frames, then the idle loop.
        /// </summary>
        public void robinHoodFail()
        {
            animateCounter = 0;
            animateType = 6;
        }

        /// <summary>
        /// Chain: Robin_out for 18 frames, Mary for 58, and Robin_in for 16, which is 92 Updates
        /// before idle frame 01 appears on the 93rd.
        /// </summary>
        public void reportMarry()
        {
            // Read only when Robin_out reaches frame 18, so calling another report method before
            // then replaces the sequence that follows.
            nextAnimateType = 4;
            animateCounter = 0;
            animateType = 9;
        }

        /// <summary>
        /// Same chain as reportMarry, with the knight sequence (type 3) in the middle.
        /// </summary>
        public void reportKnight()
        {
            nextAnimateType = 3;
            animateCounter = 0;
            animateType = 9;
        }

        /// <summary>
        /// Same chain, with the bishop sequence (type 2) in the middle.
        /// </summary>
        public void reportBishot()
        {
            nextAnimateType = 2;
            animateCounter = 0;
            animateType = 9;
        }

        /// <summary>
        /// Same chain, with the baron sequence (type 13) in the middle.
        /// </summary>
        public void reportBaron()
        {
            nextAnimateType = 13;
            animateCounter = 0;
            animateType = 9;
        }
    }
}
