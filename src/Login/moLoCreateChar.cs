/*
 * A moLo character panel with two modes, selected by which container is active. In create mode the
 * panel takes a name, a gender and an optional code. In connect mode it takes an old account and
 * password. onClickCreate builds a "name,code" string and sends it after a three-byte flag whose
 * last byte encodes gender. onClickConnect sends "account,password" after a two-byte flag. Both
 * return to the select panel right after sending, without waiting for a reply.
 */
using UnityEngine;

namespace Login
{
    //momo專用的建立角色
    public class moLoCreateChar : MonoBehaviour
    {

        //包含接號碼，創名稱
        public GameObject createContainer;
        //包含已有舊號碼
        public GameObject connectContainer;

        //input name
        public UIInput inputNickName;

        //input序號
        public UIInput inputActiveCode;

        //boy
        public GameObject checkBoy;
        //girl
        public GameObject checkGirl;

        //boy
        public GameObject iconBoy;
        //girl
        public GameObject iconGirl;

        //舊帳號方框
        public UIInput inputOldAccount;
        //舊密碼方框
        public UIInput inputOldPassword;

        //ios版目前已做掉 但沒移除保留原狀
        public GameObject Content4IOS;

        void Start () {
            UIEventListener.Get (iconBoy).onClick = onClickBoy;
            UIEventListener.Get (iconGirl).onClick = onClickGirl;
        }
        
         void Update () {
        }

        //選boy
        void onClickBoy(GameObject go) {
            checkBoy.SetActive(true);
            checkGirl.SetActive(false);
        }

        //選girl
        void onClickGirl(GameObject go) {
            checkBoy.SetActive(false);
            checkGirl.SetActive(true);
        }

        //顯示創建角色介面
        public void ShowCreatePanel()
        {
            if (XMain.isDestroy)
                return;
            if (XMain.instance.login == null)
                return;


            if (XMain.instance.login != null) {
                XMain.instance.login.HideAll();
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

            if (inputActiveCode != null) {
                // The code input can be clicked only while the first role is being created.
                // Otherwise its collider is disabled.
                inputActiveCode.transform.GetComponent<Collider>().enabled = (XMain.instance.login.createFirstRole == true);
            }

                   // When this is not the first role, the code field's label is switched to system
                   // message 12356.
                   if (inputActiveCode != null && XMain.instance.login.createFirstRole == false)
                   {
                       Public.SystemLabel sllabel = inputActiveCode.GetComponentInChildren<Public.SystemLabel>();
                       if (sllabel != null)
                       {
                           sllabel.systemCode = 12356;
                           sllabel.refreshText();
                       }
                   }
                   
                   
                   
            if (Content4IOS != null) {
                Content4IOS.SetActive (false);
            }
            // Every time the panel opens, boy is the default.
            onClickBoy(iconBoy);
        }

        //選擇綁定舊號碼
        public void ShowConnectPanel()
        {
            // Each opening clears both old-account fields.
            XMain.instance.login.HideAll();

            this.gameObject.SetActive (true);

            createContainer.SetActive (false);
            connectContainer.SetActive (true);
            
            inputOldAccount.value = string.Empty;
            inputOldPassword.value = string.Empty;
        }

        //回去選擇角色介面
        public void onClickCancel()
        {
            XMain.instance.login.ShowMoloSelectCharacterPanel ();
        }

        //創建角色
        public void onClickCreate()
        {
            if (XMain.isDestroy)
                return;
            if (XMain.instance.login == null)
                return;
            //角色名稱不合法
            if (!Utility.RentetiaUtility.isPlayerNameValid(inputNickName.value))
                return;
            
            //有輸入序號 但以下有錯誤
            //1.超過12字 但原本是客製字母＋數字之序號 但因為有第一創角已適做過掉了
            string r;
            // Code rules: more than 12 characters is replaced by "123456789123". Exactly 12
            // characters while characters exist shows message 12123 and stops. Any other code is
            // sent as typed. For example, "Amy" with code "ABC" gives "Amy,ABC"; with no code and
            // no first role it gives "Amy,".
            if (!string.IsNullOrEmpty(inputActiveCode.value)) {
                if (inputActiveCode.value.Length > 12) {
                    r = inputNickName.value +",123456789123";
                }
                //2.原本有角色 無法建立序號 ＠第一創角已適做過掉了
                else if (inputActiveCode.value.Length == 12 && XMain.instance.login.selectCharPanel.grid.transform.childCount > 0)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12123), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return;
                }
                else{
                    r = inputNickName.value +","+ inputActiveCode.value;
                }
            } 
            else{
                //for 第一次創角
                if (XMain.instance.login.createFirstRole)
                    r = inputNickName.value + ",123456789123";
                else
                    r = inputNickName.value + ",";
            }

            //送出名稱跟性別
            //送給伺服器 送出創建角色重塑角色請求
            if (checkBoy.activeSelf) {
                // The two branches differ only in the last flag byte: 0x00 when the boy check is
                // active, 0x01 otherwise.
                byte[] flag1 = {0x00, 0xfc, 0x00};
                byte[] b = System.Text.Encoding.Unicode.GetBytes(r);

                XMain.instance.send (Communication.ServiceHardSocket.mergeArray (new byte[][] { flag1, b }));
            } else {
                byte[] flag1 = {0x00, 0xfc, 0x01};
                byte[] b = System.Text.Encoding.Unicode.GetBytes(r);

                XMain.instance.send (Communication.ServiceHardSocket.mergeArray (new byte[][] { flag1, b }));
            }

            // The panel returns to character selection as soon as the request is queued. Any
            // server result arrives elsewhere.
            XMain.instance.login.ShowMoloSelectCharacterPanel ();
        }

        //連結舊帳號
        public void onClickConnect() {
            // If either field is empty, message 12108 is shown and nothing is sent.
            if (string.IsNullOrEmpty(inputOldAccount.value) || string.IsNullOrEmpty(inputOldPassword.value)) {
                UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (12108), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }

            byte[] flag1 = {0x00, 0xfd};
            // Account and password are joined with a comma and encoded as UTF-16 after the two
            // flag bytes.
            byte[] info = System.Text.Encoding.Unicode.GetBytes(inputOldAccount.value+","+inputOldPassword.value);
            XMain.instance.send (Communication.ServiceHardSocket.mergeArray (new byte[][] { flag1, info }));

            XMain.instance.login.ShowMoloSelectCharacterPanel ();
        }
    }
}
