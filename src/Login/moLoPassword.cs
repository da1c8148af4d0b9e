/*
 * Handles two password forms: change (old, new, repeat, SMS code) and set (new, repeat, SMS code).
 * Each checks its fields in order and shows the message for the first failure. It then sends
 * command 0,232 with tab-separated UTF-16 fields and shows loading. Cancel asks for confirmation
 * and then returns to the character selection panel.
 */
using UnityEngine;
using System.Text;
using Communication;
using Public;
using Utility;
using DalleTia = Utility.RentetiaUtility;

namespace Login
{
	public class moLoPassword : MonoBehaviour
	{
		public UIInput modifyOld = null;
		public UIInput modifyNew = null;
		public UIInput modifyAgain = null;
		public UIInput modifySMS = null;

		public UIInput setNew = null;
		public UIInput setAgain = null;
		public UIInput setSMS = null;
		// Use this for initialization
		void Start ()
		{

		}

		void Update ()
		{
		}

		public void onClickModify ()
		{
			//舊密碼 新密碼 再次密碼 都不能空白
			bool isLarge = (modifyOld.transform.GetChild (1).GetComponent<SystemLabel> ().systemCode == 21214);
			if (string.IsNullOrEmpty (modifyOld.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (isLarge ? 1036 : 21008));
				return;
			}
			
			if (string.IsNullOrEmpty (modifyNew.value) || string.IsNullOrEmpty (modifyAgain.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21009));
				return;
			}
			
			//手機驗證碼 不能空白
			if (string.IsNullOrEmpty (modifySMS.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21006));
				return;
			}
			
			//兩次新密碼必需符合
			if (!modifyNew.value.Equals (modifyAgain.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21007));
				return;
			}

			byte[] cmd = { 0, 232 };
			// Field order is SMS code, old password, new password.
			string str = modifySMS.value + '\t' + modifyOld.value + '\t' + modifyNew.value;
			if (isLarge) {
				// For example, with isLarge the string becomes "123\told\tnew\told".
				str += '\t' + modifyOld.value;
			}
			byte[] data = Encoding.Unicode.GetBytes (str);
			XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			XMain.instance.ShowLoading (false);
		}

		public void onClickSet ()
		{
			//密碼、手機驗證碼 不能空白
			if (string.IsNullOrEmpty (setNew.value) || string.IsNullOrEmpty (setAgain.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21009));
				return;
			}
			
			if (string.IsNullOrEmpty (setSMS.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21006));
				return;
			}
			
			//兩次新密碼必需符合
			if (!setNew.value.Equals (setAgain.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (21007));
				return;
			}
			
			byte[] cmd = { 0, 232 };
			// The old-password field is left empty between two tabs so positions match the change
			// form, e.g. "123\t\tnew".
			byte[] data = Encoding.Unicode.GetBytes (setSMS.value + '\t' + '\t' + setNew.value);
			
			XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			XMain.instance.ShowLoading (false);
		}

		public void onClickCancel ()
		{
			// onClickCancel_OK runs only when OK is pressed; no handler is given for cancel.
			UIMsgBox.Show (DalleTia.GetSystemMsg (21030), onClickCancel_OK, null, MsgBoxType.MsgBoxType_OkCancel);
		}

		public void onClickCancel_OK (GameObject button)
		{
			if (XMain.instance.login != null) {
				XMain.instance.login.ShowMoloSelectCharacterPanel ();
			}
		}
	}
}
