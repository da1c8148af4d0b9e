/*
 * Animates one reel column in Update as a state machine. RUN winds the strip up, and SPEEDUP
 * scrolls it down ever faster with random icons. SetStop switches to SLOWDOWN, which feeds in the
 * targets from SetTarget. SHOCK then settles the strip with a damped wobble before STOP.
 * fixPositioning places every icon from m_fCurrentHead and its list order on each frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Utility
{
	// One reel column: 3 icons that spin, slow down onto the targets, shake, then rest at STOP
	public class SlotBar : MonoBehaviour
	{
		public enum enuStatus
		{
			STOP = 0,       // at rest on its icons
			RUN,
			SPEEDUP,
			SLOWDOWN,
			SHOCK,
		}
		[HideInInspector]
		public enuStatus m_enuStatus = enuStatus.STOP;

		// icon prefab: a UISprite with a child "Mask" (UISprite)
		public GameObject m_SlotUnitPrefab;
		public int m_SlotIconCount = 3;
		public int m_iIconHeight = 150;
		public int m_iIconKinds = 14;
		public int m_iBonusIcon = 12;
		public string IconName = "icon_";

		[HideInInspector]
		public bool InBonus = false;

		private const float m_fSpeedUp = 1.5f;
		private const float m_fMaxSpeed = 105f;

		private class SlotIcon
		{
			public Transform m_Trans;
			public UISprite m_Sprite;
			public UISprite m_Mask;
			public int m_iIcon;
		}

		/// <summary>
		/// Holds m_SlotIconCount + 2 icons in row order from the top; rows 1 to m_SlotIconCount are
		/// the rows that SetIcon, SetMask and SetBonus address as index 0 upward.
		/// </summary>
		private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();
		private int[] m_aryiTarget;
		private float m_fCurrentHead = 0;
		private float m_fCurrentSpeed = 1;
		private float m_fStopDegree = 0;
		private int m_iEndCount = 0;
		private Vector3 m_v3FixPos = Vector3.zero;
		private int i;

		void Awake()
		{
			m_aryiTarget = new int[m_SlotIconCount];
			for (i = 0; i < m_SlotIconCount + 2; i++)
			{
				GameObject obj = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);
				SlotIcon icon = new SlotIcon();
				icon.m_Trans = obj.transform;
				icon.m_Sprite = obj.GetComponent<UISprite>();
				Transform mask = obj.transform.FindChild("Mask");
				icon.m_Mask = mask != null ? mask.GetComponent<UISprite>() : null;
				m_SlotIconList.Add(icon);
				SetSprite(icon, Random.Range(0, m_iIconKinds));
			}
			fixPositioning();
		}

		// back to the rest position
		public void Init()
		{
			m_fCurrentHead = 0;
			m_enuStatus = enuStatus.STOP;
			fixPositioning();
		}

		void Update()
		{
			if (m_enuStatus == enuStatus.STOP)
			{
				return;
			}
			else if (m_enuStatus == enuStatus.RUN)
			{
				m_fCurrentSpeed *= m_fSpeedUp;
				m_fCurrentHead += m_fCurrentSpeed;
				// 150 / 2 is 75 in integer division; from head 0, speed 1.5^n puts head at 3(1.5^n
				// - 1), so the wind-up passes 75 on the 9th frame, at about 112.
				if (m_fCurrentHead >= m_iIconHeight / 2)
				{
					m_enuStatus = enuStatus.SPEEDUP;
				}
			}
			else if (m_enuStatus == enuStatus.SPEEDUP || m_enuStatus == enuStatus.SLOWDOWN)
			{
				if (m_enuStatus == enuStatus.SPEEDUP)
				{
					// With the default height the cap of 105 stays below 150, so head drops by
					// less than one row each frame and a single wrap is enough.
					m_fCurrentSpeed = Mathf.Min(m_fCurrentSpeed * m_fSpeedUp, m_fMaxSpeed);
				}
				m_fCurrentHead -= m_fCurrentSpeed;
				if (m_fCurrentHead <= 0 && m_enuStatus == enuStatus.SLOWDOWN && m_iEndCount >= m_SlotIconCount)
				{
					// all targets in place
					m_fCurrentHead = 0;
					m_fStopDegree = 0;
					m_enuStatus = enuStatus.SHOCK;
				}
				else if (m_fCurrentHead <= 0)
				{
					m_fCurrentHead += m_iIconHeight;
					// Insert then RemoveAt moves the bottom icon to the top, so the icon scrolling
					// off the bottom comes back as the new top row.
					m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
					m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
					if (m_enuStatus == enuStatus.SPEEDUP)
					{
						SetSprite(m_SlotIconList[0], RandomIcon());
					}
					else
					{
						// targets come in from the bottom row up
						SetSprite(m_SlotIconList[1], m_aryiTarget[m_SlotIconCount - 1 - m_iEndCount]);
						// Later wraps push the placed targets down a row, so after three wraps
						// rows 1 to 3 hold targets 0 to 2, and SHOCK starts when head next reaches
						// 0.
						m_iEndCount++;
					}
				}
			}
			else if (m_enuStatus == enuStatus.SHOCK)
			{
				m_fCurrentSpeed *= 0.5f;
				// SHOCK is entered from SLOWDOWN, where speed stays at 75; halving it each frame
				// gives head -9.4, -3.3, 0.07, 0.9, 0.6 and 0.2, and on the 7th frame speed is
				// 0.59, so the reel stops.
				m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 0.25f;
				m_fStopDegree += 0.8f;
				if (m_fCurrentSpeed < 1)
				{
					m_fCurrentHead = 0;
					m_enuStatus = enuStatus.STOP;
				}
			}
			fixPositioning();
		}

		private int RandomIcon()
		{
			int n = Random.Range(0, m_iIconKinds);
			// Outside bonus, a drawn bonus icon is drawn again once; the second draw may still
			// return it.
			if (!InBonus && n == m_iBonusIcon)
			{
				n = Random.Range(0, m_iIconKinds);
			}
			return n;
		}

		private void SetSprite(SlotIcon icon, int index)
		{
			icon.m_iIcon = index;
			icon.m_Sprite.spriteName = IconName + index.ToString();
		}

		private void fixPositioning()
		{
			for (i = 0; i < m_SlotIconList.Count; i++)
			{
				m_v3FixPos.y = m_fCurrentHead - i * m_iIconHeight + m_iIconHeight * 2;
				m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
			}
		}

		public void SetRun()
		{
			m_fCurrentSpeed = 1;
			m_enuStatus = enuStatus.RUN;
		}

		public void SetStop()
		{
			if (m_enuStatus == enuStatus.STOP || m_enuStatus == enuStatus.SHOCK)
			{
				return;
			}
			m_iEndCount = 0;
			m_fCurrentSpeed = 75f;
			m_enuStatus = enuStatus.SLOWDOWN;
		}

		public void SetTarget(int index, int target)
		{
			m_aryiTarget[index] = target;
		}

		public void SetIcon(int index, int icon)
		{
			SetSprite(m_SlotIconList[index + 1], icon);
		}

		// darken one row (1 = dark, 0 = clear)
		public void SetMask(int index, float alpha)
		{
			if (m_SlotIconList[index + 1].m_Mask != null)
			{
				m_SlotIconList[index + 1].m_Mask.alpha = alpha;
			}
		}

		public void SetBonus(int index)
		{
			SetMask(index, 0f);
			SetSprite(m_SlotIconList[index + 1], m_iBonusIcon);
		}
	}
}
