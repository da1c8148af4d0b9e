/*
 * Scroll-list entry for one puzzle card; it writes its sprite name, texture name and hover text
 * onto the spawned card object.
 */
using UnityEngine;
using Utility;
using Public;

namespace Lobby
{
	public class PuzzleCardObject : RentetiaScrollBarObject
	{
		public PuzzleCardObject (string a_spriteName, string a_textureName, string a_hint)
		{
			this.name = a_spriteName;
			this.textureName = a_textureName;
			hint = a_hint;
		}

		public string textureName {
			get;
			set;
		}

		public string hint {
			get;
			set;
		}

		//通过对象创建Item
		public override void SetToGameObject (GameObject go)
		{
			if (go == null) {
				return;
			}
			
			//设置显示贴图
			go.GetComponent <UISprite> ().spriteName = this.name;
			go.GetComponent<PuzzleCard>().textureName = this.textureName;


			// The hover text is the hint, message 938 and the collected pieces out of nine; it
			// stays at 0/9 when the lobby has no puzzle data under this sprite name.
			string temp = hint + Utility.RentetiaUtility.GetSystemMsg(938) + "0/9";

			if (XMain.instance.lobby.puzzleDatas.ContainsKey(this.name)) {
				PuzzleData data = XMain.instance.lobby.puzzleDatas[this.name];
				temp = hint + Utility.RentetiaUtility.GetSystemMsg(938) + data.GetCollectNumber().ToString() + "/9";
				
			} 

			go.GetComponent<Public.HoveredString>().hoveredString = temp;
			_gameObject = go;
		}

		public override void ModifyByObject (RentetiaScrollBarObject a_obj)
		{
		}
	}
}
