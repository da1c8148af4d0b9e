/*
 * One poke box. showResult fixes the number the box reveals. For a player pick it then plays a
 * short frame-counted break animation; for GiftBox's automatic reveal it shows the number at once.
 * m_bIsPoke marks the box as used until reset, so each box reveals at most one number per run.
 */
using UnityEngine;

namespace Game13
{
    public class PokeBoxUnit : MonoBehaviour
    {
        bool        m_bIsPlayBrokenAni;
        int         m_nAniCount;

        GameObject m_goResult;
        GameObject m_goBrokenSmall;

        UISprite   m_sprResult;
        UISprite   m_sprBrokenFront;
        string[]   m_sBrokenSprName = new string[2];

        int         m_nResultNumber;

        public bool   m_bIsPoke;

        /////////////////////////////////////通用/////////////////////////////////////////
        void Awake()
        {
            // Expects children Result (with a UISprite and a Broken child carrying a UISprite) and
            // BrokenSmall. Both are hidden by reset, not here.
            Transform gb = transform;

            m_goResult      = gb.FindChild("Result").gameObject;
            m_sprResult     = m_goResult.GetComponent<UISprite>();
            m_sprBrokenFront= m_goResult.transform.FindChild("Broken").gameObject.GetComponent<UISprite>();

            m_goBrokenSmall = gb.FindChild("BrokenSmall").gameObject;
        }

        void Update()
        {
            // Animation timeline: at frame 5 the small broken piece appears. At 10 the pick is
            // counted through pokeStop, the piece is hidden and the result is shown with the first
            // front sprite. At 15 the front switches to the second sprite, the matching number
            // lights, and poking reopens if picks remain.
            if (m_bIsPlayBrokenAni)
            {
                m_nAniCount++;
                if (m_nAniCount == 5)
                {
                    m_goBrokenSmall.SetActive(true);
                }
                else if (m_nAniCount == 10)
                {
                    PokeBox.GetInstance.pokeStop();

                    m_goBrokenSmall.SetActive(false);

                    m_goResult.SetActive(true);
                    m_sprBrokenFront.spriteName = m_sBrokenSprName[0];
                }
                else if (m_nAniCount == 15)
                {
                    m_sprBrokenFront.spriteName = m_sBrokenSprName[1];
                    GiftBox.GetInstance.lightenNumber(m_nResultNumber);
                    if (PokeBox.GetInstance.m_nPokeTime < 3) {
                        PokeBox.GetInstance.m_bCanPoke = true;
                    }

                    m_nAniCount = 0;
                    m_bIsPlayBrokenAni = false;
                }
            }
        }
        /////////////////////////////////////Method////////////////////////////////////////
        public void showResult(int result, bool isPlayBrokenAni)
        {
            // A second call on a used box is ignored. This is how clicks on opened boxes do
            // nothing and how GiftBox's reveal leaves picked boxes alone.
            if (m_bIsPoke) { return; }

            SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.POKE), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

            m_bIsPoke = true;
            PokeBox.GetInstance.m_bCanPoke = false;

            m_nResultNumber = result;
            // The number sprite is the prefix plus the result: 7 gives "l_n07".
            m_sprResult.spriteName = "l_n0"+result;
            if (isPlayBrokenAni)
            {
                m_bIsPlayBrokenAni = true;
            }
            else
            {
                // Immediate reveal: it does not call pokeStop or lightenNumber and does not reopen
                // poking.
                m_goResult.SetActive(true);
                m_sprBrokenFront.spriteName = m_sBrokenSprName[0];
            }
        }

        public void reset()
        {
            m_bIsPoke = false;
            m_bIsPlayBrokenAni = false;

            m_nAniCount = 0;

            m_goResult.SetActive(false);
            m_goBrokenSmall.SetActive(false);
        }

        /// <summary>
        /// The array must hold at least two names: [0] is used at the reveal and [1] at frame 15 of
        /// the animation.
        /// </summary>
        public void setBrokenFrontName(string[] name)
        {
            m_sBrokenSprName = name;
        }
    };
};
