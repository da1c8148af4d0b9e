/*
 * Demo wiring: UI handlers ask CBarManager to start all reels at once or staggered, and to stop
 * everything or a single reel, using a fixed 20-entry target list.
 */
using UnityEngine;

namespace Public
{
	public class CSlotBarDemo : MonoBehaviour 
	{
		public CBarManager m_barMgr;

		/// <summary>
		/// Split in reel order, one chunk per reel's unit count.
		/// </summary>
		int[] m_aryITarget = {0, 1, 2, 3, 1,
								2, 3, 4, 2, 3,
								4, 5, 3, 4, 5,
								6, 4, 5, 6, 7};

		void Start ()
		{
			m_barMgr.m_funFinish += onFinish;
		}

		void Update ()
		{
		
		}

		public void onAllStart()
		{
			m_barMgr.play( 1, m_aryITarget );
		}

		public void onOrderStart()
		{
			m_barMgr.play( 0, m_aryITarget );
		}

		public void onAllStop()
		{
			m_barMgr.allStop();
		}

		public void onStopLine1()
		{
			m_barMgr.stopLine(0);
		}
		public void onStopLine2()
		{
			m_barMgr.stopLine(1);
		}
		public void onStopLine3()
		{
			m_barMgr.stopLine(2);
		}
		public void onStopLine4()
		{
			m_barMgr.stopLine(3);
		}
		public void onStopLine5()
		{
			m_barMgr.stopLine(4);
		}

		private void onFinish()
		{
		}
	}
}
