/*
 * Lays out a row of NGUI sprites that shows an integer, one digit per sprite. initNumberDisplayer
 * must run first: it creates a fixed pool of digit sprites under a parent widget and stores the
 * spacing, width and alignment. SetNumber then hides the whole pool, gives each character a digit
 * image, and places the used sprites left, centred or right within totelWidth. The fields i, str
 * and ver3 are scratch state shared by these methods.
 */
using UnityEngine;
using System.Collections.Generic;
using Game29;

namespace Game29
{
    public class NumberDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Sprite pool created once in initNumberDisplayer; its size caps how many digits SetNumber
        /// can show.
        /// </summary>
        public List<UISprite> digit;

        public string currentNum;

        public int totelWidth;
        public int xdelta;
        public int align;
        public int countWidth;
        public int startPoint;

        public int i;

        public int str;
		public UIAtlas m_atlas;
		public Vector3 ver3;

	    private string m_PicName;

        public void initNumberDisplayer(GameObject mother, string name, string picName, int idigit, int iTotalWidth, int ixdelta, int ialign)
        {

            m_PicName = picName;
            i = 0;
            str = 0;

            digit = new List<UISprite>();

            currentNum = "0";
            totelWidth = iTotalWidth;
            xdelta = ixdelta;

            align = ialign;

            // Only x is written later, so every digit keeps y and z at zero.
            ver3 = new Vector3();
            if (idigit <= 0)
                return;

            for (i = 0; i < idigit; i++)
            {
				// Uses m_atlas, which must be assigned before this call.
				UISprite s = NGUITools.AddSprite(mother,m_atlas,i.ToString());
                s.name = name + "_" + i;
                // Image names are picName followed by a digit, so each new sprite starts out
                // showing 0.
                s.spriteName = m_PicName + 0;
                // Needs a UIWidget on mother; the digits draw one depth above it.
                s.depth = mother.GetComponent<UIWidget>().depth + 1;
                s.MakePixelPerfect();
                digit.Add(s);
            }
        }

        public void SetNumber(int num)
        {
            str = 0;
            currentNum = num.ToString();
            // Hides every sprite first so digits left over from a longer earlier number disappear.
            for (i = 0; i < digit.Count; i++)
            {
                if (digit.Contains(digit[i]))
                {
                    digit[i].transform.gameObject.SetActive(false);
                }
            }
            // Expects a non-negative num with no more digits than the pool holds.
            for (i = 0; i < currentNum.Length; i++)
            {
				str = int.Parse(currentNum.Substring(i,1).ToString());

                digit[i].spriteName = m_PicName + str;
                digit[i].MakePixelPerfect();

                digit[i].transform.gameObject.SetActive(true);

            }

            // Left alignment starts at x 0; with xdelta 20, the number 123 is placed at 0, 20, 40.
            if (align == 0)
            {
                for (i = 0; i < currentNum.Length; i++)
                {
                    ver3.x = xdelta * i;
                    digit[i].transform.localPosition = ver3;
                }
            }
            else if (align == 1)
            {
                // Centring uses integer division: totelWidth 200, xdelta 20 and 123 give
                // countWidth 60 and startPoint 100 - 30 = 70, so the digits sit at 70, 90, 110.
                countWidth = xdelta * currentNum.Length;
                startPoint =int.Parse((totelWidth / 2 - countWidth / 2).ToString());

                for (i = 0; i < currentNum.Length; i++)
                {
                    ver3.x = xdelta * i + startPoint;
                    digit[i].transform.localPosition = ver3;
                }
            }
            else
            {
                // Any other align value right-aligns: the same 123 starts at 200 - 60 = 140.
                countWidth = xdelta * currentNum.Length;
                startPoint =int.Parse((totelWidth - countWidth).ToString());

                for (i = 0; i < currentNum.Length; i++)
                {
                    ver3.x = xdelta * i + startPoint;
                    digit[i].transform.localPosition = ver3;
                }
            }


        }

        public int getNumber
        {
            get
            {
                // currentNum is "0" until SetNumber runs.
                return int.Parse(currentNum);
            }
        }

        public int setDepth
        {
            set
            {
                // Every digit sprite gets the same depth.
                for (i = 0; i < digit.Count; i++)
                {
                    digit[i].depth = value;
                }
            }
        }

    }
}
