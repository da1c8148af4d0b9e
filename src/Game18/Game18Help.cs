/*
 * Runs a paged help window made of a UIGrid of pages centered by UICenterOnChild, plus a row of
 * tab sprites where tab i matches grid child i. Tab clicks and the left and right buttons only
 * call CenterOn. The onCenter callback, onCentered, then highlights the matching tab, starts
 * loading that page and clears the others. Page objects must be named with their integer index,
 * because onCentered, clickLeft and clickRight parse the centered object's name. Start also finds
 * Game18Main in the scene, prepares its CInfo and reparents this window under it, and clickClose
 * hides that info display and destroys the window.
 */
using Public;
using UnityEngine;

namespace Game18 {
public class Game18Help : MonoBehaviour {
	public Game18Main m_root;
	public UISprite[] tabs;
	public UITexture mask;
	public UIGrid grid;
	public UICenterOnChild center;
	
	public GameObject btnLeft,btnRight,btnClose;
	public GameObject prefabItem;
	
	/// <summary>
	/// 按下右按鈕的 callback
	/// </summary>
	public UIEventListener.VoidDelegate onClickRight;
	/// <summary>
	/// 按下左按鈕的 callback
	/// </summary>
	public UIEventListener.VoidDelegate onClickLeft;
	/// <summary>
	/// 按下關閉按鈕的 callback
	/// </summary>
	public UIEventListener.VoidDelegate onClickClose;
	
	void Start () {
		if (center != null)
		{
			center.onCenter = this.onCentered;
		}
		
		if (btnLeft != null)
		{
			UIEventListener.Get(btnLeft).onClick = this.clickLeft;
		}
		if (btnRight != null)
		{
			UIEventListener.Get(btnRight).onClick = this.clickRight;
		}
		if (btnClose != null)
		{
			UIEventListener.Get(btnClose).onClick = this.clickClose;
		}
		
		if( grid == null ){
			return;
		}
		
		// Tab 0 starts highlighted to match the centering on child 0 just below.
		for (int i = 0; i < tabs.Length; i++) {
			tabs[i].spriteName = i == 0 ? "tab01" : "tab00";
			UIEventListener.Get(tabs[i].gameObject).onClick = this.clickTab;
		}
		
		grid.repositionNow = true;
		if (grid.transform.childCount > 0)
		{
			center.CenterOn(grid.transform.GetChild(0));
		}
		if (mask != null)
		{
			mask.mainTexture = XMain.instance.blackTexture;
		}
		
		UIPanel parentPanel = this.gameObject.GetComponent<UIPanel>();
		
	 	// m_root is found by name path under the "Game18" object, and its CInfo is initialized
	 	// with this window's panel before the window moves under it.
	 	GameObject game = GameObject.Find("Game18");
		UISprite infoSpriteTmp = game.transform.Find( "Game18Main" ).gameObject.GetComponent<UISprite>();
	 	m_root = infoSpriteTmp.GetComponent<Game18Main>();
		
		UIWidget m_InfoTmp = infoSpriteTmp.gameObject.transform.Find("GameControlPanel/Info").gameObject.GetComponent<UIWidget>();
		m_root.m_Info = m_InfoTmp.gameObject.GetComponent<CInfo>();
	 	m_root.m_Info.initInfo( infoSpriteTmp.gameObject, parentPanel );
	 	m_root.m_Info.reSet();
		
		this.gameObject.transform.parent = m_root.m_Info.transform;
	}
	
	void Update () {
	}
	
	void onCentered(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		if (grid == null)
		{
			return;
		}
		
		int index = 0;
		// A page named "2" selects tab 2; a non-numeric name leaves the tabs and pages unchanged.
		if (!int.TryParse(go.name, out index))
		{
			return;
		}
		
		for (int i = 0; i < tabs.Length; i++) {
			tabs[i].spriteName = i == index ? "tab01" : "tab00";
			if (i >= grid.transform.childCount)
			{
				continue;
			}
			GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
			if (item == null)
			{
				continue;
			}
			if (i == index)
			{
				item.StartLoading();
			}
			else
			{
				item.Clear();
			}
		}
		// Runs once per centering, after the other pages have been cleared.
		Resources.UnloadUnusedAssets();
	}
	
	void clickTab(GameObject go)
	{
		if (center == null)
		{
			return;
		}
		if (grid == null)
		{
			return;
		}
		
		for (int i = 0; i < tabs.Length; i++)
		{
			// Only the tab matching the clicked object is used, and only when a grid child exists
			// at that index.
			if (tabs[i].gameObject != go || i >= grid.transform.childCount)
			{
				continue;
			}
			center.CenterOn(grid.transform.GetChild(i));
			break;
		}
	}
	
	void clickLeft(GameObject go)
	{
		if (center == null)
		{
			return;
		}
		if (grid == null)
		{
			return;
		}
		
		GameObject centeredObject = center.centeredObject;
		if (centeredObject == null)
		{
			return;
		}
		
		int index = 0;
		if (!int.TryParse(centeredObject.name, out index))
		{
			return;
		}
		
		// Wraps backward: with 3 tabs, centered page 0 gives idx 2.
		int idx = index - 1;
		if( idx < 0 ){
			idx = tabs.Length - 1;
		}
		if( idx >= tabs.Length || idx < 0 ){
			return ;
		}
		
		if (idx >= grid.transform.childCount || idx < 0)
		{
			return;
		}
		
		center.CenterOn(grid.transform.GetChild(idx));
		if (onClickLeft != null)
		{
			onClickLeft(go);
		}
		
		m_root.playSound(18);
	}
	
	void clickRight(GameObject go)
	{
		if (center == null)
		{
			return;
		}
		if (grid == null)
		{
			return;
		}
		
		GameObject centeredObject = center.centeredObject;
		if (centeredObject == null)
		{
			return;
		}
		
		int index = 0;
		if (!int.TryParse(centeredObject.name, out index))
		{
			return;
		}
		
		// Wraps forward: with 3 tabs, centered page 2 gives idx 0.
		int idx = index + 1;
		if( idx >= tabs.Length ){
			idx = 0;
		}
		if( idx >= tabs.Length || idx < 0 ){
			return ;
		}
		
		if (idx >= grid.transform.childCount || idx < 0)
		{
			return;
		}
		
		m_root.playSound(18);
		
		center.CenterOn(grid.transform.GetChild(idx));
		if (onClickRight != null)
		{
			onClickRight(go);
		}
	}
	
	/// <summary>
	/// 按下關閉按鈕
	/// </summary>
	public void clickClose(GameObject go)
	{
		if (onClickClose != null)
		{
			onClickClose(go);
		}
		
		// Hides the info sprite and panel on m_root and lets CInfo close its sprite before the
		// window goes away.
		m_root.m_GameControl.PlaySoundCloseInfo();
		m_root.m_InfoSprite.gameObject.SetActive( false );
		m_root.m_InfoPanel.gameObject.SetActive( false );
		m_root.m_Info.closeSprite();
		
		// Unity defers Destroy to the end of the frame, so this.gameObject is still a valid
		// reference for BundleLoader.Delete.
		GameObject.Destroy(this.gameObject);
		BundleLoader.Delete(this.gameObject);
	}
}
}
