/*
 * Holds ten line sprites in each of five colours and shows them individually. initLineShower finds
 * the sprites by child name under the Yellow, Purple, Red, Blue and Green widgets, forces them all
 * to depth 9 and hides them. Show then activates one line by colour and position, and Hide
 * deactivates all fifty. initLineShower must run first because the lists are created only there.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game28
{
    public class LineShower : MonoBehaviour
    {
        public Game28Main m_root = null;
        private List<UISprite> aYellowLines;
        private List<UISprite> aPurpleLines;
        private List<UISprite> aRedLines;
        private List<UISprite> aBlueLines;
        private List<UISprite> aGreenLines;

       /// <summary>
       /// Yellow children are named aYellowLines0 to aYellowLines9, while the other colours use
       /// Lines0 to Lines9; a missing name makes Find return null and the chained call throw.
       /// </summary>
       public void initLineShower()
        {
            UIWidget yellow = gameObject.transform.Find("Yellow").gameObject.GetComponent<UIWidget>();
            UIWidget purple = gameObject.transform.Find("Purple").gameObject.GetComponent<UIWidget>();
            UIWidget red = gameObject.transform.Find("Red").gameObject.GetComponent<UIWidget>();
            UIWidget blue = gameObject.transform.Find("Blue").gameObject.GetComponent<UIWidget>();
            UIWidget green = gameObject.transform.Find("Green").gameObject.GetComponent<UIWidget>();

            aYellowLines = new List<UISprite>();
            aPurpleLines = new List<UISprite>();
            aRedLines = new List<UISprite>();
            aBlueLines = new List<UISprite>();
            aGreenLines = new List<UISprite>();
            // List index i holds the child with suffix i in every colour.
            for (int i = 0; i < 10; ++i)
            {
                UISprite ltemp = yellow.transform.Find("aYellowLines"+i).gameObject.GetComponent<UISprite>();
                ltemp.depth = 9;
                aYellowLines.Add(ltemp);

                ltemp = purple.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                ltemp.depth = 9;
                aPurpleLines.Add(ltemp);

                ltemp = red.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                ltemp.depth = 9;
                aRedLines.Add(ltemp);

                ltemp = blue.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                ltemp.depth = 9;
                aBlueLines.Add(ltemp);

                ltemp = green.transform.Find("Lines" + i).gameObject.GetComponent<UISprite>();
                ltemp.depth = 9;
                aGreenLines.Add(ltemp);
            }
            this.Hide();
        }

        /// <summary>
        /// Colour 0-4 maps to yellow, purple, red, blue and green, and any other colour does
        /// nothing. Position must be 0-9 or the list indexer throws. Lines shown earlier stay on
        /// until Hide.
        /// </summary>
        public void Show(int color,int position)
        {
            if (color == 0)
            {
                aYellowLines[position].gameObject.SetActive(true);
            }
            else if (color == 1)
            {
                aPurpleLines[position].gameObject.SetActive(true);
            }
            else if (color == 2)
            {
                aRedLines[position].gameObject.SetActive(true);
            }
            else if (color == 3)
            {
                aBlueLines[position].gameObject.SetActive(true);
            }
            else if (color == 4)
            {
                aGreenLines[position].gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Deactivates all fifty lines, so initLineShower must have run first.
        /// </summary>
        public void Hide()
        {
            for (int i = 0; i < 10; ++i)
            {
                aYellowLines[i].gameObject.SetActive(false);
                aPurpleLines[i].gameObject.SetActive(false);
                aRedLines[i].gameObject.SetActive(false);
                aBlueLines[i].gameObject.SetActive(false);
                aGreenLines[i].gameObject.SetActive(false);
            }
        }
    }

}
