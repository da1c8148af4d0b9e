/*
 * Runs the instant-play character creation panel. Clicking a gender icon shows exactly one of the
 * two gender checks, and a separate agreement mark is toggled by clicking its parent. Create
 * requires the mark and a valid name. It then adds a row to the select panel and a saved entry to
 * the local settings, and returns to the select panel.
 */
using UnityEngine;

namespace Login
{
    //建立一個新角色
    public class instantPlayCreate : MonoBehaviour
    {
        //nick name
        public UIInput inputNickName;
        //boy
        public GameObject checkBoy;
        //girl
        public GameObject checkGirl;

        //boy
        public GameObject iconBoy;
        //girl
        public GameObject iconGirl;

        //確認勾勾
        public GameObject check;

        void Start()
        {
           UIEventListener.Get (iconBoy).onClick = onClickBoy;
           UIEventListener.Get (iconGirl).onClick = onClickGirl;

           check.SetActive(false);
           // The click target is the mark's parent, so the whole box toggles it. The mark starts
           // hidden, which blocks Create until the player ticks it.
           UIEventListener.Get(check.transform.parent.gameObject).onClick = onClickCheck;
       }

       void Update()
       {

       }

       //選boy
       void onClickBoy(GameObject go)
       {
           checkBoy.SetActive(true);
           checkGirl.SetActive(false);
       }

       //選girl
       void onClickGirl(GameObject go)
       {
           checkBoy.SetActive(false);
           checkGirl.SetActive(true);
       }

       //顯示建立角色panel
       public void ShowCreatePanel()
       {
           XMain.instance.login.HideAll ();
            this.gameObject.SetActive (true);
           // Each time the panel opens, boy is the default selection.
           onClickBoy (iconBoy);
       }

       //按下取消
       public void onClickCancel()
       {
           XMain.instance.login.ShowInstantPlaySelectPanel();
       }

       //按下建立
       public void onClickCreate()
       {
           // If the agreement mark is hidden, message 21123 is shown and nothing is created.
           if (!check.activeSelf) {
               UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (21123), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }

            //角色名稱不合法
            if (!Utility.RentetiaUtility.isPlayerNameValid(inputNickName.value))
                return;

            // Gender is stored as 0 for boy and 255 for girl. AddChar shows the girl icon only for
            // 255. addPeople ignores a nickname that already exists, and AddChar refills the
            // existing row that has the same name.
            if (checkBoy.activeSelf) {
                XMain.instance.login.iSelectPanel.AddChar (0, false, 0, inputNickName.value);
                XMain.instance.login.iSelectPanel.playerSetting.addPeople (inputNickName.value, "aaaaa", "bbbbb", 0, 0);
            }
            else{
                XMain.instance.login.iSelectPanel.AddChar (255, false, 0, inputNickName.value);
                XMain.instance.login.iSelectPanel.playerSetting.addPeople (inputNickName.value, "ccccc", "ddddd", 255, 0);
            }

            XMain.instance.login.ShowInstantPlaySelectPanel ();
        }
        
         //勾選
     public void onClickCheck(GameObject go) { 
            check.SetActive(!check.activeSelf);
    }
}
}
