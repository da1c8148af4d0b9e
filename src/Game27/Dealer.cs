/*
 * Drives the dealer's dice-shaking sequence as a state machine with two inputs. Update advances
 * the states that act on their own, and onFinished, the finish callback of four sprite animations,
 * moves on whenever the current animation ends. setResult stores three dice values and sets
 * eReady. A round then runs the bell, start, stick and jump animations, draws the dice, waits 50
 * frames and calls the owner's playSiOver. init must run first so the callbacks are wired.
 */
using UnityEngine;


namespace Game27
{
    public class Dealer : MonoBehaviour 
    {
        public enum eState
        {
            eIdle,       //休眠
            eReady,      //准备晃
            eBell,       //摇铃铛
            eStart,      //开始
            eStick,      //晃筛子
            eJump,       //扔筛子
            eShowResult, //显示结果
            eEnd,        //结束
        };
        /// <summary>
        /// Both Update and onFinished read this state. One callback serves several animations, so
        /// this value alone decides which transition a finish triggers.
        /// </summary>
        public eState m_eState = eState.eIdle;
        public Game27Main m_Mother;
        public GameObject m_goDealer;
        public UISprite m_sprHandRIdle;
        public UISprite m_sprHandLIdle;
        public UISprite[] m_sprSi;
        public SpriteAnimation m_sprAHandRBell;
        public SpriteAnimation m_sprAHandStart;
        public SpriteAnimation m_sprAHandLStick;
        public SpriteAnimation m_sprAStick;
        public SpriteAnimation m_sprASiJump;

        /// <summary>
        /// Frame counter shared by the eStick and eShowResult states. It is zeroed on entering
        /// eJump, when eShowResult ends, and in reset, so each count starts from zero.
        /// </summary>
        private int m_nTime;
        /// <summary>
        /// Dice values from setResult, held until the jump animation finishes and they are drawn.
        /// </summary>
        private int[] m_nResults = new int[3];
        public void init(Game27Main mother)
        {
            m_Mother = mother;

            // All four finish events go to onFinished, which tells them apart by the current
            // state. m_sprAStick is played but not wired here.
            m_sprAHandRBell.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
            m_sprAHandStart.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
            m_sprAHandLStick.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);
            m_sprASiJump.m_FinishCallBack = new SpriteAnimation.finishCallBack(onFinished);

            m_sprAHandRBell.stop();
            m_sprAHandStart.stop();
            m_sprAHandLStick.stop(); 
            m_sprASiJump.stop();
            hide();
        }


        void Update()
        {
            switch(m_eState)
            {
                case eState.eIdle:
                    //休眠状态
                    break;
                // This state lasts a single frame. It starts the bell animation and sound, then
                // moves straight to eBell, where nothing happens until the bell's finish callback.
                case eState.eReady:
                    //准备开始
                    m_sprHandRIdle.alpha = 0f;
                    m_sprAHandRBell.play();
                    m_Mother.m_Root.playSound("bell2", false);
                    
                    m_eState = eState.eBell;
                    break;
                case eState.eBell:
                    //摇铃铛播放完动画了等待Callback
                    break;
                case eState.eStart:
                    //动画播放完等待Callback
                    break;
                // m_sprAStick starts only on the first frame of this state, because the counter
                // keeps rising on every frame after that.
                case eState.eStick:
                    //普通晃筛子过程
                    ++m_nTime;
                    if(m_nTime ==1)
                    {
                        m_sprAStick.play();
                    }
                    break;
                case eState.eJump:
                    //摇筛子 筛子跳起来了
                    break;
                case eState.eShowResult:
                    //显示结果
                    ++m_nTime;
                    // Holds the drawn dice on screen for 50 Update frames before ending the round.
                    if(m_nTime == 50)
                    {
                        m_nTime = 0;
                        m_eState = eState.eEnd;
                    }
                    break;
                // eEnd also lasts one frame. It notifies the owner once and falls back to idle, so
                // playSiOver is not called again until the next setResult.
                case eState.eEnd:
                    //显示结果完成
                    m_Mother.playSiOver();
                    m_eState = eState.eIdle;
                    break;
            }
        }

        public void show()
        {
            m_goDealer.SetActive(true);
        }

        public void hide()
        {
            m_goDealer.SetActive(false);
        }

        /// <summary>
        /// Starting a round needs only the state change, since Update picks up eReady on its next
        /// frame. The values are not drawn until the jump animation finishes.
        /// </summary>
        public void setResult(int si1,int si2,int si3)
        {
            m_nResults[0] = si1;
            m_nResults[1] = si2;
            m_nResults[2] = si3;
            m_eState = eState.eReady;
        }
        
        /// <summary>
        /// Each face gets a newly randomised sprite name, so two calls with the same values can
        /// show different images.
        /// </summary>
        public void setSiSprite(int si1, int si2, int si3)
        {
            m_sprSi[0].spriteName = getSiSpriteName(si1);
            m_sprSi[1].spriteName = getSiSpriteName(si2);
            m_sprSi[2].spriteName = getSiSpriteName(si3);
        }

        public void reset()
        {
            m_eState = eState.eIdle;
            m_sprHandRIdle.alpha = 1f;
            m_sprHandLIdle.alpha = 1f;
            m_sprAHandRBell.stop();
            m_sprAHandStart.stop();
            m_sprASiJump.stop();
            m_sprAHandLStick.stop();
            hide();
            m_nTime = 0;
        }

        /// <summary>
        /// Builds a sprite name from four parts: dice_, a random variant 1 to 3, the face value,
        /// and one of four fixed two-digit suffixes for that face chosen at random. For value 3
        /// with random draws 1 and 2, the name is dice_2_3_51. A value outside 1 to 6 gets no face
        /// part and returns only dice_ plus the variant, such as dice_1_.
        /// </summary>
        private string getSiSpriteName(int value)
        {
            string str = "dice_";

            int nRan = UnityEngine.Random.Range(0, 3);
            if (nRan == 0)
            {
                str += "1_";
            }
            else if (nRan == 1)
            {
                str += "2_";
            }
            else
            {
                str += "3_";
            }

            nRan = UnityEngine.Random.Range(0, 4);
            if (value == 1)
            {
                str += "1_";
                if (nRan == 0)
                {
                    str += "23";
                }
                else if (nRan == 1)
                {
                    str += "35";
                }
                else if (nRan == 2)
                {
                    str += "42";
                }
                else
                {
                    str += "54";
                }
            }
            if (value == 2)
            {
                str += "2_";
                if (nRan == 0)
                {
                    str += "14";
                }
                else if (nRan == 1)
                {
                    str += "31";
                }
                else if (nRan == 2)
                {
                    str += "46";
                }
                else
                {
                    str += "63";
                }
            }
            if (value == 3)
            {
                str += "3_";
                if (nRan == 0)
                {
                    str += "12";
                }
                else if (nRan == 1)
                {
                    str += "26";
                }
                else if (nRan == 2)
                {
                    str += "51";
                }
                else
                {
                    str += "65";
                }
            }
            if (value == 4)
            {
                str += "4_";
                if (nRan == 0)
                {
                    str += "15";
                }
                else if (nRan == 1)
                {
                    str += "21";
                }
                else if (nRan == 2)
                {
                    str += "56";
                }
                else
                {
                    str += "62";
                }
            }
            if (value == 5)
            {
                str += "5_";
                if (nRan == 0)
                {
                    str += "13";
                }
                else if (nRan == 1)
                {
                    str += "36";
                }
                else if (nRan == 2)
                {
                    str += "41";
                }
                else
                {
                    str += "64";
                }
            }
            if (value == 6)
            {
                str += "6_";
                if (nRan == 0)
                {
                    str += "24";
                }
                else if (nRan == 1)
                {
                    str += "32";
                }
                else if (nRan == 2)
                {
                    str += "45";
                }
                else
                {
                    str += "53";
                }
            }
            
            return str;
        }

        void onFinished()
        {
            // Each case stops the animation that just ended, starts the next one, and hides or
            // restores the idle hand sprites to match. A finish that arrives in any other state is
            // ignored.
            switch (m_eState)
            {
                case eState.eBell:
                    m_sprHandLIdle.alpha = 0f;
                    m_sprAHandRBell.stop();
                    //播放开始
                    m_sprAHandStart.play();
                    m_eState = eState.eStart;
                    break;
                case eState.eStart:
                    m_sprHandRIdle.alpha = 1f;
                    m_sprAHandStart.stop();
                    //播放晃筛子
                    m_sprAHandLStick.play();
                    m_eState = eState.eStick;
                    break;
                case eState.eStick:
                    //播放筛子跳起来
                    m_sprHandLIdle.alpha = 1f;
                    m_sprSi[0].alpha = 0f;
                    m_sprSi[1].alpha = 0f;
                    m_sprSi[2].alpha = 0f;
                    m_nTime = 0;
                    m_sprAHandLStick.stop();
                    m_sprASiJump.play();
                    m_Mother.m_Root.playSound("dice3", false);
                    m_eState = eState.eJump;
                    break;
                case eState.eJump:
                    m_sprASiJump.stop();
                    m_sprSi[0].alpha = 1f;
                    m_sprSi[1].alpha = 1f;
                    m_sprSi[2].alpha = 1f;

                    setSiSprite(m_nResults[0], m_nResults[1], m_nResults[2]);
                    m_eState = eState.eShowResult;
                    break;
                
            }
        }
        
    }
}
