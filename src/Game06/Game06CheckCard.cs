/*
 * Holds the lists and counters used while checking a hand and, on Awake, finds the shared card
 * frame highlighter by its scene path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game06
{
    public partial class Game06CheckCard : MonoBehaviour
    {
        List<int> CardList = new List<int>();
        List<int> CardSave = new List<int>();
        List<int> JokSave = new List<int>();
        List<int> CardsPoint = new List<int>();
        List<int> ResultList = new List<int>();

        Game06FrameShine CardFrame;

        public bool DebugMode = false;
        
        System.DateTime Time_start;

        int Pos;
        int Value;
        int CardPoint;
        int CardValue;
        int JokerCount;

        void Awake()
        {
            // Find returns null if this path is missing or inactive, and GetComponent would then
            // throw.
            CardFrame = GameObject.Find("Game06/GameRoot/GamePanel/CardsFrame").GetComponent<Game06FrameShine>();
        }

        /// <summary>
        /// Empties all five lists and sets the five int counters to 0. DebugMode, Time_start and
        /// CardFrame keep their values.
        /// </summary>
        public void Reset()
        {
            CardList.Clear();
            CardSave.Clear();
            JokSave.Clear();
            Pos = 0;
            Value = 0;
            CardPoint = 0;
            CardValue = 0;
            JokerCount = 0;
            CardsPoint.Clear();
            ResultList.Clear();
        }

    }
}
