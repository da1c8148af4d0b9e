/*
 * Fills the sibling UILabel with the system message for systemCode on Start and on each enable. An
 * empty or single-space message shows "@Error" instead.
 */
using UnityEngine;

namespace Public
{
	public class SystemLabel : MonoBehaviour {
		public int systemCode = 0;

		// Use this for initialization
		void Start () {
            refreshText ();
		}
	
		// Update is called once per frame
		void Update () {
		}

		void OnEnable(){
			refreshText ();
		}

		public void refreshText(){
			UILabel uiLabel = GetComponent<UILabel>();
			if(uiLabel){
				uiLabel.text = Utility.RentetiaUtility.GetSystemMsg(systemCode);
				if(string.IsNullOrEmpty(uiLabel.text) || uiLabel.text.Equals(" ")){
					uiLabel.text = "@Error";
				}
			}
		}
	}
}
