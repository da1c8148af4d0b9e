/*
 * Moves one bonus sprite through two one-shot animations that run frame by frame from Update. The
 * animations are started from outside through StartAnim_State1 or StartAnim_State2. The first
 * spins the sprite toward CenterPoint. The second spins it toward AgainPoint while lifting that
 * point on a curve. Each animation lasts 31 frames. After that the sprite goes back to its saved
 * position and zero rotation, and the state returns to IDLE. Only the second animation hides the
 * sprite and reports to the parent GameBonusAnim.
 */
using UnityEngine;

namespace Game10
{
    public class GameBonusUnit : MonoBehaviour
    {
        public Transform CenterPoint;
        public Transform AgainPoint;
        /// <summary>
        /// This is taken from the direct parent and is called when StartAnim_State2 finishes.
        /// </summary>
        private GameBonusAnim m_parent;

        private Vector3 OriginalPos = new Vector3(0.0F, 0.0F, 0.0F);
        private Vector3 SetPos = new Vector3(0.0F, 0.0F, 0.0F);

        public float RotateSpeed_Grids = 0.0F;

        private int TimeCount = 0;
        private float Speed = 0.0F;//直线运动的速度
        private float Speed_2 = 0.0F;//直线运动的速度

        public int RunTime;

        private UISprite UI_MySprite;

        private bool isState2;

        public enum STATE
        {
            IDLE = 0,
            StartAnim_State1 = 1,
            StartAnim_State2 = 2

        }

        public STATE m_State = STATE.IDLE;


        void Awake()
        {
            m_parent = transform.parent.GetComponent<GameBonusAnim>();

            //原始的坐标
            OriginalPos = transform.localPosition;

            // Gives the per-frame step that covers the distance in RunTime frames. For example, a
            // distance of 300 with a RunTime of 30 gives 10 units per frame.
            Speed = Vector3.Distance(transform.localPosition, CenterPoint.transform.localPosition) / RunTime;


           
            UI_MySprite = GetComponent<UISprite>();


        }

        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;
                case STATE.StartAnim_State1:
                    TimeCount++;
                    // Frames 1 to 31 move the sprite, and the 32nd frame resets it.
                    if (TimeCount <= 31)
                    {
                        if (isState2)
                        {
                            // Speed_2 is twice Speed, so the sprite reaches the centre in about
                            // half as many frames.
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, CenterPoint.transform.localPosition, Speed_2);
                        }
                        else
                        {
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, CenterPoint.transform.localPosition, Speed);
                        }
                        transform.Rotate(0.0F, 0.0F, RotateSpeed_Grids);
                    }
                    else
                    {
                        TimeCount = 0;
                        transform.localPosition = OriginalPos;
                        transform.eulerAngles = new Vector3(0.0F, 0.0F, 0.0F);
                        m_State = STATE.IDLE;
                    }
                    break;
                case STATE.StartAnim_State2:
                    TimeCount++;
                    if (TimeCount <= 31)
                    {
                        // AgainPoint's y follows TimeCount² × 0.4, so frame 10 gives 40. The check
                        // reads the y from the last frame, so frame 27 sets 291.6 and frames 28 to
                        // 31 hold it at 280.
                        if (AgainPoint.localPosition.y < 280.0F)
                        {
                            SetPos.y = (TimeCount * TimeCount * 0.4F);
                        }
                        else 
                        {
                            SetPos.y = 280.0F;
                        }
                        AgainPoint.localPosition = SetPos;
                        // The step grows with TimeCount² × 0.05, from 0.05 on frame 1 to 48.05 on
                        // frame 31.
                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, AgainPoint.transform.localPosition, TimeCount * TimeCount * 0.05F);
                        transform.Rotate(0.0F, 0.0F, RotateSpeed_Grids);
                    }
                    else
                    {
                        // Hides the sprite and tells the parent before resetting, so the unit is
                        // invisible once it is back at OriginalPos.
                        SetAlpha(0.0F);
                        m_parent.State2UnitEnd();
                        TimeCount = 0;
                        transform.localPosition = OriginalPos;
                        transform.eulerAngles = new Vector3(0.0F, 0.0F, 0.0F);
                        m_State = STATE.IDLE;
                    }
                    break;
            }
        }

        //状态1
        public void StartAnim_State1(bool _isState2)
        {
            isState2 = _isState2;
            // Speed_2 is worked out again on each start.
            Speed_2 = Speed * 2.0F;
            TimeCount = 0;
            m_State = STATE.StartAnim_State1;
        }
        //状态2
        public void StartAnim_State2()
        {
            TimeCount = 0;
            m_State = STATE.StartAnim_State2;

            // The target starts at (330, 1). Update only changes y, so x stays at 330.
            SetPos.x = 330.0F;
            SetPos.y = 1.0F;

            AgainPoint.localPosition = SetPos;
        }

        public void SetAlpha(float alpha)
        {
            UI_MySprite.alpha = alpha;
        }

  
    }
}
