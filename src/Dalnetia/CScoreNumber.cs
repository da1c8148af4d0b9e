/*
 * Runs a number label through a tick-counted cycle: init sets the slide path and hides the label,
 * setNumber sets the value, and setStep(FadeIn) starts it. Update then goes FadeIn (10 ticks,
 * fading in while sliding from m_v2From to m_v2To), Show (m_iShowTick ticks, counting up if asked)
 * and FadeOut (10 ticks) back to Idle, which isRun reports as finished.
 */
using UnityEngine;

namespace Dalnetia
{
    // The bonus win number: fades in at its position, stays, fades out
    public class CScoreNumber : MonoBehaviour
    {
        public enum enuStep
        {
            Idle,
            FadeIn,
            Show,
            FadeOut,
        }

        public UILabel m_label;
        public int m_iShowTick = 30;

        private enuStep m_eStep = enuStep.Idle;
        private Vector2 m_v2From;
        private Vector2 m_v2To;
        private int m_iNumber;
        private int m_iShow;
        private bool m_bRun;
        private int m_iTick;

        public void init(Vector2 v2From, Vector2 v2To)
        {
            m_v2From = v2From;
            m_v2To = v2To;
            m_label.alpha = 0;
        }

        // bRun: count up from 0 while shown
        public void setNumber(int iNumber, bool bRun)
        {
            m_iNumber = iNumber;
            m_bRun = bRun;
            // When counting, the label starts at 0 and Update raises it; otherwise the final
            // number shows at once.
            m_iShow = bRun ? 0 : iNumber;
            m_label.text = m_iShow.ToString();
        }

        public void setStep(enuStep eStep)
        {
            m_eStep = eStep;
            // Each step restarts its own tick count from 0.
            m_iTick = 0;
        }

        public bool isRun()
        {
            return m_eStep != enuStep.Idle;
        }

        void Update()
        {
            switch (m_eStep)
            {
                case enuStep.FadeIn:
                    m_iTick++;
                    m_label.alpha = m_iTick / 10f;
                    m_label.transform.localPosition = Vector2.Lerp(m_v2From, m_v2To, m_iTick / 10f);
                    if (m_iTick >= 10)
                    {
                        setStep(enuStep.Show);
                    }
                    break;
                case enuStep.Show:
                    m_iTick++;
                    if (m_bRun && m_iShow < m_iNumber)
                    {
                        // Steps by at least 1 a tick: 900 over 30 show ticks climbs 30 a tick and
                        // reaches 900 on tick 30.
                        m_iShow = Mathf.Min(m_iNumber, m_iShow + Mathf.Max(1, m_iNumber / m_iShowTick));
                        m_label.text = m_iShow.ToString();
                    }
                    if (m_iTick >= m_iShowTick)
                    {
                        // Sets the final value even if the count-up fell short: 95 over 30 ticks
                        // steps 3 a tick and stops at 90.
                        m_label.text = m_iNumber.ToString();
                        setStep(enuStep.FadeOut);
                    }
                    break;
                case enuStep.FadeOut:
                    m_iTick++;
                    m_label.alpha = 1 - m_iTick / 10f;
                    if (m_iTick >= 10)
                    {
                        setStep(enuStep.Idle);
                    }
                    break;
            }
        }
    }
}
