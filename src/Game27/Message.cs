/*
 * Drives a set of overlaid NGUI sprites that announce the round's phase and result. Awake sizes
 * each sprite to its image and pins its horizontal position. show makes chosen sprites visible by
 * setting their alpha to 1, and hideAll sets every one back to 0 and stops the blink. show never
 * hides anything by itself, so callers clear the display with hideAll before showing a new state.
 * While the blink is on, Update swaps the determine sprite's image on a frame count; playFlick
 * starts the blink and stopFlick halts it.
 */
using UnityEngine;

namespace Game27
{
    public class Message : MonoBehaviour
    {
        public UISprite m_sprPleaseBet;
        public UISprite m_sprDetermine;
        public UISprite m_sprWaitNextGame;
        public UISprite m_sprWaitNewGame;
        public UISprite m_sprWaitResult;
        public UISprite m_sprTakeAllBig;
        public UISprite m_sprTakeAllSmall;
        public UISprite m_sprConfirm;
        public UISprite m_sprResultPoint1_1;
        public UISprite m_sprResultPoint2_1;
        public UISprite m_sprResultPoint2_2;
        public UISprite m_sprResultPoint;
        public UISprite m_sprResultSum;
        public UISprite m_sprResultLeopard;

        /// <summary>
        /// Frames counted since the last image swap of m_sprDetermine. It only advances while
        /// m_bFlick is true and goes back to 0 on each swap.
        /// </summary>
        private int m_nTime = 0;
        /// <summary>
        /// True while m_sprDetermine blinks. playFlick sets it, and stopFlick clears it; hideAll
        /// calls stopFlick.
        /// </summary>
        private bool m_bFlick = false;

        private void Awake()
        {
            // Each sprite is first resized to its image's native size and then given a fixed x,
            // while the y set in the scene is kept. Vertical layout therefore comes from the
            // scene, and horizontal placement comes from here.
            m_sprPleaseBet.MakePixelPerfect();
            m_sprPleaseBet.transform.localPosition = new Vector3(-364, m_sprPleaseBet.transform.localPosition.y, 0);
            m_sprDetermine.MakePixelPerfect();
            m_sprDetermine.transform.localPosition = new Vector3(-364, m_sprDetermine.transform.localPosition.y, 0);
            m_sprWaitNextGame.MakePixelPerfect();
            m_sprWaitNextGame.transform.localPosition = new Vector3(0, m_sprWaitNextGame.transform.localPosition.y, 0);
            m_sprWaitNewGame.MakePixelPerfect();
            m_sprWaitNewGame.transform.localPosition = new Vector3(0, m_sprWaitNewGame.transform.localPosition.y, 0);
            m_sprWaitResult.MakePixelPerfect();
            m_sprWaitResult.transform.localPosition = new Vector3(0, m_sprWaitResult.transform.localPosition.y, 0);
            m_sprConfirm.MakePixelPerfect();
            m_sprConfirm.transform.localPosition = new Vector3(0, m_sprConfirm.transform.localPosition.y, 0);

            m_sprTakeAllBig.MakePixelPerfect();
            m_sprTakeAllBig.transform.localPosition = new Vector3(0, m_sprTakeAllBig.transform.localPosition.y, 0);

            m_sprTakeAllSmall.MakePixelPerfect();
            m_sprTakeAllSmall.transform.localPosition = new Vector3(0, m_sprTakeAllSmall.transform.localPosition.y, 0);

            m_sprResultPoint1_1.MakePixelPerfect();
            m_sprResultPoint1_1.transform.localPosition = new Vector3(-198, m_sprResultPoint1_1.transform.localPosition.y, 0);
            m_sprResultPoint2_1.MakePixelPerfect();
            m_sprResultPoint2_1.transform.localPosition = new Vector3(-247, m_sprResultPoint2_1.transform.localPosition.y, 0);
            m_sprResultPoint2_2.MakePixelPerfect();
            m_sprResultPoint2_2.transform.localPosition = new Vector3(-171, m_sprResultPoint2_2.transform.localPosition.y, 0);
            m_sprResultPoint.MakePixelPerfect();
            m_sprResultPoint.transform.localPosition = new Vector3(-20, m_sprResultPoint.transform.localPosition.y, 0);
            m_sprResultSum.MakePixelPerfect();
            m_sprResultSum.transform.localPosition = new Vector3(190, m_sprResultSum.transform.localPosition.y, 0);
            m_sprResultLeopard.MakePixelPerfect();
            m_sprResultLeopard.transform.localPosition = new Vector3(0, m_sprResultLeopard.transform.localPosition.y, 0);
        }

        private void Update()
        {
            if (m_bFlick)
            {
                m_nTime++;
                // A swap every 8 frames gives one full w2 to w5 to w2 cycle per 16 frames, so the
                // blink speed follows the frame rate, not the clock.
                if (m_nTime == 8)
                {
                    m_sprDetermine.spriteName = m_sprDetermine.spriteName.Equals("w2") ? "w5" : "w2";
                    m_nTime = 0;
                }
            }
        }

        public void playFlick()
        {
            // The state is only reset when no blink is running, so repeated show(2, 2) calls don't
            // restart the cycle mid-blink; a new blink always starts on w2.
            if (!m_bFlick)
            {
                m_sprDetermine.spriteName = "w2";
                m_bFlick = true;
                m_nTime = 0;
            }
        }

        public void stopFlick()
        {
            // The sprite keeps whichever image it last had; playFlick resets it to w2 on the next
            // start.
            m_bFlick = false;
            m_nTime = 0;
        }

        /// <summary>
        /// 類別
        /// 1. result
        /// 2. message
        /// 
        /// value:
        /// </summary>
        public void show(int type, int value)
        {
            //顯示結果
            if (type == 1)
            {
                //豹子
                if (value == 18)
                {
                    // A value of 18 shows only the leopard sprite; the point digits and the
                    // big/small label are left as they were.
                    m_sprResultLeopard.alpha = 1;
                }
                else
                {
                    // Any other value shows its digits plus a big/small label. 11 and above count
                    // as big, and 10 and below count as small.
                    m_sprResultPoint.alpha = 1;
                    m_sprResultSum.alpha = 1;
                    //判斷大小
                    if (value >= 11)
                    {
                        m_sprResultSum.spriteName = "Msg_big";
                    }
                    else
                    {
                        m_sprResultSum.spriteName = "Msg_small";
                    }
                    //判斷開啟幾個數字
                    if (value < 10)
                    {
                        // A single-digit value uses the one-digit slot, so value 7 shows Msg_7.
                        m_sprResultPoint1_1.alpha = 1;
                        m_sprResultPoint1_1.spriteName = "Msg_" + value;
                    }
                    else
                    {
                        // Two-digit values use the tens and units slots: value 14 gives Msg_1 and
                        // Msg_4 and is labelled big.
                        m_sprResultPoint2_1.alpha = 1;
                        m_sprResultPoint2_2.alpha = 1;
                        m_sprResultPoint2_1.spriteName = "Msg_" + value / 10;
                        // A zero units digit uses the Msg_10 image rather than Msg_0, so value 10
                        // gives Msg_1 then Msg_10 and is labelled small.
                        if (value % 10 == 0)
                            m_sprResultPoint2_2.spriteName = "Msg_" + 10;
                        else
                            m_sprResultPoint2_2.spriteName = "Msg_" + value % 10;
                    }
                }
            }
            //顯示訊息
            if (type == 2)
            {
                // These checks are independent ifs. Only values 1 to 8 show anything, and each
                // turns on one sprite. Values 1 and 2 also swap between the bet prompt and the
                // blinking determine sprite.
                if (value == 1)
                {
                    m_sprPleaseBet.alpha = 1;
                    m_sprDetermine.alpha = 0;
                }
                if (value == 2)
                {
                    m_sprPleaseBet.alpha = 0;
                    m_sprDetermine.alpha = 1;
                    // Starts the blink, so Update begins alternating the determine image.
                    playFlick();
                }
                if (value == 3)
                    m_sprWaitNextGame.alpha = 1;
                if (value == 4)
                    m_sprWaitNewGame.alpha = 1;
                if (value == 5)
                    m_sprWaitResult.alpha = 1;
                if (value == 6)
                    m_sprTakeAllBig.alpha = 1;
                if (value == 7)
                    m_sprTakeAllSmall.alpha = 1;
                if (value == 8)
                    m_sprConfirm.alpha = 1;
            }
        }

        public void hideAll()
        {
            // Stops the blink first, so Update no longer changes m_sprDetermine once it is hidden.
            stopFlick();
            m_sprPleaseBet.alpha = 0;
            m_sprDetermine.alpha = 0;
            m_sprWaitNextGame.alpha = 0;
            m_sprWaitNewGame.alpha = 0;
            m_sprWaitResult.alpha = 0;
            m_sprTakeAllBig.alpha = 0;
            m_sprTakeAllSmall.alpha = 0;
            m_sprResultSum.alpha = 0;
            m_sprConfirm.alpha = 0;
            m_sprResultPoint.alpha = 0;
            m_sprResultPoint1_1.alpha = 0;
            m_sprResultPoint2_1.alpha = 0;
            m_sprResultPoint2_2.alpha = 0;
            m_sprResultLeopard.alpha = 0;
        }
    }
}
