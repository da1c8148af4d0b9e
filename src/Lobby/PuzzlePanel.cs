/*
 * Builds the puzzle card grid and a detail dialog that shows the clicked card's description and
 * collected count. Start creates one grid item for each id in order, skipping ids listed in
 * closed, and records the dialog's default texts. onClickItem fills the dialog from the clicked
 * sprite. onClickBack restores the defaults and asks the launch bar to switch the puzzle view.
 */
using UnityEngine;
using Utility;
using System;

namespace Lobby
{
	public class PuzzlePanel : MonoBehaviour
	{
		public UIGrid itemGrid;
		public GameObject prefabItem;
		public GameObject ItemMaskPrefab;

		public GameObject useDialog;    // 选中卡片后的弹出提示
		public UISprite useDialogBigIcon;
		public UILabel useDialogName;
		public UILabel useDialogDesc;
		public UILabel useDialogNumber;

		private string defaultDescription ;    // 默认描述信息
		private string defaultDescriptionNumber ;

		/// <summary>
		/// Card ids in display order; each becomes the sprite z followed by the id.
		/// </summary>
		int[] order = new int[]{
			0,/*3*/
			5,/*6*/
			6,/*9*/
			14,/*D*/
			12,/*B*/
			16/*F*/};
		/// <summary>
		/// Ids listed here are skipped when the grid is built, so id 0 is never shown.
		/// </summary>
		int[] closed = new int[]{0};
		// Use this for initialization
		void Start ()
		{
			//动态创建
			for (int i=0; i < order.Length; ++i) {
				int ii = order[i];
				if (System.Array.IndexOf(closed, ii) != -1) {
					continue;
				}
				
				GameObject go = GameObject.Instantiate(prefabItem) as GameObject;
				go.transform.parent = itemGrid.transform;
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localScale = new UnityEngine.Vector3(1,1,1);
				
				foreach (Transform tr in go.gameObject.transform) {
					UISprite spr = tr.gameObject.GetComponent<UISprite>();
					spr.spriteName = "z"+ii;
					// The sprite object is renamed to the card name for id 60000 plus the id, and
					// onClickItem shows that name as the title.
					spr.name = ItemInfo.GetCardName (60000 + ii);
					UIEventListener.Get(spr.gameObject).onClick = this.onClickItem;
					
					// Auto-resize is turned off so that the fixed collider size set below is kept.
					spr.autoResizeBoxCollider = false;
					BoxCollider bc = spr.GetComponent<BoxCollider>();
					if (bc != null){
						bc.size = new Vector3(131, 108);
						bc.center = new Vector3(65.5f, -54);
					}
				}
				GameObject itemMask = GameObject.Instantiate(ItemMaskPrefab) as GameObject;
				itemMask.transform.parent = go.transform;
				itemMask.transform.localPosition = new Vector3(50, -60, 0);
				itemMask.transform.localScale = new UnityEngine.Vector3(1,1,1);
				
			}
			this.itemGrid.Reposition ();
			useDialog.SetActive(true);
			// The defaults are captured after the dialog is activated, so that onClickBack can
			// restore them.
			defaultDescription = useDialogDesc.text;
			defaultDescriptionNumber = useDialogNumber.text;
			useDialogBigIcon.spriteName = "cardback";
		}
		// Update is called once per frame
		void Update ()
		{
		}
		public void onClickBack ()
		{
			this.useDialogDesc.text = this.defaultDescription;
			this.useDialogNumber.text = this.defaultDescriptionNumber;
			this.useDialogBigIcon.spriteName = string.Empty;
			if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null) {
				XMain.instance.lobby.launchBar.switchPuzzle(null);
			}
		}

		private void onClickItem (GameObject go)
		{
			UISprite g = go.GetComponent<UISprite>();

			useDialogBigIcon.spriteName = g.spriteName;
			useDialogName.text = go.name ;
			this.useDialogDesc.text = go.name;
			int num = 0;
			// Sprite z5 parses to 5 and reads message 12205; the description is the text after its
			// first newline, or the whole text if there is none.
			if (int.TryParse(g.spriteName.Replace ("z", string.Empty), out num)){
				num += 12200;
				string temp = Utility.RentetiaUtility.GetSystemMsg(num);
				int index = temp.IndexOf('\n') + 1;
				this.useDialogDesc.text = temp.Substring(index);
			} else {
				this.useDialogDesc.text = string.Empty;
			}
			//获取个数
			string txt = "0/9";
			if (XMain.instance.lobby.puzzleDatas.ContainsKey(g.spriteName)) {
				PuzzleData data = XMain.instance.lobby.puzzleDatas[g.spriteName];
				txt = data.GetCollectNumber().ToString() + "/9";
			}
			// The count line joins message 938 with the number of pieces collected out of nine.
			this.useDialogNumber.text = Utility.RentetiaUtility.GetSystemMsg(938)+" "+txt;
			useDialog.SetActive(true);
		}
	}
}
