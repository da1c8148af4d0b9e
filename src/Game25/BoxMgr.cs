/*
 * Handles the treasure box exchange. OnClickBoxBtn opens BoxPage once through the Game25 root and
 * links the page back to this manager. RcvBoxData parses the box count, prize kind and prize
 * count, adds the boxes as item 50006 and starts the page's roll coroutine. ExChangeType sets the
 * page label's sprite for the chosen kind.
 */
using UnityEngine;
using Communication;

namespace Game25
{
public class BoxMgr : MonoBehaviour {
	
	//獲得的寶箱號碼
	public int BoxNumber = 0;
	public int PrizeKind = 0;//獲得獎勵的 種類
	public int PrizeNumber = 0;//獲獎的 總數量
	
	public GameObject BoxPagePrefab;
	public Game25 root;
	
	public BoxPage m_BoxPage;//實體寶箱 頁面
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void OnClickBoxBtn()
	{
		if(m_BoxPage==null)
		{
			m_BoxPage = (BoxPage)root.OpenPage(BoxPagePrefab,"BoxPage",root.transform);
			m_BoxPage.m_BoxMgr = this;
			m_BoxPage.SetBoxExchangeBtnInit();
		}
	}

	public bool RcvBoxData(ref byte[] Data)
	{
		// Expects m_BoxPage to have been opened already. PrizeKind is two big-endian bytes; for
		// example, 0x01 and 0x02 give 258.
		BoxNumber = ServiceHardSocket.bytetoInt(Data[2],Data[3],Data[4]);
		PrizeKind = Data[5]*256+Data[6];
		PrizeNumber = ServiceHardSocket.bytetoInt(Data[7],Data[8],Data[9]);
		Lobby.ItemPanel.addItem(50006,BoxNumber);
		StartCoroutine(m_BoxPage.SetItemListRoteData());
		return true;
	}

	public void ExChangeType(int Type)// 寶箱連轉後 選中的種類
	{
		
		string str = "title_treasure";
		// Any type outside 1 to 10 keeps the "title_treasure" sprite.
		switch (Type) {
		case 1:
			str = "ace";
			break;
		case 2:
			str = "cafe_300";
			break;
		case 3:
			str = "gooods";
			break;
		case 4:
			str = "life_150";
			break;
		case 5:
			str = "rentetiaCard_300";
			break;
		case 6:
			str = "rentetiaCard_500";
			break;
		case 7:
			str = "yoe_150";
			break;
		case 8:
			str = "yoe_300";
			break;
		case 9:
			str = "yoe_500";
			break;
		case 10:
			str = "yoe_1000";
			break;
		}
		m_BoxPage.BoxNumberLabel.GetComponent<UISprite>().spriteName = str;
		
	}

}
}
