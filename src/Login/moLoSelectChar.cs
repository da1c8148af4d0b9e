/*
 * Shows the character list for login. AddChar fills or reuses one row per character name in a
 * UIWrapContent grid. fixPosition then stacks the rows from the top, turns dragging on only for
 * four or more rows, and removes the loading indicator that OnEnable shows. Clicking a row's login
 * button sends that name with the client version. Starting a drag disables the create and merge
 * buttons, and stopping re-enables them.
 */
using UnityEngine;
using System.Text;
using Communication;
using Public;
using Utility;

namespace Login
{
	public class moLoSelectChar : MonoBehaviour
	{
		public GameObject prefabChar = null;
		public UIWrapContent grid = null;
		public UIScrollView scrollView = null;
		public UIButton btnCreate = null;
		public UIButton btnMerge = null;
		/// <summary>
		/// Static, so the chosen name can be read without an instance; cleared at the start of each
		/// login click.
		/// </summary>
		public static string moLoName = string.Empty;

		// Use this for initialization
		void Start ()
		{

			if (scrollView != null) {
				scrollView.onDragStarted = this.OnDragStarted;
				scrollView.onStoppedMoving = this.OnStoppedMoving;
			}
		}

		void OnEnable ()
		{
			// Cancelling first leaves only one pending fixPosition call when the panel is enabled
			// repeatedly.
			CancelInvoke ("fixPosition");
			Invoke ("fixPosition", 0.1f);

			if (!XMain.isDestroy) {
				// Loading stays up for at most 10 seconds unless fixPosition or enableScrollView
				// removes it first.
				XMain.instance.ShowLoading (true, 10, true);
			}
		}

		public void OnDragStarted ()
		{
			if (btnCreate != null) {
				btnCreate.isEnabled = false;
			}

			if (btnMerge != null) {
				btnMerge.isEnabled = false;
			}
		}

		public void OnStoppedMoving ()
		{
			if (btnCreate != null) {
				btnCreate.isEnabled = true;
			}

			if (btnMerge != null) {
				btnMerge.isEnabled = true;
			}

			// Create stays disabled after a stop whenever this check on theNewMobile returns true,
			// overriding the line above.
			if(XMain.instance.theNewMobile.立即玩要綁門號() ){
				btnCreate.isEnabled = false;
			}
		}

		/// <summary>
		/// Rows are matched by the text of their "02Name" child, and the first match wins, so equal
		/// names share one row; otherwise a new prefab row is added.
		/// </summary>
		GameObject getChar (string name)
		{
			for (int i = 0; i < grid.transform.childCount; i++) {
				Transform chars = grid.transform.GetChild (i);
				for (int j = 0; j < chars.childCount; j++) {
					if (chars.GetChild (j).name.Equals ("02Name") && chars.GetChild (j).GetComponent<UILabel> ().text.Equals (name)) {
						return chars.gameObject;
					}
				}
			}

			//else Create prefab labels
			GameObject newPrf = Instantiate (prefabChar) as GameObject;
			newPrf.transform.parent = grid.transform;
			newPrf.transform.localPosition = new Vector3 (0, 0, 0);
			newPrf.transform.localScale = new Vector3 (1, 1, 1);
			// The row is named by the child count in two digits, e.g. the third row is "03", so
			// SortAlphabetically keeps creation order.
			newPrf.name = grid.transform.childCount.ToString ("00");

			for (int i = 0; i < newPrf.transform.childCount; i++) {
				Transform child = newPrf.transform.GetChild (i);

				if (child.name.Equals ("04btnLogin")) {
					UIEventListener.Get (child.gameObject).onClick = this.OnClickLogin;
					break;
				}
			}

			// The index range is 1 to the row count; a single row raises the max to 2 so the range
			// is never one item wide.
			this.grid.minIndex = 1;
			this.grid.maxIndex = grid.transform.childCount;
			if (this.grid.maxIndex == 1) {
				this.grid.maxIndex = 2;
			}
			this.grid.SortAlphabetically ();
			return newPrf;
		}

		public void AddChar (int gender, bool isOnline, int level, string name)
		{
			// roleCount grows on every call, even when an existing row is reused.
			XMain.instance.login.roleCount++;
			GameObject go = ( getChar (name) );
			
			for (int i = 0; i < go.transform.childCount; i++) {
				Transform child = go.transform.GetChild (i);
				
				if (child.name.Equals ("01Sex")) {
					string sex = "molo_boy";
					// Gender 1 or 255 gives the girl sprite, 2 gives "fb", and any other value
					// gives the boy sprite.
					if (gender == 1 || gender == 255) {
						sex = "molo_girl";
					} else if (gender == 2) {
						sex = "fb";
					}
					child.GetComponent<UISprite> ().spriteName = sex;
				} else if (child.name.Equals ("02Name")) {
					child.GetComponent<UILabel> ().text = name;
				} else if (child.name.Equals ("03Level")) {
					child.GetComponent<UILabel> ().text = "Lv." + level.ToString ();
				} else if (child.name.Equals ("04btnLogin")) {
					// An online character hides its login button and shows the online marker
					// instead.
					child.gameObject.SetActive (!isOnline);
				} else if (child.name.Equals ("05Online")) {
					child.gameObject.SetActive (isOnline);
				}
			}
			
			fixPosition ();
		}

		void OnClickLogin (GameObject go)
		{
			moLoName = string.Empty;
			
			// The button's parent is the row, so this scans the row's children.
			for (int i = 0; i < go.transform.parent.transform.childCount; i++) {
				Transform child = go.transform.parent.transform.GetChild (i);
				
				if (child.name.Equals ("02Name")) {
					moLoName = child.GetComponent<UILabel> ().text;
				}

				if(child.name.Equals ("01Sex")){
					UISprite sex = child.GetComponent<UISprite> ();
					// Only "molo_boy" counts as male, so both the girl and "fb" sprites set isMale
					// false.
					XMain.instance.isMale = sex.spriteName.Equals ("molo_boy");
				}

			}
			
			if (!string.IsNullOrEmpty (moLoName)) {
				string deviceOS = "android-";
				// Payload is "version,android-,name", comma-joined and UTF-16 encoded.
				string data = MainService.moLoPcVer + "," + deviceOS + "," + moLoName;
				byte[] cmd = { 0, 254 };
				// The new mobile login type uses this three-byte command instead.
				if (MainService.loginType == MainService.LoginType.LoginNewMobile) {
					cmd = new byte[]{ 0, 239, 7 };
				}
				byte[] byte_data = Encoding.Unicode.GetBytes (data);
				
				XMain.instance.send (ServiceHardSocket.mergeArray (cmd, byte_data));
				XMain.instance.ShowLoading (true, 30, true);
			}
		}

		public void fixPosition ()
		{
			if (!gameObject.activeSelf)
				return;

			// updown counts down from the row count so the first child sits highest.
			int updown = grid.transform.childCount;
			if (grid.transform.childCount > 0) {
				// For example, 3 rows with itemSize 100 give an offset of 300 and rows at y 300,
				// 200 and 100.
				float gPosY = grid.transform.childCount * grid.itemSize;
				UIPanel panel = NGUITools.FindInParents<UIPanel> (grid.gameObject);
				panel.clipOffset = new Vector2 (0, gPosY);
				float panelPosY = -1 * (gPosY + grid.transform.localPosition.y);
				panel.transform.localPosition = new Vector3 (250, panelPosY, 0);
				// With fewer than four rows, dragging is off on every row.
				bool dragScroll = (grid.transform.childCount < 4 ? false : true);
				for (int i = 0; i < grid.transform.childCount; i++) {
					Transform chars = grid.transform.GetChild (i);
					chars.localPosition = new Vector3 (0, updown * grid.itemSize, 0);
					chars.GetComponent<UIDragScrollView> ().enabled = dragScroll;
					updown--;
				}
				grid.WrapContent ();
			}

			if (scrollView != null) {
				// With a scroll view, loading is removed 0.1 seconds later; without one, it is
				// removed at once.
				CancelInvoke ("enableScrollView");
				Invoke ("enableScrollView", 0.1f);
			} else {
				if (!XMain.isDestroy) {
					XMain.instance.DestroyLoading ();
				}
			}
		}

		void enableScrollView ()
		{
			if (!XMain.isDestroy) {
				XMain.instance.DestroyLoading ();
			}
		}
	}
}
