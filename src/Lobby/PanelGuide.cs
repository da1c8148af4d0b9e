/*
 * Runs a guide window with tabs and matching pages, where each tab's object name must equal the
 * name of the page it shows. Start localizes two labels on page "2", wires the close button and
 * every tab, hides tab "6", and opens page "1". onClickTab then switches pages by name through
 * ShowPage, which also resets the scroll panel to its start. The close button hands control back
 * to the launch bar's switchGuide with null.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
    public class PanelGuide : MonoBehaviour
    {

        public GameObject tabRoot;
        public GameObject pageRoot;
        public GameObject pageFreeRoot;
        public GameObject divide;
        public GameObject btnClose;
        public UIScrollBar pageScrollbar;
        public GameObject tabStorePoint;
        public UIScrollView tabScrollVew;

        private UIPanel pagePanel;
        private Vector3 originalPos = new Vector3(0, 0);
        /// <summary>
        /// Local position the page panel is moved back to on every page switch.
        /// </summary>
        private Vector3 panelPos = new Vector3(640, -400);
        /// <summary>
        /// Alpha 151 of 255 dims unselected tab labels to about 60% opacity.
        /// </summary>
        private Color32 unselectTabColor = new Color32(255, 255, 255, 151);

        // Use this for initialization
        void Start()
        {

            // Page "2" must hold UILabel children at Chat and Channel for these lookups.
            pageRoot.transform.Find("2/Chat").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25049);
            pageRoot.transform.Find("2/Channel").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25051);

            UIEventListener.Get(btnClose).onClick = onClickBack;

            for (int i = 0; i < tabRoot.transform.childCount; i++)
            {
                UIEventListener.Get(tabRoot.transform.GetChild(i).gameObject).onClick = onClickTab;
                // 不需要存储物品，禁用名为 "6" 的标签
                if (tabRoot.transform.GetChild(i).name.Equals("6"))
                {
                    tabRoot.transform.GetChild(i).gameObject.SetActive(false);
                }
                tabRoot.GetComponent<UIGrid>().repositionNow = true;
            }
            // The panel that clips the pages is found once here. ShowPage moves it and resets its
            // clip.
            pagePanel = NGUITools.FindInParents<UIPanel>(pageRoot.transform);

            ShowPage("1");

            // 要重新初始化存储物品的显示 UI
            if (pageRoot.transform.childCount >= 8 && pageRoot.transform.GetChild(7).transform.childCount >= 4)
            {
                pageRoot.transform.GetChild(7).transform.GetChild(1).gameObject.SetActive(true);
                pageRoot.transform.GetChild(7).transform.GetChild(2).gameObject.SetActive(false);
                pageRoot.transform.GetChild(7).transform.GetChild(3).gameObject.SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void ShowPage(string pageName)
        {
            for (int i = 0; i < pageRoot.transform.childCount; i++)
            {
                Transform iTrans = pageRoot.transform.GetChild(i);
                // Only the child named like the tab stays active. A name with no match hides every
                // page.
                iTrans.gameObject.SetActive(iTrans.gameObject.name.Equals(pageName));
                iTrans.localPosition = originalPos;

            }

            for (int i = 0; i < tabRoot.transform.childCount; i++)
            {
                Transform iTrans = tabRoot.transform.GetChild(i);
                if (iTrans.gameObject.name.Equals(pageName))
                {
                    iTrans.gameObject.GetComponent<UISprite>().spriteName = "tab_1";
                    // Each tab's first child must be its UILabel.
                    iTrans.GetChild(0).GetComponent<UILabel>().color = Color.white;
                }
                else
                {
                    iTrans.gameObject.GetComponent<UISprite>().spriteName = "tab_2";
                    iTrans.GetChild(0).GetComponent<UILabel>().color = unselectTabColor;
                }

            }
            // Moving the panel back and zeroing its clip offset and scrollbar makes every page
            // start from the top, wherever the last page was scrolled.
            pagePanel.transform.localPosition = panelPos;
            pagePanel.clipOffset = Vector2.zero;
            pageScrollbar.value = 0;
        }

        private void onClickTab(GameObject go)
        {
            ShowPage(go.name);
        }

        private void onClickBack(GameObject go)
        {
            XMain.instance.lobby.launchBar.switchGuide(null);
        }

    }
}
