/*
 * Draws a bet or a payout as stacks of chip sprites plus a money label. Chips lists stack objects
 * whose children are the chip slots. Both setters split the amount greedily into denominations,
 * largest first, and fill the stacks in order. Each stack holds a single denomination, and a
 * denomination that overflows one stack continues in the next. Unused slots are hidden.
 */
using UnityEngine;

namespace Solvovia
{
    public class BetChips : MonoBehaviour
    {

        public GameObject[] Chips;
        public UILabel label;
        public UISprite goLabel;

        private int i;
        private int j;

        /// <summary>
        /// Sprite names for the result setter, indexed like its denominations 10000, 5000, 1000,
        /// 500, 100 and 25.
        /// </summary>
        string[] sNames = new string[] { "chip_s4", "chip_s3", "chip_s2", "chip_s1", "chip_sn2", "chip_sn1" };


        /// <summary>
        /// Takes 500 units. Example: 23 units is 11500, split into one 10000, one 1000 and one 500,
        /// drawn as chip_s4, chip_s2 and chip_s1 in three stacks.
        /// </summary>
        public int bet
        {
            set
            {
                setLabel(value);

                int value500 = value * 500;

                int[] phaseChip = new int[4];
                phaseChip[0] = value500 / 10000;
                value500 -= phaseChip[0] * 10000;

                phaseChip[1] = value500 / 5000;
                value500 -= phaseChip[1] * 5000;

                phaseChip[2] = value500 / 1000;
                value500 -= phaseChip[2] * 1000;

                phaseChip[3] = value500 / 500;

                int index = 0;
                for (i = 0; i < Chips.Length; i++)
                {
                    GameObject go = Chips[i];

                    for (j = 0; j < go.transform.childCount; j++)
                    {
                        if (j == 0)
                        {
                            // At the start of each stack, denominations with nothing left are
                            // skipped.
                            while (index <= 3 && phaseChip[index] == 0)
                                index++;
                        }

                        UISprite chip = go.transform.GetChild(j).gameObject.GetComponent<UISprite>();
                        chip.gameObject.SetActive(false);
                        if (index <= 3 && phaseChip[index] > 0)
                        {
                            chip.gameObject.SetActive(true);
                            chip.spriteName = "chip_s" + (4 - index);
                            phaseChip[index]--;
                        }
                    }
                    // Moves to the next denomination only when this one is used up; otherwise the
                    // next stack continues it.
                    if (index <= 3 && phaseChip[index] == 0)
                        index++;
                }
            }
        }

        /// <summary>
        /// Takes plain money, not units, and splits it down to 100 and 25 chips; anything below 25
        /// is not drawn. Example: 1625 becomes one each of 1000, 500, 100 and 25.
        /// </summary>
        public int result
        {
            set
            {
                int result = value;
                int[] phaseChip = new int[7];
                phaseChip[0] = result / 10000;
                result -= phaseChip[0] * 10000;
                phaseChip[1] = result / 5000;
                result -= phaseChip[1] * 5000;
                phaseChip[2] = result / 1000;
                result -= phaseChip[2] * 1000;
                phaseChip[3] = result / 500;
                result -= phaseChip[3] * 500;
                phaseChip[4] = result / 100;
                result -= phaseChip[4] * 100;
                phaseChip[5] = result / 25;

                int index = 0;

                for (i = 0; i < Chips.Length; i++)
                {
                    GameObject go = Chips[i];

                    for (j = 0; j < go.transform.childCount; j++)
                    {
                        if (j == 0)
                        {
                            while (index <= 5 && phaseChip[index] == 0)
                                index++;
                        }

                        UISprite chip = go.transform.GetChild(j).gameObject.GetComponent<UISprite>();
                        chip.gameObject.SetActive(false);
                        if (index <= 5 && phaseChip[index] > 0)
                        {
                            chip.gameObject.SetActive(true);
                            chip.spriteName = sNames[index];
                            phaseChip[index]--;
                        }

                    }

                    if (index <= 5 && phaseChip[index] == 0)
                        index++;
                }
            }
        }

        /// <summary>
        /// value is in 500 units; 0 blanks the label and hides its background sprite.
        /// </summary>
        public void setLabel(int value)
        {
            if (label != null)
                label.text = (value == 0) ? string.Empty : (value * 500).ToString();

            if (goLabel != null)
                goLabel.gameObject.SetActive((value == 0) ? false : true);
        }
    }

}
