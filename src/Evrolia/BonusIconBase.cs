/*
 * Shows a pop-in base badge over each of 15 reel cells. Start builds one IconBase unit per cell
 * from the m_BaseUnit prefab. SetBaseAni starts the units for winning cells whose base is above 1,
 * SetBaseAlphaAni fades the running ones, and StopBaseAni hides all of them. Units advance only
 * while m_bIsplay is set, which SetBaseAni sets and StopBaseAni clears.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evrolia
{
    using IconBaseUnit = BonusIconBase.IconBase;

    public class BonusIconBase : MonoBehaviour
    {

        private int i;
        private List<IconBaseUnit> m_FrameAniList = new List<IconBaseUnit>();

        public GameObject m_BaseUnit;
        private bool m_bIsplay = false;

        /// <summary>
        /// One cell's badge: the "Base" child sprite that scales and fades, and the "Shine" child
        /// shown with it.
        /// </summary>
        public class IconBase
        {
            public IconBase( GameObject Obj )
            {
                m_Base = Obj.transform.FindChild( "Base" ).GetComponent<UISprite>();
                m_Shine = Obj.transform.FindChild( "Shine" ).gameObject;
                m_Trans = m_Base.gameObject.transform;

                m_fAlpha = 0;
                m_Base.alpha = m_fAlpha;

                m_Shine.SetActive( false );
            }

            private UISprite m_Base;
            private GameObject m_Shine;

            private Transform m_Trans;

            private Vector2 m_v2Scale = Vector2.zero;
            public bool m_bIsPlay = false;

            private bool m_bIsAlpha = false;
            private float m_fAlpha = 0;

            public void StopIconBaseAni()
            {
                m_bIsPlay = false;

                m_fAlpha = 0;
                m_Base.alpha = m_fAlpha;

                m_v2Scale.x = 0;
                m_v2Scale.y = 0;

                m_Shine.SetActive( false );

                m_Trans.localScale = m_v2Scale;

                m_bIsAlpha = false;
            }

            public void SetIconBaseAni( int e_base )
            {
                m_bIsPlay = true;

                m_v2Scale.x = 0.1f;
                m_v2Scale.y = 0.1f;

                // The sprite name ends in the base value, e.g. base 3 gives "LBaseX3".
                m_Base.spriteName = "LBaseX" + e_base.ToString();
                m_Shine.SetActive( true );

                m_Trans.localScale = m_v2Scale;

                m_fAlpha = 1;
                m_Base.alpha = m_fAlpha;
            }

            public void SetAlphaAni()
            {
                m_bIsAlpha = true;

                m_fAlpha = 1;
                m_Base.alpha = m_fAlpha;
            }

            public void Tick()
            {
                if( m_bIsPlay )
                {
                    // Scale grows 1.3 times per frame from 0.1. After nine frames it is about 1.06
                    // and shows for one frame, then it snaps to 1.
                    if( m_v2Scale.x < 1 )
                    {
                        m_v2Scale.x *= 1.3f;
                        m_v2Scale.y *= 1.3f;
                    }
                    else
                    {
                        m_v2Scale.x = 1;
                        m_v2Scale.y = 1;
                    }

                    m_Trans.localScale = m_v2Scale;

                    if( m_bIsAlpha )
                    {
                        // Once SetAlphaAni runs, alpha drops 0.1 per frame from 1, reaching 0
                        // after about ten frames, and is held at 0.
                        if( m_fAlpha > 0 )
                            m_fAlpha -= 0.1f;
                        else
                            m_fAlpha = 0;

                        m_Base.alpha = m_fAlpha;
                    }
                }
            }
        }

        void Start()
        {
            Vector2 Pos = Vector2.zero;

            for( i = 0; i < 15; i++ )
            {
                GameObject Obj = Instantiate( m_BaseUnit ) as GameObject;
                Obj.transform.parent = this.transform;
                Obj.transform.localScale = Vector3.one;

                // Cells are laid out row by row, five per row, with x = -344 + 172 * column and y
                // = 135 - 160 * row. So i = 7 sits at column 2, row 1, position (0, -25).
                Pos.x = -344 + 172 * ( i % 5 );
                Pos.y = 135 - 160 * ( ( i - ( i % 5 ) ) / 5 );
                Obj.transform.localPosition = Pos;
                m_FrameAniList.Add( new IconBase( Obj ) );
            }
        }

        void Update()
        {
            if( m_bIsplay )
            {
                for( i = 0; i < m_FrameAniList.Count; i++ )
                {
                    m_FrameAniList[ i ].Tick();
                }
            }
        }

        public void SetBaseAni( bool[] e_data, int[] e_base )
        {
            m_bIsplay = true;
            for( i = 0; i < m_FrameAniList.Count; i++ )
            {
                // e_data and e_base need at least 15 entries, one per unit. Units that are not
                // started keep their current state.
                if( e_data[ i ] && e_base[ i ] > 1 )
                {
                    m_FrameAniList[ i ].SetIconBaseAni( e_base[ i ] );
                }
            }
        }

        public void StopBaseAni()
        {
            for( i = 0; i < m_FrameAniList.Count; i++ )
            {
                m_FrameAniList[ i ].StopIconBaseAni();
            }

            m_bIsplay = false;
        }

        public void SetBaseAlphaAni()
        {
            for( i = 0; i < m_FrameAniList.Count; i++ )
            {
                if( m_FrameAniList[ i ].m_bIsPlay )
                    m_FrameAniList[ i ].SetAlphaAni();
            }
        }
    }
}
