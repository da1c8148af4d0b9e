/*
 * Drives a tabbed store screen in which each tab button under tabRoot selects the pageRoot child
 * with the same name. init must be called first: it caches three page roots, wires the tabs and
 * close button, and shows page "1". The item and machine store pages are created the first time
 * their tabs are clicked, into page roots 1 and 2.
 */
using UnityEngine;
using Public;
using System;

namespace Game02
{
    public class JSNewGame02Mgr : MonoBehaviour
    {
        public GameObject tabRoot;
        public GameObject pageRoot;
        public GameObject divide;
        public GameObject btnClose;
        public UIScrollBar pageScrollbar;

        public GameObject NewItemStorePagePrefab;
        public GameObject NewMachineStorePagePrefab;

        private UIPanel pagePanel;
        private Vector3 originalPos = new Vector3(0, 0);
        private Vector3 panelPos = new Vector3(640, -400);
        /// <summary>
        /// Unselected tab labels are white at alpha 151 of 255, about 59% opacity.
        /// </summary>
        private Color32 unselectTabColor = new Color32(255, 255, 255, 151);

        [HideInInspector]
        public JSNewItemStorePage newItemStorePage;
        [HideInInspector]
        public JSNewMachineStorePage newMachineStorePage;
        [HideInInspector]
        public Transform[] pageRootTrans;
        [HideInInspector]
        public Game02 game02Ref;

        public void init(Game02 game02ref)
        {
            game02Ref = game02ref;

            // Page roots are looked up as Pages/1 to Pages/3 under this object, so index i holds
            // Pages/(i+1). AppIAPMgr places the Google page in index 0.
            pageRootTrans = new Transform[3];
            for (int i = 0; i < pageRootTrans.Length; ++i)
            {
                GameObject obj = gameObject.transform.Find("Pages/" + (i + 1).ToString()).gameObject;

                if (obj != null)
                {
                    pageRootTrans[i] = obj.transform;
                }
            }

            UIEventListener.Get(btnClose).onClick = onClickBack;

            // init classic tab
            for (int i = 0; i < tabRoot.transform.childCount; ++i)
            {
                UIEventListener.Get(tabRoot.transform.GetChild(i).gameObject).onClick = onClickTab;
                // The tab named "6" is hidden, and the grid is asked to reposition so the
                // remaining tabs close up.
                if (tabRoot.transform.GetChild(i).name.Equals("6"))
                    tabRoot.transform.GetChild(i).gameObject.SetActive(false);
                tabRoot.GetComponent<UIGrid>().repositionNow = true;
            }

            pagePanel = NGUITools.FindInParents<UIPanel>(pageRoot.transform);

            ShowPage("1");
        }

        void Update()
        {
        }

        /// <summary>
        /// Shows only the page whose name equals pageName and resets every page to the origin. The
        /// matching tab gets sprite "tab_1" and a white label, and the others get "tab_2" and the
        /// faded color. The page panel is then returned to its start position, with zero clip
        /// offset and the scrollbar at 0.
        /// </summary>
        private void ShowPage(string pageName)
        {
            for (int i = 0; i < pageRoot.transform.childCount; ++i)
            {
                Transform t = pageRoot.transform.GetChild(i);
                t.gameObject.SetActive(t.gameObject.name.Equals(pageName));

                t.localPosition = originalPos;
            }

            for (int i = 0; i < tabRoot.transform.childCount; ++i)
            {
                Transform t = tabRoot.transform.GetChild(i);
                if (t.gameObject.name.Equals(pageName))
                {
                    t.gameObject.GetComponent<UISprite>().spriteName = "tab_1";
                    t.GetChild(0).GetComponent<UILabel>().color = Color.white;
                }
                else
                {
                    t.gameObject.GetComponent<UISprite>().spriteName = "tab_2";
                    t.GetChild(0).GetComponent<UILabel>().color = unselectTabColor;
                }
            }

            pagePanel.transform.localPosition = panelPos;
            pagePanel.clipOffset = Vector2.zero;
            pageScrollbar.value = 0;
        }

        private void onClickTab(GameObject go)
        {
            ShowPage(go.name);
            if (go.name == "2")
            {
                // The store page is opened only while its field is null, so later clicks reuse the
                // same page.
                if (newItemStorePage == null)
                {
                    newItemStorePage = game02Ref.OpenPage<JSNewItemStorePage>(NewItemStorePagePrefab, pageRootTrans[1]);
                }
            }
            else if (go.name == "3")
            {
                if (newMachineStorePage == null)
                {
                    newMachineStorePage = game02Ref.OpenPage<JSNewMachineStorePage>(NewMachineStorePagePrefab, pageRootTrans[2]);
                }
            }
        }

        private void onClickBack(GameObject go)
        {
            XMain.instance.lobby.basicInfo.onClickBack(null);
        }
    }
}
