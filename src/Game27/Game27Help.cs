/*
 * Drives a paged help panel: a grid of pages centred one at a time by a UICenterOnChild, with tab
 * sprites, left and right arrows and a close button. Start wires the click handlers and the
 * centring callback, centres the first page, then resizes and moves the scroll view, pages, tabs
 * and buttons to fixed values. Pages are matched to tabs by index, and their object names must
 * parse as integers because onCentered and the arrow handlers read the page index from the name.
 * When a page with a numeric name is centred, its GameHelpItem starts loading and the other pages'
 * items are cleared.
 */
using UnityEngine;

namespace Game27
{
    public class Game27Help : MonoBehaviour
    {
        public UISprite[] tabs;
        public UIGrid grid;
        public UICenterOnChild center;
        public GameObject btnLeft;
        public GameObject btnRight;
        public GameObject btnClose;
        public GameObject prefabItem;

        public UITexture mask;

        /// <summary>
        /// Optional callbacks run after the matching handler has acted; the arrow callbacks fire
        /// only when a page was actually centred.
        /// </summary>
        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;

        protected virtual void Start()
        {
            if(center != null)
            {
                // Without this hookup the tabs would not follow swipes and page content would
                // never start loading.
                center.onCenter = onCentered;
            }
            if(btnLeft != null)
            {
                UIEventListener.Get(btnLeft).onClick = clickLeft;
            }
            if(btnRight != null)
            {
                UIEventListener.Get(btnRight).onClick = clickRight;
            }
            if(btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = clickClose;
            }
            // Everything below assumes a grid; without one the tabs are left unwired and the
            // layout is not changed.
            if(grid == null)
            {
                return;
            }
            // Tab 0 starts highlighted to match the first page, which is centred below.
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = i == 0 ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
            }
            grid.repositionNow = true;
            if (grid.transform.childCount > 0)
            {
                // Centring on the first child selects page 0 when the panel opens.
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (mask != null)
            {
                mask.mainTexture = XMain.instance.blackTexture;
            }

            // 更改遮罩高度
            UIPanel panel = gameObject.transform.FindChild("Scroll View").GetComponent<UIPanel>();
            // baseClipRegion holds centre x, centre y, width and height, and only the height is
            // changed. The value 607 is reused for the grid cell height, the page colliders and
            // sprites, the third page's title and the background, so these must change together.
            panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y, panel.baseClipRegion.z, 607);
            panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, -56, 0);

            // 更改内容高度
            UIGrid contentGrid = gameObject.transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
            contentGrid.cellHeight = 607;
            for (int i = 0; i < 3; i++)
            {
                // Pages are named "00", "01" and "02"; these names parse to 0, 1 and 2, the
                // indexes that onCentered and the arrow handlers rely on.
                BoxCollider comp = gameObject.transform.FindChild("Scroll View/Grid/0" + i).GetComponent<BoxCollider>();
                if (comp != null)
                    comp.size = new Vector3(comp.size.x, 607, 0);
                UISprite sprite = gameObject.transform.FindChild("Scroll View/Grid/0" + i).GetComponent<UISprite>();
                if (sprite != null)
                    sprite.height = 607;
            }

            // 第三页高度更改
            UISprite spriteDHS = gameObject.transform.FindChild("Scroll View/Grid/02/title").GetComponent<UISprite>();
            if (spriteDHS != null)
            {
                spriteDHS.width = 900;
                spriteDHS.height = 607;
                spriteDHS.transform.localPosition = Vector3.zero;
            }
            Transform transDHSContent = gameObject.transform.FindChild("Scroll View/Grid/02/contents").GetComponent<Transform>();
            if (transDHSContent != null)
            {
                transDHSContent.localPosition = new Vector3(0, 60, 0);
            }
            Transform transDHSButton = gameObject.transform.FindChild("Scroll View/Grid/02/buttons").GetComponent<Transform>();
            if (transDHSButton != null)
            {
                transDHSButton.localPosition = new Vector3(0, -45, 0);
            }

            // 更改底图
            UISprite spriteBg = gameObject.transform.FindChild("bg").GetComponent<UISprite>();
            spriteBg.height = 607;
            spriteBg.transform.localPosition = new Vector3(0, -56, 0);

            // Tabs keep their horizontal spacing and are moved onto a shared row at y = -347.
            for (int i = 0; i < tabs.Length; i++){
                tabs[i].transform.localPosition = new Vector3(tabs[i].transform.localPosition.x, -347, 0);
            }

            btnLeft.transform.localPosition = new Vector3(btnLeft.transform.localPosition.x, -60, 0);
            btnRight.transform.localPosition = new Vector3(btnRight.transform.localPosition.x, -60, 0);
            btnClose.transform.localPosition = new Vector3(434, btnClose.transform.localPosition.y, 0);
        }

        private void Update()
        {

        }
        private void OnDestroy()
        {
            // Releases each page item that has a matching tab, then asks Unity to unload assets
            // that are no longer referenced.
            for (int i = 0; i < tabs.Length; i++)
            {
                if (i >= grid.transform.childCount)
                    continue;
                Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                if (item == null)
                    continue;
                item.Clear();
            }
            Resources.UnloadUnusedAssets();
        }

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
            // The page index comes from the page's object name; a name that is not a number leaves
            // the tabs and the loading unchanged.
            if (!int.TryParse(go.name, out index))
            {
                return;
            }
            for (int i = 0; i < tabs.Length; i++)
            {
                // Example: with three tabs and page "01" centred, tab 1 gets tab01 and tabs 0 and
                // 2 get tab00, page 1 starts loading, and pages 0 and 2 are cleared, so only the
                // centred page is loading.
                tabs[i].spriteName = i == index ? "tab01" : "tab00";
                if (i >= grid.transform.childCount)
                    continue;
                Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                if (item == null)
                    continue;
                
                if (i == index)
                {
                    item.StartLoading();
                }
                else
                {
                    item.Clear();
                }
            }
            // Runs after the loop so that unreferenced assets left by the cleared pages can be
            // unloaded.
            Resources.UnloadUnusedAssets();
        }

        private void clickTab(GameObject go)
        {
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
                // The tab's index selects the page, and the childCount check skips tabs that have
                // no matching page.
                if (tabs[i].gameObject == go && i < grid.transform.childCount)
                {
                   center.CenterOn(grid.transform.GetChild(i));
                   break;
                }
            }
        }

        private void clickLeft(GameObject go)
        {
            if (center == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            GameObject centeredObject = center.centeredObject;
            if (centeredObject == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(centeredObject.name, out index))
            {
                return;
            }
            // Wraps around: from page 0 with three tabs, next becomes 2.
            int next = index - 1;
            if (next < 0)
            {
                next = tabs.Length - 1;
            }
            if (next >= tabs.Length || next < 0)
            {
                return;
            }
            // If there are fewer pages than tabs, the wrapped index can have no page; then nothing
            // is centred and onClickLeft is not called.
            if (next >= grid.transform.childCount || next < 0)
            {
                return;
            }
            center.CenterOn(grid.transform.GetChild(next));
            if (onClickLeft != null)
            {
                onClickLeft(go);
            }
        }

        private void clickRight(GameObject go)
        {
            if (center == null)
            {
                return;
            }
            if (grid == null)
            {
                return;
            }
            GameObject centeredObject = center.centeredObject;
            if (centeredObject == null)
            {
                return;
            }
            int index;
            if (!int.TryParse(centeredObject.name, out index))
            {
                return;
            }
            // Wraps around: from page 2 with three tabs, next is 3 and becomes 0.
            int next = index + 1;
            if (next >= tabs.Length)
            {
                next = 0;
            }
            if (next >= tabs.Length || next < 0)
            {
                return;
            }
            if (next >= grid.transform.childCount || next < 0)
            {
                return;
            }
            center.CenterOn(grid.transform.GetChild(next));
            if (onClickRight != null)
            {
                onClickRight(go);
            }
        }

        /// <summary>
        /// Public so that other code can close the panel, and the callback runs first. Unity's
        /// Destroy takes effect at the end of the frame, so gameObject can still be passed to
        /// BundleLoader.Delete.
        /// </summary>
        public void clickClose(GameObject go)
        {
            if (onClickClose != null)
            {
                onClickClose(go);
            }
            Destroy(gameObject);
            Public.BundleLoader.Delete(gameObject);
        }
    }
}
