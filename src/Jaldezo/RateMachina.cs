/*
 * Shows ratio labels and blinks chosen ones. setupRates writes and shows each label,
 * setupFlashFields marks which labels blink and starts a 60-frame countdown that Update runs.
 */
using UnityEngine;

namespace Jaldezo
{
    // The 8 ratio cells of the outer columns (cells 0,5,10,15,4,9,14,18): shows each step's ratios, flashes the used ones
    public class RateMachina : MonoBehaviour
    {
        public GameControler grandmom;
        public UILabel[] rates;

        private bool[] flashFields = new bool[8];
        private int counter;

        public void setupRates(int[] data)
        {
            for (int i = 0; i < rates.Length && i < data.Length; i++)
            {
                // A value of zero or less leaves the cell empty; 3 shows "x3".
                rates[i].text = data[i] > 0 ? "x" + data[i] : string.Empty;
                rates[i].alpha = 1;
            }
        }

        public void setupFlashFields(bool[] fields)
        {
            for (int i = 0; i < flashFields.Length && i < fields.Length; i++)
                flashFields[i] = fields[i];
            // Flags beyond the given array keep their earlier values.
            counter = 60;
        }

        void Update()
        {
            if (counter <= 0)
                return;
            counter--;
            for (int i = 0; i < rates.Length && i < flashFields.Length; i++)
            {
                if (flashFields[i])
                    rates[i].alpha = (counter == 0 || (counter / 5) % 2 == 0) ? 1 : 0;
            }
        }
    }
}
