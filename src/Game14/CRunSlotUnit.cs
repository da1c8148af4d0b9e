/*
 * Animates one cell of the 7×7 grid as a two-sprite reel strip: m_spIcon[0] sits at
 * mainItemPosition and m_spIcon[1] one icon height above it, and both slide down each frame.
 * Update drives a state machine in m_iSlotStatus (0 idle, 1 accelerating, 2 braking, 3 shaking, 4
 * respin drop). Each time the lower sprite has travelled a full icon, the strip wraps back, the
 * upper icon moves into slot 0, and a new upper icon comes from the manager's GetRunIcon or, once
 * stopping, from iFinalIcon. When the shake dies out, the final icon is placed in slot 0 and the
 * parent's OnStopEnd is called. Wild icons re-pick their sprite every frame from the manager's
 * wild tick while the widget is fully opaque.
 */
using UnityEngine;

namespace Game14
{
    public class CRunSlotUnit : MonoBehaviour
    {
        public int m_iSlotIndex;                // 格子編號
        public CSlotUnit m_Mother;
        public UISprite[] m_spIcon;             // 圖案Sprite
        public UISprite[] m_spBonus;

        public int iFinalIcon;
        
        private int m_iIconSize = 75;            // icon圖的大小
        private float m_fAccelerator = 4f;        // 加速量
        /// <summary>
        /// Per sprite slot, true while it shows the wild icon, so UpdateWild keeps advancing its
        /// animation frame.
        /// </summary>
        private bool[] m_bWilds = new bool[2];

        private UIWidget m_Widget;
        private int m_iSlotStatus;                  // 滑動格子的狀態
        private float m_fSpeed;                     // 轉動速度

        private Vector3 mainItemPosition = Vector3.zero;
        private Vector3 subItemPosition = Vector3.zero;

        public int     iSlot0Icon;                     // slot0的icon編號
        public int     iSlot1Icon;                     // slot1的icon編號

        /// <summary>
        /// Last icon fetched for slot 1; if the parent chain is null at wrap time, the previous
        /// value is used again.
        /// </summary>
        private int     iTemp;

        /// <summary>
        /// Once set, the next wrap in MoveRelative loads iFinalIcon instead of asking the manager
        /// for a run icon.
        /// </summary>
        private bool    toFinalSignal;
        /// <summary>
        /// True once the final icon is in slot 1; it blocks further wraps so the strip can settle
        /// on that icon.
        /// </summary>
        private bool    finalChanged;
        /// <summary>
        /// Phase fed to Math.Sin in Shaking; it is reset to 0 when the final icon enters, so the
        /// first shake offset is 0.
        /// </summary>
        private double   degree;                    // 震動

        #region Unity callback
        private void Awake()
        {
            m_Widget = GetComponent<UIWidget>();
        }

        private void Update()
        {
            UpdateRunSlot();

            // Wild sprites are only refreshed while fully opaque; Spin and ReSpin both set alpha
            // to 1.
            if ( _alpha == 1f )
            {
                UpdateWild();
            }
        }
        #endregion

        #region public
        public float _alpha
        {
            get { return m_Widget.alpha; }
            set { m_Widget.alpha = value; }
        }

        public void ResetIcon(int icon)
        {
            // Ignored while the reel moves, so a reset cannot overwrite the icon that is
            // scrolling.
            if (m_iSlotStatus != 0)
                return;

            iSlot0Icon = icon;
            SetIcon(iSlot0Icon, 0);
        }

        public void Spin()
        {
            // Slot 0 may have been hidden by ReSpin, so it is shown again. A start speed of -15
            // with +4 per frame first lifts the strip (by 11, 7 and 3 px), then drops it, reaching
            // the 25 px cap after ten frames.
            m_spIcon[0].alpha = 1f;
                        
            iSlot1Icon = m_Mother.m_Mother.GetRunIcon(m_iSlotIndex);
            SetIcon(iSlot1Icon, 1);
            
            toFinalSignal = false;
            finalChanged = false;
            m_fSpeed = -15f;                    // 初始速度
            m_iSlotStatus = 1;
            _alpha = 1;
        }

        /// <summary>
        /// Hides the current icon and drops only the final icon in from above: finalChanged is
        /// already true, so MoveRelative never wraps. State 4 accelerates by 4 per frame up to 37
        /// until the strip has moved a full icon down, then shakes.
        /// </summary>
        public void ReSpin(int finalIcon)
        {
            iFinalIcon = finalIcon;
            m_spIcon[0].alpha = 0;

            toFinalSignal = true;
            finalChanged = true;

            SetIcon(iFinalIcon, 1);

            // Places both sprites at once, with the final icon one icon height above, before the
            // first frame moves them.
            MoveRelative();

            m_fSpeed = 0;
            m_iSlotStatus = 4;
            _alpha = 1;
        }

        public void Stop()
        {
            // Only a spinning cell can be told to stop; repeated calls have no effect.
            if (m_iSlotStatus != 1)
                return;

            m_iSlotStatus = 2;          // 轉軸還沒停
        }
        #endregion

        #region private
        /// <summary>
        /// _sWildTick changes every two manager frames, so the wild sprite name is rebuilt every
        /// frame to follow it.
        /// </summary>
        private void UpdateWild()
        {
            if (m_bWilds[0])
            {
                m_spIcon[0].spriteName = "wild_" + m_Mother.m_Mother._sWildTick;
            }

            if (m_bWilds[1])
            {
                m_spIcon[1].spriteName = "wild_" + m_Mother.m_Mother._sWildTick;
            }
        }

        private void UpdateRunSlot()
        {
            if (m_iSlotStatus == 0)
                return;

            if (m_iSlotStatus == 1)                                 // 轉動中
            {
                m_fSpeed += m_fAccelerator;

                if (m_fSpeed > 25)
                {
                    m_fSpeed = 25;
                }

                mainItemPosition.y -= m_fSpeed;

                MoveRelative();
            }
            else if (m_iSlotStatus == 2)                            // 轉動完，沒有結果
            {
                // The final icon is already in slot 1, so the strip keeps its speed until it has
                // moved one icon height, which brings that icon to rest height, and then starts
                // shaking.
                if (finalChanged)
                {
                    mainItemPosition.y -= m_fSpeed;

                    MoveRelative();

                    if (mainItemPosition.y <= -m_iIconSize)
                    {
                        m_iSlotStatus = 3;                      // 抖動中
                        Shaking();
                    }
                }
                else
                {
                    // Braking before the final icon has arrived: speed shrinks by 10% per frame
                    // but not below 5, and toFinalSignal makes the next wrap load iFinalIcon.
                    toFinalSignal = true;
                    m_fSpeed *= 0.9f;

                    if (m_fSpeed < 5)
                    {
                        m_fSpeed = 5;
                    }

                    mainItemPosition.y -= m_fSpeed;

                    MoveRelative();
                }
            }
            else if (m_iSlotStatus == 3)                            // 抖動中
            {
                // Once the amplitude drops below 0.5 the shake ends. Setting y to 0 while loading
                // iFinalIcon into slot 0 swaps sprites with no visible jump, because slot 1
                // already showed that icon at the same spot.
                if (m_fSpeed < 0.5f)
                {
                    mainItemPosition.y = 0;

                    // 轉動結束
                    SetIcon(iFinalIcon, 0);

                    MoveRelative();

                    m_iSlotStatus = 0;
                    // Reported once per stop, since the status is 0 afterwards and later frames
                    // return early.
                    m_Mother.OnStopEnd();       // 轉軸結束的回呼
                }
                else
                {
                    Shaking();
                }
            }
            else if (m_iSlotStatus == 4)
            {
                m_fSpeed += m_fAccelerator;

                if (m_fSpeed > 37)
                {
                    m_fSpeed = 37;
                }

                mainItemPosition.y -= m_fSpeed;

                MoveRelative();

                if (mainItemPosition.y <= -m_iIconSize)
                {
                    m_iSlotStatus = 3;                      // 抖動中
                    Shaking();
                }
            }
        }

        private void MoveRelative()
        {
            // Wraps only while the final icon is not yet loaded. y goes back up by one icon height
            // (for example -80 becomes -5), slot 1's icon moves to slot 0, and slot 1 gets the
            // next icon.
            if (mainItemPosition.y <= -m_iIconSize && !finalChanged)
            {
                mainItemPosition.y += m_iIconSize;

                iSlot0Icon = iSlot1Icon;

                if (!toFinalSignal)
                {
                    if (m_Mother != null && m_Mother.m_Mother != null)
                    {
                        iTemp = m_Mother.m_Mother.GetRunIcon(m_iSlotIndex);
                    }
                }
                else
                {
                    degree = 0;
                    iTemp = iFinalIcon;
                    finalChanged = true;
                }

                iSlot1Icon = iTemp;

                SetIcon(iSlot0Icon, 0);
                SetIcon(iSlot1Icon, 1);
            }

            // Slot 1 always sits exactly one icon height above slot 0.
            subItemPosition.y = mainItemPosition.y + m_iIconSize;

            if (m_spIcon[0] != null && m_spIcon[0].transform != null)
            {
                m_spIcon[0].transform.localPosition = mainItemPosition;
            }

            if (m_spIcon[1] != null && m_spIcon[1].transform != null)
            {
                m_spIcon[1].transform.localPosition = subItemPosition;
            }
        }

        /// <summary>
        /// Damped bounce around the rest height -75: the amplitude shrinks to 60% per call and the
        /// sine phase advances one radian. Starting from speed 5, the amplitudes are 3, 1.8, 1.08,
        /// 0.65 and 0.39, and the last ends the shake in state 3.
        /// </summary>
        private void Shaking()
        {
            m_fSpeed *= 0.6f;
            mainItemPosition.y = (float)(-m_iIconSize + m_fSpeed * System.Math.Sin(degree));

            degree += 1;

            MoveRelative();
        }

        /// <summary>
        /// Index 6 is the wild icon. Other indices use (index % 8) + 1 as the two-digit sprite
        /// number and index / 8 as the bonus overlay alpha, so 3 gives icon_04_0015 without an
        /// overlay and 11 gives the same sprite with the overlay at alpha 1.
        /// </summary>
        private void SetIcon(int iconIndex, int iSlot)
        {
            if (iconIndex != 6)
            {
                m_spIcon[iSlot].spriteName = "icon_" + ((iconIndex % 8) + 1).ToString("D2") +
                                                    "_" + (0 + 15).ToString("D4");
                m_spBonus[iSlot].alpha = Mathf.Floor(iconIndex / 8);

                m_bWilds[iSlot] = false;
            }
            else
            {
                m_spIcon[iSlot].spriteName = "wild_" + m_Mother.m_Mother._sWildTick;
                m_spBonus[iSlot].alpha = 0.0f;

                m_bWilds[iSlot] = true;
            }                
        }
        #endregion
    }
} // namespace Game14
