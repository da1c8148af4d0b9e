/*
 * Drives a row of CBarUnit reels. Awake sets up each reel and gives it its own target array. play
 * fills those arrays from one flat list and starts the reels either together or staggered through
 * Update. Each reel calls onBarStop when it settles, and m_funFinish fires once all of them have.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Public
{
	public class CBarManager : MonoBehaviour 
	{
		public delegate void FUNDEF_FinishEvent();
		public event FUNDEF_FinishEvent m_funFinish;

		public List<CBarUnit> m_listBarUnit = new List<CBarUnit>();
		public UIAtlas m_atlas;
		public string[] m_arySName;
		public int m_iDelayPlay;
		public bool m_bAutoAdjust;

		// play
		private int m_iAnimateType;
		/// <summary>
		/// One array per reel, handed to setRun by reference, so a later play rewrites the contents
		/// the reels already hold.
		/// </summary>
		protected List<int[]> m_listLineTarget = new List<int[]>();
		private int m_iTargetIndex;
		private int m_iTickTime;

		protected bool m_bTargetFlag;
		protected int m_iDoneCount;

		protected virtual void Awake()
		{
			for(int i=0; i<m_listBarUnit.Count; ++i)
			{
				m_listBarUnit[i].init(this, m_atlas, m_arySName);

				int[] aryIndex = new int[m_listBarUnit[i].m_iUnitConut];
				m_listLineTarget.Add(aryIndex);

				if(m_bAutoAdjust)
				{
					Vector3 v3Pos = Vector3.zero;
					v3Pos.x = m_listBarUnit[i].m_iWidth*i;
					m_listBarUnit[i].transform.localPosition = v3Pos;
				}
			}

			// adjust view region
			UIPanel panel = GetComponent<UIPanel>();
			if(panel!=null && m_bAutoAdjust)
			{
				// Sized from reel 0, so all reels are expected to match; e.g. 5 reels of 100x120
				// with 3 units give a 500x360 region and offset (200,-180), which centres the row.
				panel.baseClipRegion = new Vector4(0f, 0f, m_listBarUnit[0].m_iWidth*m_listBarUnit.Count, m_listBarUnit[0].m_iHeight*m_listBarUnit[0].m_iUnitConut);
				panel.clipOffset = new Vector2((panel.baseClipRegion.z-m_listBarUnit[0].m_iWidth) / 2, -panel.baseClipRegion.w/2);
			}
		}

		protected virtual void Update()
		{
			for(int i=0; i<m_listBarUnit.Count; ++i)
				m_listBarUnit[i].tick();

			if(m_iAnimateType == 0) return;

			if(m_iAnimateType == 1)
			{
				// Staggered start: with m_iDelayPlay 10, reel 0 starts at tick 0, reel 1 at tick
				// 10, and so on until the last reel switches the mode off.
				if( m_iTickTime % m_iDelayPlay == 0 )
				{
					if(m_bTargetFlag == true)
						m_listBarUnit[m_iTargetIndex].setRun(m_listLineTarget[m_iTargetIndex]);
					else
						m_listBarUnit[m_iTargetIndex].setRun(null);
					++m_iTargetIndex;
					if(m_iTargetIndex >= m_listBarUnit.Count)
						m_iAnimateType = 0;
				}

				++m_iTickTime;
			}
		}

		public void play(int iType, int[] aryITarget)
		{
			if(aryITarget != null)
			{
				m_iTargetIndex = 0;
				// m_iTargetIndex doubles as a flat cursor here, going reel by reel, so aryITarget
				// needs at least as many entries as the sum of all unit counts.
				for(int i=0; i<m_listLineTarget.Count; ++i)
				{
					for(int j=0; j<m_listLineTarget[i].Length; ++j)
					{
						m_listLineTarget[i][j] = aryITarget[m_iTargetIndex];
						++m_iTargetIndex;
					}
				}

				m_bTargetFlag = true;
			}
			else
			{
				// A null target leaves each reel's previous target in place, since setRun only
				// replaces non-null arrays.
				m_bTargetFlag = false;
			}

			m_iTargetIndex = 0;
			m_iTickTime = 0;
			m_iDoneCount = 0;

			if(iType == 0)
			{
				m_iAnimateType = 1;
			}
			else
			{
				if(m_bTargetFlag == true)
				{
					for(int i=0; i<m_listBarUnit.Count; ++i)
					{
						m_listBarUnit[i].setRun(m_listLineTarget[i]);
					}
				}
				else
				{
					for(int i=0; i<m_listBarUnit.Count; ++i)
					{
						m_listBarUnit[i].setRun(null);
					}
				}
			}
		}

		public void stopLine(int index)
		{
			m_listBarUnit[index].setStop();
		}

		public void allStop()
		{
			for(int i=0; i<m_listBarUnit.Count; ++i)
				m_listBarUnit[i].setStop();
		}

		public virtual void onBarStop()
		{
			++m_iDoneCount;
			// Reset before firing so the next round counts from zero.
			if(m_iDoneCount == m_listBarUnit.Count)
			{
				m_iDoneCount = 0;
				if(m_funFinish != null)
					m_funFinish();
			}
		}

		public void setRandom()
		{
			for(int i=0; i<m_listBarUnit.Count; ++i)
				m_listBarUnit[i].setRandom();
		}
	}
}
