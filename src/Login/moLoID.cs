/*
 * Checks an account ID typed on the login screen and, if valid, sends it to the server and shows
 * loading; two other handlers open pages in the browser.
 */
using UnityEngine;
using System.Text;
using Communication;
using System.Text.RegularExpressions;
using Utility;
using DalleTia = Utility.RentetiaUtility;

namespace Login
{
	public class moLoID : MonoBehaviour
	{
		public UIInput inputID = null;
		public UIButton btnOK = null;

		// Use this for initialization
		void Start ()
		{

		}

		void Update ()
		{
		}

		public void onClickOK ()
		{
			//偵測字數，超過24碼不能繼續
			bool trueOK = checkBtnOK ();
			// On an invalid ID only a message is shown and nothing is sent.
			if (!trueOK) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (12068));
				return;
			}

			byte[] cmd = { 0, 251 };
			byte[] data = Encoding.Unicode.GetBytes (inputID.value);

			XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			XMain.instance.ShowLoading (true);
		}

		public void onClickUserContract ()
		{
			Application.OpenURL ("http://www.game-portal.example/Rule_Mem.aspx");
		}

		public void onClickPersonalAgree ()
		{
			Application.OpenURL ("http://www.game-portal.example/Rule_Personal.aspx");
		}

		bool checkBtnOK ()
		{
			// Anchored, so the whole value must be 1 to 24 ASCII letters or digits; "abc_1" fails
			// on the underscore, and empty or 25-character input fails on length.
			Regex regex1 = new Regex ("^[A-Za-z0-9]{1,24}$");
			MatchCollection mc1 = regex1.Matches (inputID.value);
			if (mc1.Count == 0) {
				return false;
			}
			return true;
		}
	}
}
