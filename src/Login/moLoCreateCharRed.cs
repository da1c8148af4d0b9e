/*
 * Runs the create-character and link-old-account panels of the login flow. When SmsManager.redCode
 * is already set, onClickCreate sends the create command at once. Otherwise it first sends the
 * entered activation code with the device ID, and Update polls for up to 60 seconds. It sends the
 * role once recvCheckSuccess has set isRecvServerCheck and redCode is non-empty. recvCheckFailed
 * or a timeout stops the poll, and a timeout also shows a message and resets the login UI. Gender
 * is not stored; createRole reads it from which of checkBoy and checkGirl is active.
 */
using UnityEngine;
using System.Text;
using Communication;
using Utility;
using DalleTia = Utility.RentetiaUtility;

namespace Login
{
	public class moLoCreateCharRed : MonoBehaviour
	{
		public GameObject createContainer = null;
		public GameObject connectContainer = null;
		public UIInput inputNickName = null;
		public UIInput inputActiveCode = null;

		public GameObject checkBoy = null;
		public GameObject checkGirl = null;
		public GameObject iconBoy = null;
		public GameObject iconGirl = null;

		public UIInput inputOldAccount = null;
		public UIInput inputOldPassword = null;
		
		/// <summary>
		/// Set by recvCheckSuccess and cleared by recvCheckFailed and ShowCreatePanel; Update needs
		/// it true before it creates the role.
		/// </summary>
		public bool isRecvServerCheck = false;
		public bool isUse = false;
		/// <summary>
		/// While true, Update counts time down every frame; every stop path sets it false and time
		/// back to 60.
		/// </summary>
		public bool checkCount = false;
		float time = 60.0f;

		// Use this for initialization
		void Start ()
		{
			UIEventListener.Get (iconBoy).onClick = onClickBoy;
			UIEventListener.Get (iconGirl).onClick = onClickGirl;
		}

		void Update ()
		{
			if (checkCount) {
				time -= Time.deltaTime;
				if (time > 0) {
					// Both conditions are checked each frame; either one alone keeps the poll
					// waiting until time runs out.
					if (!string.IsNullOrEmpty (SmsManager.redCode) && isRecvServerCheck) {
						// The poll is stopped before createRole so the create command is sent
						// once, not on every later frame.
						time = 60.0f;
						checkCount = false;
						createRole ();
					}
				} else {
					XMain.instance.DestroyLoading ();
					//時間過了 no response
					UIMsgBox.Show (DalleTia.GetSystemMsg (21200));
					
					time = 60.0f;
					checkCount = false;
					XMain.instance.login.InitUI (true);
				}
			}
		}

		void onClickBoy (GameObject go)
		{
			checkBoy.SetActive (true);
			checkGirl.SetActive (false);
		}

		void onClickGirl (GameObject go)
		{
			checkBoy.SetActive (false);
			checkGirl.SetActive (true);
		}

		public void ShowCreatePanel ()
		{
			if (XMain.instance.login != null) {
				XMain.instance.login.HideAll ();
			}

			if (gameObject != null) {
				gameObject.SetActive (true);
			}

			if (createContainer != null) {
				createContainer.SetActive (true);
			}

			if (connectContainer != null) {
				connectContainer.SetActive (false);
			}

			//Init
			onClickBoy (iconBoy);
			// Re-enables the code input, which recvCheckSuccess disables after a successful check.
			inputActiveCode.GetComponent<Collider> ().enabled = true;
			// Clearing redCode makes a fresh panel go through the server code check in
			// onClickCreate.
			SmsManager.redCode = string.Empty;
			inputActiveCode.value = string.Empty;
			// A stored code pre-fills the field but stays editable.
			if (PlayerPrefs.HasKey ("FirstInstallSourceRedCode"))
			{
				inputActiveCode.value = PlayerPrefs.GetString ("FirstInstallSourceRedCode");
			}
			inputNickName.value = string.Empty;

			time = 60.0f;
			checkCount = false;
			isRecvServerCheck = false;
		}

		public void ShowConnectPanel ()
		{
			XMain.instance.login.HideAll ();
			gameObject.SetActive (true);
			createContainer.SetActive (false);
			connectContainer.SetActive (true);

			//Init
			inputOldAccount.value = string.Empty;
			inputOldPassword.value = string.Empty;
		}

		public void onClickCreate ()
		{
			if (!DalleTia.isPlayerNameValid (inputNickName.value))
				return;

			// Loading is shown before either path; its 60 matches the polling window in Update.
			XMain.instance.ShowLoading (true, 60, true);
			if (!string.IsNullOrEmpty (SmsManager.redCode)) {
				createRole ();
				return;
			}

			// The payload is the activation code, a tab, then the device ID, UTF-16 encoded after
			// the two command bytes.
			byte[] cmd = { 0, 236 };
			byte[] data = Encoding.Unicode.GetBytes (inputActiveCode.value + '\t' + DalleTia.GetDeviceID ());
			
			XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			// Starts the Update poll; nothing is created until the check succeeds.
			checkCount = true;
			XMain.instance.SetLoadingMsg (DalleTia.GetSystemMsg (21153));
		}

		public void onClickConnect ()
		{
			//帳號 密碼 都不能空白
			if (string.IsNullOrEmpty (inputOldAccount.value) || string.IsNullOrEmpty (inputOldPassword.value)) {
				UIMsgBox.Show (DalleTia.GetSystemMsg (12108));
				return;
			}

			byte[] cmd = { 0, 253 };
			// Account and password are joined with a comma, so a comma inside either value shifts
			// the fields.
			byte[] data = Encoding.Unicode.GetBytes (inputOldAccount.value + ',' + inputOldPassword.value);
			
			XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			// The panel switches right after sending, without waiting for a reply.
			XMain.instance.login.ShowMoloSelectCharacterPanel ();
		}
		
		public void recvCheckSuccess ()
		{
			isRecvServerCheck = true;
			// Locks the code field once the server has accepted it.
			inputActiveCode.GetComponent<Collider> ().enabled = false;
		}

		public void recvCheckFailed ()
		{
			XMain.instance.DestroyLoading ();
			isRecvServerCheck = false;
			time = 60.0f;
			checkCount = false;
		}

		void createRole ()
		{
			// The double comma leaves an empty middle field between nickname and code.
			string str = inputNickName.value + ",," + SmsManager.redCode;
			if (checkBoy.activeSelf) {
				// The third byte carries gender: 0 when checkBoy is shown, 1 otherwise.
				byte[] cmd = { 0, 252, 0 };
				byte[] data = Encoding.Unicode.GetBytes (str);
				XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			} else {
				byte[] cmd = { 0, 252, 1 };
				byte[] data = Encoding.Unicode.GetBytes (str);
				XMain.instance.send (ServiceHardSocket.mergeArray (cmd, data));
			}
			isUse = true;
		}
	}
}
