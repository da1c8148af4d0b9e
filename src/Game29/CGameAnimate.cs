/*
 * Plays a frame-by-frame sprite animation by swapping a UISprite's sprite name on each outside
 * call to tick, and can cross-fade into a second Wild sprite. setInitAnimate must run first,
 * because it binds the sprites and builds the change points that tick compares against; setPicStr
 * can later swap the frame names. play runs the plain sequence, which either loops or finishes
 * through m_funFinish, while play2 fades the main sprite out over its last frames and leaves the
 * Wild sprite shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Smart animation that takes over the management of speed and pictures by Animate
/// </summary>
namespace Game29
{
    public class CGameAnimate : MonoBehaviour
    {
        private string[] m_aryPictures;   // Image storage structure array
        private bool m_bLoop;       // cycle
        private int m_iCurrentIndex;  // current image index
        private int m_iTickCount;  // Counter
        /// <summary>
        /// Cumulative tick thresholds, one per frame: frame i is left once the tick counter reaches
        /// i times the step given to setInitAnimate.
        /// </summary>
        private List<float> m_aryChangePoint = new List<float>();
        public delegate void FUNDEF_FunFinish(GameObject obj);
        public event FUNDEF_FunFinish m_funFinish;

        public int m_iAniKind;

        public void setInitAnimate(UISprite sprite, string[] bitmapDateSet, bool iloop, int ichangePoint,UISprite Wild = null)
        {
            m_Sprite = sprite;
            m_Wild = Wild;
            m_iCurrentIndex = 0;
            m_aryPictures = bitmapDateSet;
            setStatus(0);
            m_bLoop = iloop;
            // With a step of 2 the points are 0, 2, 4 and so on. tick goes from frame 0 to 1 on
            // tick 1, to frame 2 on tick 2 and to frame 3 on tick 4, so every frame after the
            // first lasts two ticks.
            for (int i = 0; i < m_aryPictures.Length; ++i) m_aryChangePoint.Add(i* ichangePoint);
            m_bPlaying = false;
            m_bPlay2ing = false;
            m_iTickCount = 0;
        }

        public void setLoop(bool b)
        {
            m_bLoop = b;
        }

        public void setPicStr(string[] bitmapDateSet)
        {
            m_iCurrentIndex = 0;
            m_aryPictures = bitmapDateSet;
            setStatus(0);
            m_iTickCount = 0;
        }

        public bool m_bSize;
        public float m_fSize;
        public void setSize(float size)
        {
            m_fSize = size;
            m_bSize = true;
        }

        public UISprite m_Sprite;		// UI component
        public bool m_bPlaying;
        private UISprite m_Wild;

        /// <summary>
        /// Shows frame newStatus at its native pixel size; an index at or past the end of the frame
        /// names leaves the sprite and the index unchanged.
        /// </summary>
        public void setStatus(int newStatus)
        {
            if (newStatus < m_aryPictures.Length)
            {
                m_Sprite.spriteName = m_aryPictures[newStatus];
                m_Sprite.MakePixelPerfect();
                m_iCurrentIndex = newStatus;
            }
        }

        public void setStatusSize(int newStatus)
        {
            if (newStatus < m_aryPictures.Length)
            {
                m_Sprite.spriteName = m_aryPictures[newStatus];
                m_Sprite.MakePixelPerfect();
                // MakePixelPerfect restores the native size first, so the scale never compounds: a
                // 100 by 80 frame at 0.5 becomes 50 by 40, with fractions truncated.
                m_Sprite.width = (int)(m_Sprite.width*m_fSize);
                m_Sprite.height = (int)(m_Sprite.height * m_fSize);
                m_iCurrentIndex = newStatus;
            }
        }

        public void tick()
        {

            if(m_bPlaying)
            { 
            m_iTickCount++;
            // The counter keeps running across frames and resets only on a loop, so it is compared
            // with the cumulative point of the frame now shown.
            if (m_iTickCount >= m_aryChangePoint[m_iCurrentIndex])
            {
                m_iCurrentIndex++;
                if (m_iCurrentIndex == m_aryPictures.Length)
                {
                    if (m_bLoop)
                    {
                        m_iTickCount = 0;
                        m_iCurrentIndex = 0;
                        if (!m_bSize)
                            setStatus(m_iCurrentIndex);
                        else
                            setStatusSize(m_iCurrentIndex);
                    }
                    else
                    {
                        // In non-looping play, the finish event fires once the last frame has
                        // passed and before stop hides the sprite.
                        if (m_funFinish != null)
                            m_funFinish(gameObject);
                        stop();
                    }
                }
                else
                {
                        if (!m_bSize)
                            setStatus(m_iCurrentIndex);
                        else
                            setStatusSize(m_iCurrentIndex);
                }
            }
            }

            if (m_bPlay2ing)
            {
                m_iTickCount++;
                if (m_iTickCount >= m_aryChangePoint[m_iCurrentIndex])
                {
                    m_iCurrentIndex++;
                    if (m_iCurrentIndex == m_aryPictures.Length)
                    {
                        if (m_bLoop)
                        {
                            m_iTickCount = 0;
                            m_iCurrentIndex = 0;
                            if (!m_bSize)
                                setStatus(m_iCurrentIndex);
                            else
                                setStatusSize(m_iCurrentIndex);
                        }
                        else
                        {
                            // This holds only when the frame list has exactly 30 names, and it
                            // then forces the fade to its end state.
                            if (m_iCurrentIndex == 30)
                            {
                                m_Sprite.alpha = 0;
                                m_Wild.alpha = 1;
                            }

                            if (m_funFinish != null)
                                m_funFinish(gameObject);
                            stop2();
                        }
                    }
                    else
                    {
                        // From frame 26 on, each advance moves a quarter of the alpha from the
                        // main sprite to the Wild sprite. With 30 frames that covers frames 26 to
                        // 29, taking the main sprite from 1 to 0 and the Wild sprite from 0 to 1.
                        if (m_iCurrentIndex >= m_AlphaIndex)
                        {
                            m_Sprite.alpha -= 0.25f;
                            m_Wild.alpha += 0.25f; 
                        }
                        setStatus(m_iCurrentIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the plain sequence at index 0. stop runs first, so any play2 state is cleared
        /// and the Wild sprite is hidden.
        /// </summary>
        public void play()
        {
            stop();
            m_Sprite.alpha = 1;
            m_Sprite.gameObject.SetActive(true);
            if (m_Wild != null)
            {
                m_Wild.alpha = 0;
                m_Wild.gameObject.SetActive(false);
            }
            m_iTickCount = 0;
            m_iCurrentIndex = 0;
            m_bPlaying = true;
        }

        public bool m_bPlay2ing;
        int m_AlphaIndex = 26;
        /// <summary>
        /// Needs a Wild sprite from setInitAnimate, because the Wild sprite is used here without a
        /// null check. strName becomes the Wild sprite's image, shown at alpha 0 until the fade
        /// begins.
        /// </summary>
        public void play2(string strName)
        {
            stop();
            m_Sprite.alpha = 1;
            m_Sprite.gameObject.SetActive(true);

            m_Wild.spriteName = strName;
            m_Wild.gameObject.SetActive(true);
            m_Wild.alpha = 0;

            m_iTickCount = 0;
            m_iCurrentIndex = 0;
            m_bPlay2ing = true;
        }

        /// <summary>
        /// Hides the main sprite and resets the counter but keeps the frame index, so
        /// getCurrentIndex still reports where playback stopped.
        /// </summary>
        public void stop()
        {
            m_Sprite.alpha = 1;
            if (m_Wild != null)
            {
                m_Wild.alpha = 0;
                m_Wild.gameObject.SetActive(false);
            }
            m_Sprite.gameObject.SetActive(false);
            m_bPlaying = false;
            m_bPlay2ing = false;
            m_iTickCount = 0;
        }

        /// <summary>
        /// End state of play2: the main sprite is hidden and the Wild sprite stays shown at full
        /// alpha.
        /// </summary>
        public void stop2()
        {
            m_Sprite.alpha = 0;
            m_Wild.alpha = 1;
            m_Sprite.gameObject.SetActive(false);
            m_Wild.gameObject.SetActive(true);
            m_bPlay2ing = false;
            m_iTickCount = 0;
        }

        public int getCurrentIndex()
        {
            return m_iCurrentIndex;
        }
    }
}
