/*
 * Shows the locally saved instant-play characters in an NGUI wrap grid and starts a session for
 * the one clicked. playerSetting loads the encrypted settings on first use, and Start adds one row
 * per saved person. AddChar reuses the row whose name label matches, or instantiates a new one,
 * then fills in its icon, name, level and online state. OnClickLogin reads the clicked row's name
 * and icon, sets XMain.isMale and sends a flagged UTF-16 request. fixPosition re-stacks rows from
 * the top.
 */
using UnityEngine;

namespace Login
{
    //即玩介面
    public class instantPlaySelect : MonoBehaviour
    {
        //player prefab
        public GameObject prefabChar;
        //grid
        public UIWrapContent grid;
        private instantPlaySetting _playerSetting;
        /// <summary>
        /// Loaded lazily. The first access, from Start here or from instantPlayCreate, reads the
        /// settings file, and later accesses return the same object.
        /// </summary>
        public instantPlaySetting playerSetting
        {
            get
            {
                if (_playerSetting == null)
                {
                    _playerSetting = instantPlaySetting.LoadSettings();
                }
                return _playerSetting;
            }
        }

        void Start()
        {
            //加入角色
            foreach (Person p in playerSetting.people) {
                AddChar (p.gender, p.isOnline, p.level, p.nickName);
            }
        }


        void Update()
        {
        }

        void Destroy()
        {
            // This nulls the static DES key and IV, after which saving and loading settings fail
            // inside their try blocks and fall back.
            instantPlaySetting.Destroy();
        }

        //取得角色
        GameObject getChar(string name)
        {
            //尋找相同的角色
            for (int i = 0; i < grid.transform.childCount; i++) { 
                Transform t1 = grid.transform.GetChild (i);
                for (int j = 0; j < t1.childCount; j++) { 
                    if (t1.GetChild (j).name.Equals ("02Name")) {
                        // Rows are matched by the text of their "02Name" label, so a nickname acts
                        // as the row key. The first row that matches is returned.
                        if (t1.GetChild (j).GetComponent<UILabel> ().text.Equals(name))
                            return t1.gameObject;
                    }
                }
            }

            //新增角色
            GameObject Obj = ((GameObject)Instantiate(prefabChar)) as GameObject;
            Obj.transform.parent = grid.transform;
            Obj.transform.localPosition = new Vector3(0f, 0f, 0f);
            Obj.transform.localScale = new Vector3(1f, 1f, 1f);

            //讓grid自動排列
            Obj.name = grid.transform.childCount.ToString("00");

            //訂上click event
            for (int i = 0; i < Obj.transform.childCount; i++) { 
                Transform t1 = Obj.transform.GetChild (i);
                // Only the first "04btnLogin" child gets the handler.
                if (t1.name.Equals ("04btnLogin")) {
                    UIEventListener.Get (t1.gameObject).onClick = OnClickLogin;
                    break;
                }
            }

            //刷新list
            grid.minIndex = 1;
            // The range runs from 1 to the row count, and one row is widened to 2. For example, 1
            // row gives 1..2 and 4 rows give 1..4.
            grid.maxIndex = grid.transform.childCount;
            if (grid.maxIndex == 1)
                grid.maxIndex = 2;
            grid.SortAlphabetically();

            return Obj;
        }

        //加入角色
        public void AddChar(int gender, bool isOnline, int level, string name)
        {
            //取得角色
            GameObject Obj = getChar (name);

            //設定角色資料
            for (int i = 0; i < Obj.transform.childCount; i++) { 
                Transform t1 = Obj.transform.GetChild (i);
                //性別
                if (t1.name.Equals ("01Sex")) {
                    UISprite icon = t1.GetComponent<UISprite>();
                    // Only 255 selects the girl sprite. Any other gender value shows the boy
                    // sprite.
                    icon.spriteName = (gender == 255) ? "molo_girl" : "molo_boy";
                }
                //暱稱
                else if (t1.name.Equals ("02Name")) {
                    UILabel mLabel = t1.GetComponent<UILabel>();
                    mLabel.text = name;
                }
                //等級
                else if (t1.name.Equals ("03Level")) {
                    UILabel mLabel = t1.GetComponent<UILabel>();
                    // The level text is system message 25081 followed by the number.
                    mLabel.text = Utility.RentetiaUtility.GetSystemMsg(25081) + level.ToString ();
                }
                else if (t1.name.Equals ("04btnLogin")) {
                    // The login button and the online marker are mutually exclusive: an offline
                    // character shows the button, and an online one shows the marker.
                    t1.gameObject.SetActive (!isOnline);
                }
                else if (t1.name.Equals ("05Online")) {
                    t1.gameObject.SetActive (isOnline);
                }
            }
        }

        //然後開始
        private void OnClickLogin(GameObject go)
        {
            string nickName = string.Empty;
            //取出暱稱
            for (int i = 0; i < go.transform.parent.transform.childCount; i++) {
                Transform t1 = go.transform.parent.transform.GetChild (i);
                if (t1.name.Equals ("02Name")) {
                    //取出暱稱
                    nickName = t1.GetComponent<UILabel> ().text;
                } 
                else if (t1.name.Equals ("01Sex")) {
                    UISprite icon = t1.GetComponent<UISprite>();
                    XMain.instance.isMale = icon.spriteName.Equals ("molo_boy");
                }
            }

            // If no name label was found, or the name is empty, nothing is sent and no loading
            // screen is shown.
            if (!string.IsNullOrEmpty (nickName)) {
                string os = ""+
                    "android-";
                // For example, with version "V" and name "Amy" the payload text is
                // "V,android-,Amy".
                string r = MainService.moLoPcVer + "," + os + "," + nickName;
                byte[] flag = {0x00, 0xfe};
                //send
                byte[] b = System.Text.Encoding.Unicode.GetBytes(r);
                XMain.instance.send(Communication.ServiceHardSocket.mergeArray(new byte[][] { flag, b }));

                //開啟loading畫面
                XMain.instance.ShowLoading(true, 30, true);

                return;
            }

        }

        //----------------------------------------------

        public void fixPosition()
        {
            int totalCount = grid.transform.childCount;
            // An empty grid is left untouched.
            if (totalCount == 0)
                return;
            // For example, 3 rows with itemSize 100 give 300. The panel's clip offset becomes 300
            // and its y becomes -(300 + grid y).
            float slideHeight = grid.transform.childCount * grid.itemSize;

            UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(grid.gameObject);
            uiPanel.clipOffset = new Vector2(0, slideHeight);
            float temm = -1f * (slideHeight + grid.transform.localPosition.y);
            uiPanel.transform.localPosition = new Vector3(250f, temm, 0f);

            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Transform t = grid.transform.GetChild(i);
                // Positions count down from the top: with 3 rows and itemSize 100 the children get
                // y values of 300, 200 and 100. WrapContent then re-wraps them.
                t.localPosition = new Vector3(0f, (float)(totalCount * grid.itemSize), 0);
                totalCount -= 1;
            }


            grid.WrapContent();
        }


    }

    /// <summary>
    /// A plain record that XmlSerializer writes to and reads from the settings file. Gender uses 0
    /// for boy and 255 for girl.
    /// </summary>
    public class Person
    {
        public int gender
        {
            set;
            get;
        }

        public bool isOnline
        {
            set;
            get;
        }

        public int level
        {
            set;
            get;
        }

        public string nickName
        {
            set;
            get;
        }

        public string account
        {
            set;
            get;
        }

        public string pwd
        {
            set;
            get;
        }
    }
}
