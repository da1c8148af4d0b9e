/*
 * Lays out an item store page that JSNewGame02Mgr opens into page root 1. Start moves it to the
 * origin, hides its background, titles and tip, and sets panel depths 21 and 22. It also moves the
 * scroll view up by 166 with a clip offset of -166 and a 1010 by 420 rect, then calls CreateItem.
 * AddSingleProductItem turns one entry of m_AllProductList into a row under the grid, and
 * CreateAllProductItems does this for every entry in order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game02
{
    /// <summary>
    /// Row data for one store entry; its ID is split on '_' to name the row.
    /// </summary>
    public class NewItemStoreItemData
    {
        public string Title;
        public string ID;
        public string Price;
        public string Description;
    }

    public class JSNewItemStorePage : MonoBehaviour
    {
        // 主接口.
        public Game02 m_Root;
        public UISprite m_BG;

        private int m_NowAddItemIndex;
        private bool m_bUseAddSingleItemAni;


        public GameObject m_NewStoreItemPrefab;

        // 用來 Reposition 的 Grid
        public UIGrid m_grid;


        // 這次所有可用的產品
        List<NewItemStoreItemData> m_AllProductList = new List<NewItemStoreItemData>();


        void Awake()
        {
        }

        void Start()
        {
            // The children BG, Title, GoogleIAPPage_Title, GoogleIAPPage_Tip and Scroll View must
            // exist. Otherwise Find returns null and the .gameObject access throws.
            gameObject.transform.localPosition = new Vector2(0, 0);

            GameObject BG = gameObject.transform.Find("BG").gameObject;
            BG.SetActive(false);

            GameObject Title = gameObject.transform.Find("Title").gameObject;
            Title.SetActive(false);

            GameObject GoogleIAPPage_Title = gameObject.transform.Find("GoogleIAPPage_Title").gameObject;
            GoogleIAPPage_Title.SetActive(false);

            GameObject GoogleIAPPage_Tip = gameObject.transform.Find("GoogleIAPPage_Tip").gameObject;
            GoogleIAPPage_Tip.SetActive(false);

            UIPanel panel = gameObject.GetComponent<UIPanel>();
            panel.depth = 21;

            GameObject ScrollView = gameObject.transform.Find("Scroll View").gameObject;
            ScrollView.transform.localPosition = new Vector2(0, 166f);
            UIPanel panel1 = ScrollView.GetComponent<UIPanel>();
            panel1.clipOffset = new Vector2(0, -166);
            panel1.depth = 22;
            panel1.SetRect(0, 0, 1010, 420);

            CreateItem();
        }

        void OnDestroy()
        {
        }

        public void CreateItem()
        {
        }
        private void CreateAllProductItems()
        {
            for (int i = 0; i < m_AllProductList.Count; i++)
            {
                AddSingleProductItem(i);
            }
        }

        private void AddSingleProductItem(int Index)
        {
            // 把本地端產品清單轉得一個一個塞到 Scroll View 裡
            if (Index < m_AllProductList.Count)
            {
                // 重新塞到 Scroll View 裡
                GameObject PtPlayGO = (GameObject)Instantiate(m_NewStoreItemPrefab);
                // Rows go under the grid, and setting repositionNow at the end lets the grid lay
                // out the new row with the others.
                PtPlayGO.transform.parent = m_grid.transform;
                PtPlayGO.name = m_AllProductList[Index].Title;

                //取得上線資料顯示數值
                string[] TempIAPTitle = m_AllProductList[Index].ID.Split('_');
                // As in the Google page, an ID like "item_25" renames the row "00000025";
                // otherwise the row keeps its title.
                if (TempIAPTitle.Length >= 2)
                {
                    int Value = 0;
                    if (int.TryParse(TempIAPTitle[1], out Value))
                    {
                        PtPlayGO.name = string.Format("{0:D8}", Value);
                    }
                }

                PtPlayGO.transform.localPosition = new Vector3(0, 0, 0);
                PtPlayGO.transform.localScale = new Vector3(1, 1, 1);

                // 買下時的 Tag 及買下點數增加時的 Tag
                UIButton ButtonGOComponment = PtPlayGO.GetComponentInChildren<UIButton>();
                // The button carries the product ID as its name and reports clicks to OnBuyClick.
                if (null != ButtonGOComponment)
                {
                    // 在輸入名稱做 Tag
                    ButtonGOComponment.name = m_AllProductList[Index].ID;

                    // 還沒有物件 Listen
                    ButtonGOComponment.gameObject.AddComponent<UIEventListener>();

                    // 把既有物件加入 Listen tag
                    UIEventListener.Get(ButtonGOComponment.gameObject).onClick = this.OnBuyClick;
                }

                // 改Item Title
                UILabel mLabel = PtPlayGO.gameObject.transform.FindChild("ItemTitle").GetComponent<UILabel>();
                // Unlike the Google page's rows, these rows also show the title in ItemTitle and
                // force the description text to white.
                if (null != mLabel)
                {
                    mLabel.text = m_AllProductList[Index].Title;
                }
                // 改 UI描述
                UILabel mLabel1 = PtPlayGO.gameObject.transform.FindChild("ItemDescript").GetComponent<UILabel>();
                if (null != mLabel1)
                {
                    mLabel1.text = m_AllProductList[Index].Description;
                    mLabel1.color = Color.white;
                }

                // 顯示 UI
                m_grid.repositionNow = true;
            }
        }

        public void OnBuyClick(GameObject Sender)
		{
            if (null == Sender) return;
        }
    }
}
