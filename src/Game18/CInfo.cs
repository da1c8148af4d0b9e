/*
 * Sets up a help panel built on NGUI. initInfo finds child objects by path, then moves and resizes
 * the five scroll pages, tab buttons, background and colliders to a 607-unit height, and wires ten
 * award panels on the fourth page to onWidget. When the scroll view finishes snapping to a page,
 * onGridCallBack allows award clicks only while the "BtnTab4" sprite shows "tab01". A click runs
 * setWidget, which hides every award highlight, shows the chosen one, sets the caption sprite and
 * fills five card sprites from getCardNo. initInfo must run before every other method except
 * getCardNo, because they rely on the fields it fills.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game18 {
public class CInfo : MonoBehaviour {

	//-----------------------------------
	public	Game18Main m_root;
	public	UISprite m_message;
	public	UIButton m_btnCloseInfo;
	public	UIWidget m_poker;
	public	UIPanel m_infoPanel;
	
	/// <summary>
	/// Holds the sprite of the object named "BtnTab4"; onGridCallBack reads its sprite name to
	/// decide whether award clicks are accepted.
	/// </summary>
	UISprite btntab3;

	public	UIScrollView ScrollView;
	UICenterOnChild CenterOnChild;

	/// <summary>
	/// True only while award panels respond to clicks; set by onGridCallBack and cleared by reSet
	/// and closePoker.
	/// </summary>
	bool m_bEvent;
	/// <summary>
	/// Ten award panels at indexes 0 to 9, in the order "awardPanel0" to "awardPanel9".
	/// </summary>
	List<UIWidget> m_aryWidget;
	/// <summary>
	/// Five card sprites, card1 to card5 in order, which setWidget overwrites on each selection.
	/// </summary>
	List<UISprite> m_aryCard;

	static Dictionary<string, int>  lb;

	//==================================


	public void initInfo(GameObject game18Main,UIPanel help)
	{
		//-------------------------------------
		m_root = game18Main.GetComponentInChildren<Game18Main>();
		
		UIPanel parent = help;
		//***************************************
		m_infoPanel = parent.transform.FindChild("Scroll View").gameObject.GetComponent<UIPanel>();
		// The clip offset and the position below use opposite signs of the same amount, as NGUI
		// pairs them when scrolling, so the clipped view stays lined up with the content.
		m_infoPanel.clipOffset = new Vector2(-5.999994f,0f);
		// 說明scrollView
		ScrollView = parent.transform.FindChild("Scroll View").gameObject.GetComponent<UIScrollView>();
		ScrollView.transform.localPosition = new Vector3(5.999994f,0,0);
		CenterOnChild = ScrollView.transform.FindChild("Grid").gameObject.GetComponent<UICenterOnChild>();
		// Runs once centering on a page ends, so click gating is checked again after every page
		// change.
		CenterOnChild.onFinished = onGridCallBack;
		
		UISprite panel00 = CenterOnChild.transform.FindChild("01").gameObject.GetComponent<UISprite>();
		// Pages are spaced 900 units apart on x, from 900 for "01" to 3600 for "04".
		panel00.transform.localPosition = new Vector3(900,0,0);
		UISprite panel01 = CenterOnChild.transform.FindChild("02").gameObject.GetComponent<UISprite>();
		panel01.transform.localPosition = new Vector3(1800,0,0);
		UISprite panel02 = CenterOnChild.transform.FindChild("03").gameObject.GetComponent<UISprite>();
		panel02.transform.localPosition = new Vector3(2700,0,0);
		UISprite panel03 = CenterOnChild.transform.FindChild("04").gameObject.GetComponent<UISprite>();
		panel03.transform.localPosition = new Vector3(3600,0,0);
		//-----------------------------------
		btntab3 = parent.transform.FindChild("BtnTab4").gameObject.GetComponent<UISprite>();
		//-----------------------------------
		// 開獎撲克牌
		m_poker = panel02.transform.FindChild("poker").gameObject.GetComponent<UIWidget>();
		
		m_aryCard = new List<UISprite>();
		
		// Expects children named card1 to card5 under the poker widget; a missing one causes a
		// null reference here.
		for(int i = 0;i < 5;i++)
		{
			UISprite poker = m_poker.transform.FindChild("card"+(i+1)).gameObject.GetComponent<UISprite>();
			m_aryCard.Add(poker);
		}
		//-------------------------------------
		m_message = panel02.transform.FindChild("word").gameObject.GetComponent<UISprite>();
		m_message.spriteName = "cdd_01";
		// The caption stays hidden until an award is selected.
		m_message.gameObject.SetActive(false);
		//------------------------------------
		// 組合key widget
		UIWidget explain = panel02.transform.FindChild("explain").gameObject.GetComponent<UIWidget>();

		m_aryWidget = new List<UIWidget>();
		
		for(int i = 0;i < 10;i++)
		{
			UIWidget world = explain.transform.FindChild("awardPanel"+i).gameObject.GetComponent<UIWidget>();
			// Every panel sends its clicks to onWidget, which does nothing while m_bEvent is
			// false.
			UIEventListener.Get(world.gameObject).onClick = onWidget;
			UISprite award = world.transform.FindChild("award"+i).gameObject.GetComponent<UISprite>();
			// All award highlights start hidden, and only one is shown at a time.
			award.gameObject.SetActive(false);

			
			m_aryWidget.Add(world);
		}
		//---------------------------------------------
		
		m_bEvent = false;

		// Keeps the clip centre and width and sets only the height to 607, matching the page
		// sprites resized below.
		m_infoPanel.baseClipRegion = new Vector4(m_infoPanel.baseClipRegion.x,
		                                         m_infoPanel.baseClipRegion.y,
		                                         m_infoPanel.baseClipRegion.z,
		                                         607);
		
		Transform btn01 = ScrollView.transform.parent.FindChild("BtnTab1");
		btn01.localPosition = new Vector3(btn01.localPosition.x,
		                                  -330,
		                                  0);
		
		Transform btn02 = ScrollView.transform.parent.FindChild("BtnTab2");
		btn02.localPosition = new Vector3(btn02.localPosition.x,
		                                  -330,
		                                  0);
		
		Transform btn03 = ScrollView.transform.parent.FindChild("BtnTab3");
		btn03.localPosition = new Vector3(btn03.localPosition.x,
		                                  -330,
		                                  0);
		
		Transform btn04 = ScrollView.transform.parent.FindChild("BtnTab4");
		btn04.localPosition = new Vector3(btn04.localPosition.x,
		                                  -330,
		                                  0);
		
		Transform btn05 = ScrollView.transform.parent.FindChild("BtnTab5");
		btn05.localPosition = new Vector3(btn05.localPosition.x,
		                                  -330,
		                                  0);
		
		// 最外層背景
		UISprite backGround = ScrollView.transform.parent.FindChild("infoBg").gameObject.GetComponent<UISprite>();
		backGround.height = 607;
		backGround.transform.localPosition = new Vector3(backGround.transform.localPosition.x,
		                                                 -65,0);
		
		
		// Replaces the position set earlier, moving the view down by 65 so it lines up with the
		// background.
		ScrollView.transform.localPosition = new Vector3(5.999994f,-65,0);
		
		//----- panel 1
		UISprite info = parent.transform.FindChild("Scroll View/Grid/00").gameObject.GetComponent<UISprite>();
		info.height = 607;
		BoxCollider infoCollider = parent.transform.FindChild("Scroll View/Grid/00").gameObject.GetComponent<BoxCollider>();
		// The collider takes the sprite's new size, so the whole taller page can be grabbed to
		// drag the scroll view.
		infoCollider.size = new Vector3(info.width,info.height,0);
		
		//----- panel 2
		panel00.height = 607;
		BoxCollider panelCollider00 = parent.transform.FindChild("Scroll View/Grid/01").gameObject.GetComponent<BoxCollider>();
		panelCollider00.size = new Vector3(panel00.width,panel00.height,0);
		//----- panel 3
		panel01.height = 607;
		BoxCollider panelCollider01 = parent.transform.FindChild("Scroll View/Grid/02").gameObject.GetComponent<BoxCollider>();
		panelCollider01.size = new Vector3(panel01.width,panel01.height,0);
		//----- panel 4
		panel02.height = 607;
		BoxCollider panelCollider02 = parent.transform.FindChild("Scroll View/Grid/03").gameObject.GetComponent<BoxCollider>();
		panelCollider02.size = new Vector3(panel02.width,panel02.height,0);
		//----- panel 5
		panel03.height = 607;
		BoxCollider panelCollider03 = parent.transform.FindChild("Scroll View/Grid/04").gameObject.GetComponent<BoxCollider>();
		panelCollider03.size = new Vector3(panel03.width,panel03.height,0);
		//-------------------------------------
		GameObject sp = panel02.transform.FindChild("explain").gameObject;
		sp.transform.localPosition = new Vector3(sp.transform.localPosition.x,70,sp.transform.localPosition.z);

		m_message.transform.localPosition = new Vector3(m_message.transform.localPosition.x,-230,0);
		
		m_poker.transform.localPosition = new Vector3(m_poker.transform.localPosition.x,-45,0);
		
		GameObject clip = ScrollView.transform.parent.FindChild("Panel").gameObject;
		clip.transform.localPosition = new Vector3(clip.transform.localPosition.x,
		                                           201,
		                                           0);
	}
	//==============================================
	public	void onGridCallBack()
	{
		// Award clicks are allowed only when the tab sprite is "tab01". Any other sprite name
		// turns them off.
		if(btntab3.spriteName == "tab01")
		{
			m_bEvent = true;
		}
		else
		{
			m_bEvent = false;
		}
	}
	//==============================================
	// 歸零預設值
	public	void reSet()
	{
		m_bEvent = false;
		// Selects award 0, which shows the cards and the caption while clicks stay blocked until
		// the next snap check.
		setWidget(0);
		ScrollView.transform.localPosition = new Vector3(5.999994f,-56,0);
		
		m_infoPanel.clipOffset = new Vector2(-5.999994f,0f);
		// Gives the root game object its own help-reset step after the panel is restored.
		m_root.resetHelpCallBack();
	}
	//==============================================
	// 關閉按鈕	
	public void onClick(GameObject obj)
	{
		UIButton btn = obj.GetComponentInChildren<UIButton>();
		// Only the "btnclose" button is handled. Clicks with any other name fall through and do
		// nothing.
		switch(btn.name)
		{
		case "btnclose": 
			closeSprite();
			m_root.m_InfoSprite.gameObject.SetActive(false);	
			gameObject.SetActive(false);
				break;
		}
	}
	//关闭开奖牌
	public	void closePoker()
	{
		m_bEvent = false;
		closeSprite();
		m_message.gameObject.SetActive(false);
		m_poker.gameObject.SetActive(false);
	}
	//关闭图标
	public	void closeSprite()
	{
		for(int i = 0;i < 10;i++)
		{
			// Takes the index from the last character of the panel name, so "awardPanel7" gives 7.
			// This works only because every index is a single digit.
			int no = int.Parse(m_aryWidget[i].name[m_aryWidget[i].name.Length-1].ToString());
			UISprite sprite = m_aryWidget[i].transform.FindChild("award"+no).gameObject.GetComponent<UISprite>();
			
			sprite.gameObject.SetActive(false);
		}
	}

	//对应开奖牌
	public	void setWidget(int iName)
	{
		// Clears every highlight first, so only the chosen award stays visible.
		closeSprite();
		int no = iName;

		UIWidget world = m_aryWidget[no];
		m_poker.gameObject.SetActive(true);
		
		UISprite sprite = world.transform.FindChild("award"+no).gameObject.GetComponent<UISprite>();
		
		sprite.gameObject.SetActive(true);
		
		m_message.gameObject.SetActive(true);
		
		int temp =  no + 1;
		
		// Pads the caption name to two digits. Index 9 gives temp 10 and "cdd_10", and index 0
		// gives "cdd_01".
		if(temp == 10)
		{
			m_message.spriteName = "cdd_"+temp;
		}
		else
		{
			m_message.spriteName = "cdd_0"+temp;
		}
		
		// getCardNo always returns five names, which fills each of the five card sprites.
		List<string> cardNo = getCardNo(no);
			
		for(int i = 0;i < 5;i++)
		{
			m_aryCard[i].spriteName = cardNo[i];
		}
	}
	//==============================================
	// 游戏规则widget
	public	void onWidget(GameObject obj)
	{
		// Clicks that arrive before onGridCallBack has allowed them are ignored.
		if(!m_bEvent)
		{
			return;
		}
		
		closeSprite();
		
		UIWidget world = obj.GetComponent<UIWidget>();

		// Uses the same last-digit rule as closeSprite, so the clicked panel maps to its index in
		// m_aryWidget.
		int no = int.Parse(world.name[world.name.Length-1].ToString());

		setWidget(no);
	}

	/// <summary>
	/// Returns a fixed list of five card sprite names for indexes 0 to 8. Index 9, and any other
	/// value, falls to the default list.
	/// </summary>
	public List<string> getCardNo(int no)
	{
		// Every branch of the switch replaces this empty list, so the result is never empty.
		List<string> temp = new List<string>();
		
		switch(no)
		{
		case 0: temp = new List<string>{"37","41","45","49","01"};
			break;
		case 1: temp = new List<string>{"45","46","47","48","53"};
			break;
		case 2: temp = new List<string>{"02","06","10","14","18"};
			break;
		case 3: temp = new List<string>{"41","42","43","44","18"};
			break;
		case 4: temp = new List<string>{"37","38","40","09","11"};
			break;
		case 5: temp = new List<string>{"15","23","27","39","51"};
			break;
		case 6: temp = new List<string>{"08","10","13","20","22"};
			break;
		case 7: temp = new List<string>{"33","34","35","03","26"};
			break;
		case 8: temp = new List<string>{"14","16","21","24","06"};
			break;
		default: temp = new List<string>{"50","52","09","15","32"};
			break;
		}
		
		return temp;
	}
	
}

}
