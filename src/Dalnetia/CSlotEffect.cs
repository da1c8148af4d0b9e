/*
 * Overlay for one reel cell that hides the cell's slot unit while a wild, free-game or bonus
 * animation plays. Wild plays sprite A forward and then B, and WildOver plays A in reverse and
 * returns to Idle; both raise m_funWildEnd when A ends. p_slotUnit must be set before setEffect,
 * since most cases touch it.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CSlotEffect : MonoBehaviour
    {
        public CSpriteAni m_aniWildA;
        public CSpriteAni m_aniWildB;
        public CSpriteAni m_aniFreeGame;
        public CSpriteAni m_aniBonusGame;
        [HideInInspector]
        public CSlotUnit p_slotUnit;
        /// <summary>
        /// Starts as Idle, the enum default, so a first setEffect(Idle) returns early.
        /// </summary>
        private enuState m_eState;

        private UISprite m_spBonus;
        GameObject m_goThis;

        public enum enuState
        {
            Idle,
            Wild,
            FreeGame,
            BonusGame,
            WildOver
        }

        public delegate void FUNDEF_WildEndEvent();
        public event FUNDEF_WildEndEvent m_funWildEnd;


        /// <summary>
        /// Only m_aniWildA's end is observed. The object starts inactive, so Update waits until a
        /// non-Idle state activates it.
        /// </summary>
        void Awake()
        {
            if (m_aniBonusGame != null)
                m_spBonus = m_aniBonusGame.GetComponent<UISprite>();

            if (m_aniWildA != null)
                m_aniWildA.m_funAniEnd += onAniEnd;
            m_goThis = gameObject;
            if (m_goThis != null)
                m_goThis.SetActive(false);
        }

        public bool isIdle()
        {
            if (m_eState != enuState.Idle)
                return false;
            return true;
        }

        public void setEffect(enuState eState)
        {
            // Repeating the current state does nothing, so a running animation is not restarted.
            if (m_eState == eState)
                return;
            m_eState = eState;

            switch (m_eState)
            {
                case enuState.Idle:
                    {
                        p_slotUnit.setEnable(true);
                        m_aniWildA.gameObject.SetActive(false);
                        m_aniWildB.gameObject.SetActive(false);
                        m_aniFreeGame.gameObject.SetActive(false);
                        m_aniBonusGame.gameObject.SetActive(false);
                        // Restores the forward direction and delay that WildOver changed.
                        m_aniWildA.m_bReversion = false;
                        m_aniWildA.m_iDelayTick = 2;

                        m_goThis.SetActive(false);
                    }
                    break;
                case enuState.Wild:
                    {
                        m_goThis.SetActive(true);
                        p_slotUnit.setEnable(false);
                        m_aniWildA.setPlay();
                    }
                    break;
                case enuState.FreeGame:
                    {
                        m_goThis.SetActive(true);
                        p_slotUnit.setEnable(false);
                        m_aniFreeGame.setPlay();
                    }
                    break;
                case enuState.BonusGame:
                    {
                        m_goThis.SetActive(true);
                        p_slotUnit.setEnable(false);
                        m_aniBonusGame.setPlay();
                        // Starts transparent; Update adds 0.1 alpha per frame, reaching full in
                        // about ten frames.
                        m_spBonus.alpha = 0;
                    }
                    break;
                case enuState.WildOver:
                    {
                        m_goThis.SetActive(true);
                        // p_slotUnit is left as it is; the switch to Idle in onAniEnd re-enables
                        // it.
                        m_aniWildA.m_bReversion = true;
                        m_aniWildA.m_iDelayTick = 1;
                        m_aniWildA.setPlay();
                        m_aniWildB.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        public void Update()
        {
            if (m_eState == enuState.Idle)
                return;

            switch (m_eState)
            {
                case enuState.BonusGame:
                    {
                        if (m_spBonus.alpha < 1)
                            m_spBonus.alpha += 0.1f;
                    }
                    break;
            }

        }

        /// <summary>
        /// Ends in other states are ignored. State changes before m_funWildEnd fires, so after
        /// WildOver listeners see Idle.
        /// </summary>
        void onAniEnd()
        {
            switch (m_eState)
            {
                case enuState.Wild:
                    m_aniWildB.setPlay();
                    if (m_funWildEnd != null)
                        m_funWildEnd();
                    break;
                case enuState.WildOver:
                    setEffect(enuState.Idle);
                    if (m_funWildEnd != null)
                        m_funWildEnd();
                    break;

            }
        }
    }
}
