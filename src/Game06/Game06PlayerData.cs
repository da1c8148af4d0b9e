/*
 * Two static values, Credit at 300000 and Level at 50, shared by all code.
 */
using UnityEngine;

namespace Game06
{
    public class Game06PlayerData
    {
        public static int Credit = 300000;
        public static int Level = 50;
    }
}
