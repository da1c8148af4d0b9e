/*
 * A two-tab switcher between announcements and news. init adds a box collider sized from each
 * tab's sprite and routes both tabs' clicks to ClickEvent. ClickEvent swaps the tab sprites and
 * shows one content object while hiding the other. A click on the tab that is already active is
 * ignored. setNewsPreset switches to news from code.
 */
using UnityEngine;
using Public;

public class NewAnnouncement : MonoBehaviour
{
	public GameObject btnAnn;
	public GameObject btnNews;
	public GameObject obAnn;
	public GameObject obNews;
	
	private enum ButtonStatus{
		Ann,
		News,
	}
	
	/// <summary>
	/// Starts on Ann, so a first click on btnAnn does nothing; the initial sprites and objects are
	/// not set here.
	/// </summary>
	private ButtonStatus btnStatus = ButtonStatus.Ann;
	private string sOnBtn = "tab_1";
	private string sOffBtn = "tab_2";
	private UISprite sprAnn;
	private UISprite sprNews;
	
	void Start ()
	{
		init ();
	}
	void Update ()
	{
	}
	public void init ()
	{
		if (null == btnAnn || null == btnNews) {
			Debug.Log ("Announcement GameObject not found");
			return;
		}
		btnAnn.AddComponent ("BoxCollider");
		sprAnn = btnAnn.GetComponent<UISprite> ();
		BoxCollider nv = btnAnn.GetComponent<BoxCollider> ();
		nv.size = sprAnn.localSize;
		// Offsetting by half the width and minus half the height puts the box's top-left corner at
		// the object's origin.
		nv.center = new Vector3 (nv.size.x * 0.5f, -(nv.size.y * 0.5f), 0);
		UIEventListener.Get (btnAnn).onClick = ClickEvent;
		
		btnNews.AddComponent ("BoxCollider");
		sprNews = btnNews.GetComponent<UISprite> ();
		BoxCollider tv = btnNews.GetComponent<BoxCollider> ();
		tv.size = sprNews.localSize;
		tv.center = new Vector3 (tv.size.x * 0.5f, -(tv.size.y * 0.5f), 0);
		UIEventListener.Get (btnNews).onClick = ClickEvent;
	}
	/// <summary>
	/// Relies on init having already set sprAnn and sprNews.
	/// </summary>
	public void setNewsPreset()
	{
		ClickEvent(btnNews);
	}
	
	private void ClickEvent (GameObject _object)
	{
		if (_object == btnAnn) {
			if (btnStatus == ButtonStatus.Ann) {
				return;
			}
			btnStatus = ButtonStatus.Ann;
			sprAnn.spriteName = sOnBtn;
			sprNews.spriteName = sOffBtn;
			obAnn.SetActive (true);
			obNews.SetActive (false);
		} else if (_object == btnNews) {
			if (btnStatus == ButtonStatus.News) {
				return;
			}
			btnStatus = ButtonStatus.News;
			sprAnn.spriteName = sOffBtn;
			sprNews.spriteName = sOnBtn;
			obNews.SetActive (true);
			obAnn.SetActive (false);
		}
	}
}
