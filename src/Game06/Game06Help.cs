/*
 * Runs a paged help panel made of a scroll grid whose children are pages, one tab sprite per page,
 * left and right buttons that wrap around, and a close button. Start wires the click handlers and
 * centers the first page. Whenever the center-on-child component settles, onCentered highlights
 * the matching tab, starts loading that page and clears the others. Each grid child's name, parsed
 * as an integer, is used as both its tab index and its child index.
 */
using UnityEngine;
using Public;

namespace Game06
{
    public class Game06Help : MonoBehaviour
    {
        public UISprite[] tabs;
        public UIGrid grid;
        public UICenterOnChild center;
        public GameObject btnLeft;
        public GameObject btnRight;
        public GameObject btnClose;
        public GameObject prefabItem;
        public UITexture mask;
        public AudioClip[] Sounds;

        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;

        void Start()
        {
            if (center != null)
            {
                center.onCenter = onCentered; //滾動到中間就自動加載顯示數據  
            }

            if (btnLeft != null)
            {
                UIEventListener.Get(btnLeft).onClick = clickLeft;
            }

            if (btnRight != null)
            {
                UIEventListener.Get(btnRight).onClick = clickRight;
            }

            if (btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = clickClose;
            }

            // Without a grid the tabs are left unwired and nothing is centered; the buttons above
            // stay wired, but their handlers return early.
            if (grid == null)
            {
                return;
            }
            for (int i = 0; i < tabs.Length; ++i)
            {
                // Tab 0 starts highlighted to match the first page, which is centered below.
                tabs[i].spriteName = i == 0 ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
            }

            // Asks the grid to lay out its children before CenterOn picks the first one.
            grid.repositionNow = true;

            if (grid.transform.childCount > 0)
            {
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (mask != null)
            {
                mask.mainTexture = XMain.instance.blackTexture;
            }

            // Moves two labels on the first two pages to set positions. Both paths must exist, or
            // Find returns null and reading .gameObject throws.
            GameObject word01 = transform.Find("Scroll View/Grid/01/ShowCardsBtn_N").gameObject;
            word01.transform.localPosition = new Vector3(-37, 30);
            GameObject word02 = transform.Find("Scroll View/Grid/02/ShowCardsBtn_B").gameObject;
            word02.transform.localPosition = new Vector3(-2, 17);
        }

        void Update()
        {
            
        }

        void OnDestroy()
        {
            // Clears each page that has a tab, then unloads assets that are no longer referenced,
            // so loaded page content is released when the panel goes.
            for (int i = 0; i < tabs.Length; i++)
            {
                if (i < grid.transform.childCount)
                {
                    GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                    if (item != null)
                    {
                        item.Clear();
                    }
                }
            }
            Resources.UnloadUnusedAssets();
        }

        //自動居中完成后執行  
        private void onCentered(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(go.name, out index))
            {
                return;
            }

            // With index 2, tab 2 gets tab01 and page 2 starts loading while every other page is
            // cleared; UnloadUnusedAssets then frees what the cleared pages held.
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = i == index ? "tab01" : "tab00";
                if (i < grid.transform.childCount)
                {
                    GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                    if (item != null)
                    {
                        if (i == index)
                        {
                            item.StartLoading();
                        }
                        else
                        {
                            item.Clear();
                        }
                    }
                }
            }

            Resources.UnloadUnusedAssets();
        }

        private void clickTab(GameObject go)
        {
            // The sound plays before the checks, so it sounds even when no page changes.
            SoundPlayer.PlaySound(Sounds[0]);

            if (center == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            for (int i = 0; i < tabs.Length; i++)
            {
                // Finds the clicked tab by comparing GameObjects and centers the page at the same
                // index; onCentered then does the loading.
                if (tabs[i].gameObject == go)
                {
                    if (i < grid.transform.childCount)
                    {
                        center.CenterOn(grid.transform.GetChild(i));
                    }
                    break;
                }
            }
        }

        private void clickLeft(GameObject go)
        {
            SoundPlayer.PlaySound(Sounds[0]);

            if (center == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            GameObject obj = center.centeredObject;
            if (obj == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(obj.name, out index))
            {
                return;
            }

            // Steps back one page, wrapping from 0 to the last tab: with 3 tabs, index 0 becomes
            // 2. The range checks below drop indexes that have no tab or no grid child.
            int i = index - 1;
            if (i < 0)
            {
                i = tabs.Length - 1;
            }
            if (i >= tabs.Length || i < 0)
            {
                return;
            }
            if (i >= grid.transform.childCount || i < 0)
            {
                return;
            }
            center.CenterOn(grid.transform.GetChild(i));

            // The callback runs only after a page has been centered.
            if (onClickLeft != null)
            {
                onClickLeft(go);
            }
        }

        private void clickRight(GameObject go)
        {
            SoundPlayer.PlaySound(Sounds[0]);

            if (center == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            GameObject obj = center.centeredObject;
            if (obj == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(obj.name, out index))
            {
                return;
            }

            // Steps forward one page, wrapping past the last tab to 0: with 3 tabs, index 2
            // becomes 0.
            int i = index + 1;
            if (i >= tabs.Length)
            {
                i = 0;
            }
            if (i >= tabs.Length || i < 0)
            {
                return;
            }
            if (i >= grid.transform.childCount || i < 0)
            {
                return;
            }
            center.CenterOn(grid.transform.GetChild(i));

            if (onClickRight != null)
            {
                onClickRight(go);
            }
        }

        public void clickClose(GameObject go)
        {
            SoundPlayer.PlaySound(Sounds[1]);

            if (onClickClose != null)
            {
                onClickClose(go);
            }
            // Unity's Destroy takes effect at the end of the frame, so gameObject is still a valid
            // reference for BundleLoader.Delete on the next line.
            Destroy(gameObject);
            BundleLoader.Delete(gameObject);
        }
    }
}
