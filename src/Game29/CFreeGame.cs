/*
 * Shows and hides the free-game panel with its five CFreeBar reels and slides it sideways for the
 * chosen mode. initFreeGame takes the mode index, reparents the shared line and animation widgets
 * under the panel at 0.8 scale, places the panel, line and score target, and fills every reel with
 * icon 20; LeaveFreeGame puts those widgets back under the main game. setFreeBgMove slides the
 * panel, and OnTweenFinish, hooked up in Start, snaps it to its end and reports through
 * FreeBgMoveFinish using the index saved by initFreeGame, so initFreeGame must run first. tick
 * forwards to each reel only while m_bStart is set.
 */
using UnityEngine;

namespace Game29
{
    public class CFreeGame : MonoBehaviour
    {
        Vector2 m_LineOriginal = new Vector2(0f, 0f);
        Vector2 m_AniPos = new Vector2(-275.2f, -49.2f);
        Vector2 m_AniOriginalPos = new Vector2(-344f, -20f);
        Vector3 m_Scale = new Vector3(0.8f, 0.8f, 0.8f);
        Vector3 m_OriginalScale = new Vector3(1.0f, 1.0f, 1.0f);
        public CFreeBar[] m_Bar = new CFreeBar[5];
        public delegate void Delegate(int index);
        public Delegate FreeBgMoveFinish;
        public TweenPosition m_FreeBgTween;
        public UIWidget FreeWidget;
        public UIWidget m_Line;
        public UIWidget m_BarWidge;
        private int m_iChooseIndex;
        private bool m_bStart = false;

        public UIWidget m_Ani;

        public GameObject m_ScoreTarget;

        void Start()
        {
            FreeWidget.gameObject.SetActive(false);
            m_FreeBgTween.SetOnFinished(OnTweenFinish);
        }

        public void initFreeGame(int index)
        {
            FreeWidget.gameObject.SetActive(true);
            m_Line.gameObject.SetActive(true);
            m_Line.transform.localScale = m_Scale;
            m_Line.transform.parent = FreeWidget.transform;

            m_Ani.transform.localScale = m_Scale;
            m_Ani.transform.localPosition = m_AniPos;
            m_Ani.transform.parent = FreeWidget.transform;

            m_iChooseIndex = index;
            if(m_iChooseIndex == 1)
            {
                FreeWidget.transform.localPosition = new Vector3(0f, 6f, 0f);
                m_Line.transform.localPosition = new Vector3(0f, -39f);
                m_ScoreTarget.transform.localPosition = new Vector3(0, -480, 0);

            }else if (m_iChooseIndex == 2)
            {
                m_Line.transform.localPosition = new Vector3(0f, -39f);
                // Modes 2 and 3 turn on reel ticking here; mode 1 leaves m_bStart as it was.
                m_bStart = true;
                m_ScoreTarget.transform.localPosition = new Vector3(108, -480, 0);
            }
            else if(m_iChooseIndex == 3)
            {
                m_Line.transform.localPosition = new Vector3(0f, -39f);
                m_ScoreTarget.transform.localPosition = new Vector3(-108, -480, 0);
                m_bStart = true;
            }

            // Reapplied after the reparent, since assigning Transform.parent keeps the world
            // transform and so changes the local scale and position set before it.
            m_Ani.transform.localScale = m_Scale;
            m_Ani.transform.localPosition = m_AniPos;
            GameRoot.instance.m_MainGame.SetLineBG(true, index);

            // Covers 5 reels × 3 rows: i = 7 gives reel 2 and row (7 - 2) / 5 = 1. Each reel's
            // Init runs three times, once per row.
            for (int i=0; i<15; i++)
            {
                m_Bar[i % 5].Init();
                m_Bar[i % 5].setFreeGameIcon(i % 5, (i - i % 5) / 5 );
            }
        }
        public void LeaveFreeGame()
        {
            // Stops reel ticking first, then returns the score target, line, animation and panel
            // to their placement outside the free game and hides the panel.
            m_bStart = false;
            m_ScoreTarget.transform.localPosition = new Vector3(0, -400, 0);
            GameRoot.instance.m_MainGame.SetLineBG(false, 0);

            m_Line.transform.localScale = m_OriginalScale;
            m_Line.transform.localPosition = m_LineOriginal;
            m_Line.transform.parent = GameRoot.instance.m_MainGame.transform; 

            m_Line.transform.localPosition = new Vector3(0f, 0f, 0f);


            m_Ani.transform.localScale = m_OriginalScale;
            m_Ani.transform.parent = GameRoot.instance.m_MainGame.transform;
            m_Ani.transform.localPosition = m_AniOriginalPos;

            FreeWidget.transform.localPosition = new Vector3(0f, 6f, 0f);
            FreeWidget.gameObject.SetActive(false);
        }

        void OnTweenFinish()
        {
            // Collapsing from and to onto the current position and rewinding means a replay before
            // setFreeBgMove sets new ends moves nothing.
            m_FreeBgTween.SetStartToCurrentValue();
            m_FreeBgTween.SetEndToCurrentValue();
            m_FreeBgTween.ResetToBeginning();

            //最後位置
            if (m_iChooseIndex == 2)
            {
                FreeWidget.transform.localPosition = new Vector3(-108f, 6f, 0f);
                if (FreeBgMoveFinish != null)
                {
                    FreeBgMoveFinish(2);
                }
            }
            else if (m_iChooseIndex == 3)
            {
                FreeWidget.transform.localPosition = new Vector3(108, 6, 0);
                if (FreeBgMoveFinish != null)
                {
                    FreeBgMoveFinish(3);
                }
            }
        }

        public void setFreeBgMove(int index)
        {
            // Index 2 slides the panel 108 units left and any other index 108 right, linearly over
            // one second; ResetToBeginning then PlayForward restart it from the new from value.
            if (index == 2)
            {
                m_FreeBgTween.from = new Vector3(0, 6, 1);
                m_FreeBgTween.to = new Vector3(-108, 6, 1);
                m_FreeBgTween.duration = 1f;
                m_FreeBgTween.enabled = false;
                m_FreeBgTween.style = UITweener.Style.Once;
                m_FreeBgTween.method = UITweener.Method.Linear;
                m_FreeBgTween.ResetToBeginning();
                m_FreeBgTween.PlayForward();
            }
            else
            {
                m_FreeBgTween.from = new Vector3(0, 6, 1);
                m_FreeBgTween.to = new Vector3(108, 6, 1);
                m_FreeBgTween.duration = 1f;
                m_FreeBgTween.enabled = false;
                m_FreeBgTween.style = UITweener.Style.Once;
                m_FreeBgTween.method = UITweener.Method.Linear;
                m_FreeBgTween.ResetToBeginning();
                m_FreeBgTween.PlayForward();
            }
        }

        public void tick()
        {
            // Does nothing unless initFreeGame chose mode 2 or 3, and stops again once
            // LeaveFreeGame runs.
            if (m_bStart == false) return;
            for(int i = 0; i < m_Bar.Length; i++)
            {
                m_Bar[i].tick();
            }
        }
    }
}
