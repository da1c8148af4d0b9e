/*
 * Tracks the values of the last prize packet, opens the prize page once, records received packets
 * and sets the title sprite on that page.
 */
using UnityEngine;
using Communication;

namespace Game25
{
	public class FuDaiMgr : MonoBehaviour
	{
		public  int 			FuDaiNumber = 0;
		public	int				PrizeKind	= 0;
		public	int				PrizeNumber	= 0;
		public	Game25			root;		
		public	GameObject 		FuDaiPagePrefab;
		public	FuDaiPage 		m_FuDaiPage;
		
		// Use this for initialization
		void Start()
		{
			
		}

		void Update()
		{
			
		}
		
		public void OnClickFuDaiBtn()
		{
			if(m_FuDaiPage == null)
			{
				m_FuDaiPage = (FuDaiPage)root.OpenPage(FuDaiPagePrefab, 
														"FuDaiPage", 
														root.transform);
				m_FuDaiPage.m_FuDaiMgr	=	this;				
				m_FuDaiPage.SetFuDaiExchangeBtnInit();
			}
			
		}

		public bool RcvFuDaiData(ref byte[] Data)
		{
			// Reads fixed offsets: byte 2 is the kind, bytes 3–5 are the count and bytes 6–9 are
			// the number. The packet must be at least 10 bytes long.
			FuDaiNumber	= Communication.ServiceHardSocket.bytetoInt(Data[3],Data[4] ,Data[5]);
			PrizeKind	= Data[2];
			PrizeNumber = Communication.ServiceHardSocket.bytetoInt(Data[6],Data[7],Data[8],Data[9]);
			
			// Adds the received count to the player's item 50005.
			Lobby.ItemPanel.addItem(50005, FuDaiNumber);

			// The page must already be open, since the coroutine runs on it.
			StartCoroutine(m_FuDaiPage.SetItemListRoteData());

			return true;
		}

		public	void	ExChangeType(int Type)
		{
			string ExChangeType = "title_lucky";
			// Indexes 0–10 choose a sprite name, and any other value keeps the default
			// "title_lucky".
			switch (Type) 
			{
			case	0:
				ExChangeType = "title_lucky";
				break;
			case	1:
				ExChangeType = "ace";
				break;
			case	2:
				ExChangeType = "cafe_300";
				break;
			case	3:
				ExChangeType = "gooods";
				break;
			case	4:
				ExChangeType = "life_150";
				break;
			case	5:
				ExChangeType = "rentetiaCard_300";
				break;
			case	6:
				ExChangeType = "rentetiaCard_500";
				break;
			case	7:
				ExChangeType = "yoe_150";
				break;
			case	8:
				ExChangeType = "yoe_300";
				break;
			case	9:
				ExChangeType = "yoe_500";
				break;
			case	10:
				ExChangeType = "yoe_1000";
				break;
			default:
				break;
			}
			m_FuDaiPage.FuDaiNumberLabel.GetComponent<UISprite>().spriteName = ExChangeType;
		}
	}
}
