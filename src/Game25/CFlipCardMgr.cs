/*
 * Opens the flip-card page once and forwards the server's flip-card packets to it; while the page
 * exists, further button clicks do nothing.
 */
using UnityEngine;

namespace Game25
{
	/// <summary>
	/// 管理大廳按鈕以及產生翻牌介面
	/// </summary>
	public class CFlipCardMgr : MonoBehaviour
	{
		public	GameObject 	FlipCardPagePrefab;
		public	Game25		root;
		public	CFlipCardPage m_FlipCardPage;

		public void OnClickFlipBtn()
		{
			if(m_FlipCardPage == null)
			{
				m_FlipCardPage = (CFlipCardPage)root.OpenPage(FlipCardPagePrefab, "CFlipCardPage", root.transform);
				m_FlipCardPage.m_FlipCardMgr 	= this;
			}
			
		}

		public bool RcvFlipCardData(ref byte[] Data)
		{
			ByteArray bt = new ByteArray(Data);
			// Skips the first two bytes so that RxResult starts reading at the result byte; the
			// page must already be open.
			bt.position	=	2;
			
			m_FlipCardPage.RxResult(bt);
			
			return true;
		}
		
	}
}
