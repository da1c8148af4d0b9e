/*
 * The moLo "start game" chooser. Start fills two button labels from system messages.
 * NewMoblieNoRole decides between the direct create panel and this chooser, and the other buttons
 * route to the FB login manager's create pages or back to character selection.
 */
using UnityEngine;

namespace Login
{
    //momo專用的開始遊戲
    public class moLoChoseCreateType : MonoBehaviour
    {
     void Start()
     {
         transform.Find("Container/08btnActiveCode/Label").GetComponent<UILabel>().text = Utility.RentetiaUtility.GetSystemMsg(25092);
         transform.Find("Container/09btnRed/Label").GetComponent<UILabel>().text = Utility.RentetiaUtility.GetSystemMsg(25932);

       }

       void Update()
       {
       }

        //創建新的角色
        public void NewMoblieNoRole()
        {
            if (XMain.instance.login == null)
                return;

            XMain.instance.login.HideAll();

            // createFirstRole is true only when the character grid has no rows. With existing
            // characters the create panel opens directly; otherwise this chooser is shown.
            if (XMain.instance.login.selectCharPanel.grid.transform.childCount > 0)
                XMain.instance.login.createFirstRole = false;
            else
                XMain.instance.login.createFirstRole = true;
            
            if (XMain.instance.login.createFirstRole == false) {
                XMain.instance.login.createCharPanel.ShowCreatePanel ();
            } else {
                if (gameObject != null)
                    gameObject.SetActive (true);
            }
        }

        //顯示創建角色選擇面板
        public void ShowChoseCreateTypePanel()
        {
            if (XMain.instance.login == null)
                return;

            // This method and onClickActiveCode open the same FB create page.
            XMain.instance.login.m_FBLoginMgr.OpenFBCreatePage ();
        }

        //開啟序號創角介面
        public void onClickActiveCode()
        {
            if (XMain.instance.login != null)
                XMain.instance.login.m_FBLoginMgr.OpenFBCreatePage();
            
        }
        
        //開啟紅心創角
        public void onClickRed()
        {
            if (XMain.instance.login != null)
                XMain.instance.login.m_FBLoginMgr.OpenMoloCreatePage();
        }

        //回到選擇角色介面
        public void onClickCancel()
        {
            if (XMain.instance.login != null)
                XMain.instance.login.ShowMoloSelectCharacterPanel();
        }
        
    }
}
