/*
 * Drives a ring of sixteen strip LEDs and four corner arc LEDs through lighting patterns. initLed
 * builds every LED sprite and a hidden animated twin for each one on a second panel, and it must
 * run before any other call because the lists start null. Each ModeN call picks a pattern, resets
 * the step counter and draws a random colour. tick is called repeatedly by the owner and advances
 * both the frame animations and the chosen pattern. Show recolours one LED and marks it in
 * aRecord, which mode 3 uses to blink only the marked LEDs, and Hide switches everything off and
 * returns to mode 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game28
{
    public class Led : MonoBehaviour
    {
        public GameObject aStripLedUnit;
        public GameObject aStripAniUnit;
        /// <summary>
        /// Sixteen strip sprites placed by initLed: 0-3 down the left column, 4-7 along the top,
        /// 8-11 down the right column and 12-15 along the bottom.
        /// </summary>
        public List<UISprite> aStripLed = null;
        /// <summary>
        /// Four corner arc sprites, whose flags live in aRecord at indices 16-19.
        /// </summary>
        public List<UISprite> aArcLed = null;
        /// <summary>
        /// Animated twins of aStripLed with the same index, parented to LedAniPanel; only mode 3
        /// makes them visible.
        /// </summary>
        public List<CAnimate> aLedAni = null;
        public List<CAnimate> aArcAniLed = null;
        /// <summary>
        /// Twenty flags, 0-15 for strips and 16-19 for arcs, set by Show and cleared only by
        /// disable; mode 3 blinks exactly the flagged LEDs.
        /// </summary>
        public List<bool> aRecord = null;

        /// <summary>
        /// m_iMode selects the tick pattern, with 0 meaning none. m_iCount counts ticks, m_iSpeed
        /// is how many ticks pass between pattern steps, and m_iSpeed2 is the cycle length of the
        /// moving group in modes 2 and 4.
        /// </summary>
        int m_iMode;
        int m_iColor;
        int m_iCount;
        int m_iSpeed;
        int m_iSpeed2;

        public void initLed()
        {
            // Both panels are looked up by child name, so the object must have LedPanel and
            // LedAniPanel children, or Find returns null and the chained call throws.
            UIWidget topPanel = gameObject.transform.Find("LedPanel").gameObject.GetComponent<UIWidget>();
            UIWidget topPanel2 = gameObject.transform.Find("LedAniPanel").gameObject.GetComponent<UIWidget>();
            //---- Strip section
            aLedAni = new List<CAnimate>();
            aStripLed = new List<UISprite>();
            // X positions of the four top-row strips, indexed by i-4.
            List<float> aStripOffsetY = new List<float>() {191,319,449,578 };
            for (int i = 0; i < 16; ++i)
            {
                GameObject Obj1 = (GameObject)GameObject.Instantiate(aStripLedUnit);
                Obj1.transform.parent = topPanel.transform;
                Obj1.transform.localScale = new Vector3(1, 1, 1);
                Obj1.transform.localPosition = new Vector3(-289f,261, 0.0f);
                UISprite sLed = Obj1.GetComponentInChildren<UISprite>();
                // Appending the index keeps the sixteen sprite names distinct.
                sLed.name = sLed.name + i;
                sLed.spriteName = "led1";
                sLed.width = 23;
                sLed.height = 63;
                sLed.depth = 7;
                
                GameObject Obj2 = (GameObject)GameObject.Instantiate(aStripAniUnit);
                Obj2.transform.parent = topPanel2.transform;
                Obj2.transform.localScale = new Vector3(1, 1, 1);
                Obj2.transform.localPosition = new Vector3(-289f,261, 0.0f);
                UISprite sLedAni = Obj2.GetComponentInChildren<UISprite>();
                sLedAni.name = "ledani" + i;
                sLedAni.spriteName = "Ledblue_1";
                sLedAni.width = 23;
                sLedAni.height = 63;
                // The animated twin starts hidden; Show activates it only in mode 3.
                sLedAni.gameObject.SetActive(false);
                sLedAni.depth = 8;

                // Places each LED on its side of the ring. The left column steps down 129 per LED,
                // so i=2 gives y = -25 - 258 = -283. The right column steps down 128 from -90, so
                // i=9 gives y=-218. The bottom row steps right 128 from 255, so i=13 gives x=383.
                if (i < 4)
                {
                    sLed.transform.localPosition = new Vector3(152, -25 + (i * -129f), 0);
                    sLedAni.transform.localPosition = new Vector3(152, -25 + (i * -129f), 0);
                }
                else if(i >=4 && i <= 7)
                {
                    sLed.transform.localPosition = new Vector3(aStripOffsetY[i-4], -6, 0);
                    // Turning the strip 90 degrees lays the upright sprite flat for the top row;
                    // the right column uses 180 and the bottom row -90.
                    sLed.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    sLedAni.transform.localPosition = new Vector3(aStripOffsetY[i - 4], -6.5f, 0);
                    sLedAni.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if(i >= 8 && i <= 11)
                {
                    sLed.transform.localPosition = new Vector3(685, -90f + ((i-8) * -128), 0);
                    sLed.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    sLedAni.transform.localPosition = new Vector3(685, -90f + ((i - 8) * -128), 0);
                    sLedAni.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else if (i >=12 && i <= 15)
                {
                    sLed.transform.localPosition = new Vector3(((i - 12) * 128) + 255, -498, 0);
                    sLed.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    // Bottom-row strips and their twins drop to depth 4, the same depth the bottom
                    // arc LEDs use.
                    sLed.depth = 4;
                    sLedAni.transform.localPosition = new Vector3(((i - 12) * 128) + 255, -498, 0);
                    sLedAni.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    sLedAni.depth = 4;
                }
              
                aStripLed.Add(sLed);
                // Every twin starts with the frame set from getName(1,1) and is stopped. Show
                // later swaps in the right colour's frames with setPicStr before playing.
                List<string> temp = getName(1, 1);
                List<int> idelay = new List<int>() { 2,4,6 };
                CAnimate ani = sLedAni.gameObject.AddComponent<CAnimate>();
                ani.setInitAnimate(sLedAni, temp, true, idelay);
                ani.setSize(1.085f);
                ani.stop();
                aLedAni.Add(ani);
            }

            //----- Arc section
            aArcLed = new List<UISprite>();
            aArcAniLed = new List<CAnimate>();
            // Corner tables for the arcs: indices 0 and 1 sit at y=-22 near the top, 2 and 3 at
            // y=-480 near the bottom, and each has its own rotation.
            List<float> aArcOffsetX = new List<float>() { 190,644f,644f,190 };
            List<float> aArcOffsetY = new List<float>() { -22, -22, -480, -480 };
            List<float> aArcRotation = new List<float>() { 180, -270, 0, -90};
            for(int i = 0; i < 4; ++i)
            {
                GameObject Obj1 = (GameObject)GameObject.Instantiate(aStripLedUnit);
                Obj1.transform.parent = topPanel.transform;
                Obj1.transform.localScale = new Vector3(1, 1, 1);
                Obj1.transform.localPosition = new Vector3(0, 0, 0);
                UISprite sLedArc = Obj1.GetComponentInChildren<UISprite>();
                sLedArc.name = "aArcLed" + i;
                sLedArc.spriteName = "led6";
                sLedArc.width = 54;
                sLedArc.height = 54;
                sLedArc.transform.localPosition = new Vector3(aArcOffsetX[i], aArcOffsetY[i], 0);
                sLedArc.transform.rotation = Quaternion.Euler(new Vector3(0, 0, aArcRotation[i]));
                // Top arcs draw at depth 8 and bottom arcs at 4, sharing depth 4 with the bottom
                // strips.
                if (i <= 1)
                {
                    sLedArc.depth = 8;
                }
                else
                {
                    sLedArc.depth = 4;
                }
                aArcLed.Add(sLedArc);

                GameObject Obj2 = (GameObject)GameObject.Instantiate(aStripAniUnit);
                Obj2.transform.parent = topPanel2.transform;
                Obj2.transform.localScale = new Vector3(1, 1, 1);
                Obj2.transform.localPosition = new Vector3(0, 0, 0);
                UISprite sLedArcAni = Obj2.GetComponentInChildren<UISprite>();
                sLedArcAni.name = "ArcAniLed" + i;
                sLedArcAni.spriteName = "Ledblueball_1";
                sLedArcAni.width = 54;
                sLedArcAni.height = 54;
                sLedArcAni.gameObject.SetActive(false);
                sLedArcAni.transform.localPosition = new Vector3(aArcOffsetX[i], aArcOffsetY[i], 0);
                sLedArcAni.transform.rotation = Quaternion.Euler(new Vector3(0, 0, aArcRotation[i]));
                if (i <= 1)
                {
                    sLedArcAni.depth = 8;
                }
                else
                {
                    sLedArcAni.depth = 4;
                }
                List<string> temp = getName(1, 1);
                List<int> idelay = new List<int>() { 2, 4, 6 };
                CAnimate ani = sLedArcAni.gameObject.AddComponent<CAnimate>();
                ani.setInitAnimate(sLedArcAni, temp, true, idelay);
                ani.setSize(1.085f);
                ani.stop();
                aArcAniLed.Add(ani);
            }
            // One flag per LED, all false to start.
            aRecord = new List<bool>();
            for (int i = 0; i < 20; ++i)
            {
                aRecord.Add(false);
            }
           // Ends with every LED hidden, all flags cleared and m_iMode at 0.
           Hide();
        }
      
        /// <summary>
        /// Recolours one LED and flags it. Type 1 addresses strip position 0-15 with sprites led1
        /// to led5 for color 0-4. Type 2 addresses arc position 0-3 with led6 to led10 and uses
        /// flag index position+16. For color 2, a strip becomes led3 and an arc led8. Any other
        /// type does nothing. The static sprite is not activated here; enable or the mode pattern
        /// does that.
        /// </summary>
        public void Show(int type,int color,int position)
        {
            if(type == 1)
            {   
                aStripLed[position].spriteName = "led" + (color+1);
                aRecord[position] = true;
                // Only in mode 3 is the animated twin given this colour's three frames, activated
                // and started.
                if(m_iMode == 3)
                {
                    List<string> temp = getName(type, color);
                    aLedAni[position].setPicStr(temp);
                    aLedAni[position].gameObject.SetActive(true);
                    aLedAni[position].play();
                }
            }else if(type == 2)
            {
                aArcLed[position].spriteName = "led" + (color + 6); 
                aRecord[position + 16] = true;
                if (m_iMode == 3)
                {
                    List<string> temp = getName(type, color);
                    aArcAniLed[position].setPicStr(temp);
                    aArcAniLed[position].gameObject.SetActive(true);
                    aArcAniLed[position].play();
                }
            }
        }
        /// <summary>
        /// Builds the three frame names for a colour: the colour picks a prefix and 1 to 3 is
        /// appended, so type 1, color 3 gives Ledblue_1, Ledblue_2, Ledblue_3. Colours outside 0-3
        /// fall through to green, type 2 uses the ball variants, and any other type leaves the
        /// prefix empty, giving just 1, 2, 3.
        /// </summary>
        public List<string> getName(int type,int color)
        {
            List<string> temp = new List<string>();
            string n = string.Empty;
            if(type == 1)
            {
                switch(color)
                {
                    case 0:
                        n = "Ledyellow_";
                        break;
                    case 1:
                        n = "Ledperpul_";
                        break;
                    case 2:
                        n = "Ledred_";
                        break;
                    case 3:
                        n = "Ledblue_";
                        break;
                    default:
                        n = "Ledgreen_";
                        break;
                }
            }else if(type == 2)
            {
                switch (color)
                {
                    case 0:
                        n = "Ledyellowball_";
                        break;
                    case 1:
                        n = "Ledperpulball_";
                        break;
                    case 2:
                        n = "Ledredball_";
                        break;
                    case 3:
                        n = "Ledblueball_";
                        break;
                    default:
                        n = "Ledgreenball_";
                        break;
                }
            }

            string str = string.Empty;
            for(int i = 1; i < 4; ++i)
            {
                str = n + i;
                temp.Add(str);
            }
            return temp;
        }
        /// <summary>
        /// Turns on all 16 static strips and 4 arcs, but not the animated twins, and leaves aRecord
        /// untouched.
        /// </summary>
        void enable()
        {
            for (int i = 0; i < 16; ++i)
            {
                aStripLed[i].gameObject.SetActive(true);

                if (i < 4)
                    aArcLed[i].gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Turns off every static and animated LED and clears all 20 flags, so mode 3 has nothing
        /// to blink until Show is called again.
        /// </summary>
        void disable()
        {
            for (int i = 0; i < 16; ++i)
            {
                aStripLed[i].gameObject.SetActive(false);
                aLedAni[i].gameObject.SetActive(false);

                if(i < 4)
                {
                    aArcLed[i].gameObject.SetActive(false);
                    aArcAniLed[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i <20; ++i)
            {
                aRecord[i] = false;
            }
        }

        /// <summary>
        /// Paints every strip and arc with m_iColor through Show, which also flags all 20 LEDs. It
        /// is reached only from modes 1, 2, 4 and 5, where Show leaves the twins alone.
        /// </summary>
        void ChangeColor()
        {
            for (int i = 0; i < 16; ++i)
            {
                Show(1, m_iColor, i);
                if (i < 4)
                    Show(2, m_iColor, i);
            }
        }

        public void Hide()
        {
            disable();
            m_iMode = 0;
        }

        /// <summary>
        /// All LEDs on in one random colour, recoloured at random every 30 ticks.
        /// </summary>
        public void Mode1()
        {
            m_iMode = 1;
            m_iSpeed = 30;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            enable();
        }
        /// <summary>
        /// Steps every tick through a 15-tick cycle; the colour starts random and then advances by
        /// one each step.
        /// </summary>
        public void Mode2()
        {
            m_iMode = 2;
            m_iSpeed = 1;
            m_iSpeed2 = 15;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            aStripLed[0].gameObject.SetActive(true);
            aStripLed[7].gameObject.SetActive(true);
            aStripLed[11].gameObject.SetActive(true);
            aStripLed[12].gameObject.SetActive(true);
        }
        /// <summary>
        /// Blinks the LEDs flagged by Show on every tick. It neither enables nor recolours
        /// anything, so what blinks depends on Show calls made in this mode and on flags still set
        /// from earlier.
        /// </summary>
        public void Mode3()
        {
            m_iMode = 3;
            m_iSpeed = 1;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
        }
        /// <summary>
        /// Steps every second tick through a 10-tick cycle, lighting one group at a time in a fresh
        /// random colour.
        /// </summary>
        public void Mode4()
        {
            m_iMode = 4;
            m_iSpeed = 2;
            m_iSpeed2 = 10;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            aStripLed[0].gameObject.SetActive(true);
            aStripLed[7].gameObject.SetActive(true);
            aStripLed[11].gameObject.SetActive(true);
            aStripLed[12].gameObject.SetActive(true);
        }
        /// <summary>
        /// All LEDs on, with the colour cycling 0 to 4 on every tick.
        /// </summary>
        public void Mode5()
        {
            m_iMode = 5;
            m_iSpeed = 1;
            m_iCount = 0;
            m_iColor = UnityEngine.Random.Range(0, 5);
            enable();
        }

        /// <summary>
        /// Packs the pattern state as count,color,speed,speed2, for example 20,3,1,15 in mode 2.
        /// </summary>
        public string getStr
        {
            get {
                string str = m_iCount + "," + m_iColor + "," + m_iSpeed + "," + m_iSpeed2;
                return str;
            }
        }

        /// <summary>
        /// Advances every animated twin first, then runs the current mode's step when m_iCount is a
        /// multiple of m_iSpeed, and finally bumps the counter.
        /// </summary>
        public void tick()
        {
            for (int i = 0; i < aLedAni.Count; ++i)
            {
                aLedAni[i].tick();
            }

            for (int i = 0; i < aArcAniLed.Count; ++i)
            {
                aArcAniLed[i].tick();
            }
            // With m_iSpeed 30 (mode 1), steps fall on counts 0, 30, 60 and so on; with 2 (mode 4)
            // they fall on even counts; with 1 they run every tick.
            if (m_iCount % m_iSpeed == 0)
            {
                switch (m_iMode)
                {
                    case 1:
                        ChangeColor();
                        m_iColor = UnityEngine.Random.Range(0, 5);
                        break;
                    // Recolour, advance the colour with a wrap from 4 to 0, light everything, then
                    // darken one group chosen by m_iCount % 15 in slices of three ticks. Each
                    // strip group holds one strip from each side, and slice 12-14 darkens the four
                    // arcs. At m_iCount 20, 20 % 15 = 5 darkens strips 1, 6, 10 and 13.
                    case 2:
                        ChangeColor();
                        ++m_iColor;                       
                        if (m_iColor > 4)
                            m_iColor = 0;
                        enable();
                        int tick = m_iCount % m_iSpeed2;
                        if (tick >= 0 && tick <= 2)
                        {
                            aStripLed[0].gameObject.SetActive(false); 
                            aStripLed[7].gameObject.SetActive(false);
                            aStripLed[11].gameObject.SetActive(false);
                            aStripLed[12].gameObject.SetActive(false);
                        }
                        else if(tick >= 3 && tick <= 5)
                        {
                            aStripLed[1].gameObject.SetActive(false);
                            aStripLed[6].gameObject.SetActive(false);
                            aStripLed[10].gameObject.SetActive(false);
                            aStripLed[13].gameObject.SetActive(false);
                        }
                        else if(tick >= 6 && tick <= 8)
                        {
                            aStripLed[2].gameObject.SetActive(false);
                            aStripLed[5].gameObject.SetActive(false);
                            aStripLed[9].gameObject.SetActive(false);
                            aStripLed[14].gameObject.SetActive(false);
                        }else if(tick >= 9 && tick <= 11)
                        {
                            aStripLed[3].gameObject.SetActive(false);
                            aStripLed[4].gameObject.SetActive(false);
                            aStripLed[8].gameObject.SetActive(false);
                            aStripLed[15].gameObject.SetActive(false);
                        }
                        else if(tick >= 12 && tick <= 14)
                        {
                            aArcLed[0].gameObject.SetActive(false);
                            aArcLed[1].gameObject.SetActive(false);
                            aArcLed[2].gameObject.SetActive(false);
                            aArcLed[3].gameObject.SetActive(false);
                        }
                        break;
                    // Flips each flagged LED: a visible one is deactivated and a hidden one
                    // reactivated, so flagged LEDs blink at tick rate while unflagged ones keep
                    // their state.
                    case 3:
                        for(int i = 0; i < 20; ++i)
                        {
                            if(aRecord[i] == true)
                            {
                                if(i < 16)
                                    aStripLed[i].gameObject.SetActive(!aStripLed[i].isVisible);
                                else
                                    aArcLed[i - 16].gameObject.SetActive(!aArcLed[i - 16].isVisible);
                            }
                        }
                        break;
                    // Recolour, pick a new random colour, clear everything including the flags
                    // ChangeColor just set, then light one group by m_iCount % 10 in slices of
                    // two. Steps land only on even counts, so each slice is hit once per cycle:
                    // count 14 gives 4 and lights strips 2, 5, 9 and 14.
                    case 4:
                        ChangeColor();
                        m_iColor = UnityEngine.Random.Range(0, 5);
                        disable();
                        tick = m_iCount % m_iSpeed2;
                        if (tick >= 0 && tick <= 1)
                        {
                            aStripLed[0].gameObject.SetActive(true);
                            aStripLed[7].gameObject.SetActive(true);
                            aStripLed[11].gameObject.SetActive(true);
                            aStripLed[12].gameObject.SetActive(true);
                        }
                        else if (tick >= 2 && tick <= 3)
                        {
                            aStripLed[1].gameObject.SetActive(true);
                            aStripLed[6].gameObject.SetActive(true);
                            aStripLed[10].gameObject.SetActive(true);
                            aStripLed[13].gameObject.SetActive(true);
                        }
                        else if (tick >= 4 && tick <= 5)
                        {
                            aStripLed[2].gameObject.SetActive(true);
                            aStripLed[5].gameObject.SetActive(true);
                            aStripLed[9].gameObject.SetActive(true);
                            aStripLed[14].gameObject.SetActive(true);
                        }
                        else if (tick >= 6 && tick <= 7)
                        {
                            aStripLed[3].gameObject.SetActive(true);
                            aStripLed[4].gameObject.SetActive(true);
                            aStripLed[8].gameObject.SetActive(true);
                            aStripLed[15].gameObject.SetActive(true);
                        }
                        else if (tick >= 8 && tick <= 9)
                        {
                            aArcLed[0].gameObject.SetActive(true);
                            aArcLed[1].gameObject.SetActive(true);
                            aArcLed[2].gameObject.SetActive(true);
                            aArcLed[3].gameObject.SetActive(true);
                        }
                        break;
                    // Recolours everything, then advances the colour by one, wrapping from 4 to 0.
                    case 5:
                        ChangeColor();
                        ++m_iColor;
                        if (m_iColor > 4)
                            m_iColor = 0;
                        break;
                    
                }
            }

            // The counter wraps back to 0 once it passes 2592000.
            ++m_iCount;
            if (m_iCount > 2592000)
                m_iCount = 0;
        }
    }


}
