/*
 * Runs a paged help screen. Start creates one page under the grid per tab, names each by its
 * two-digit index, and centers the first. Tabs and the left and right arrows all end in
 * UICenterOnChild centering a page; its onCenter callback then highlights the matching tab, starts
 * loading that page's image, clears the others and unloads unused assets. Page lookups rely on
 * each page name parsing back to its index and on child order matching tab order. Closing runs the
 * optional close callback and destroys the screen.
 */
using UnityEngine;
using Utility;


namespace Public
{
    public class GameHelp : MonoBehaviour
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
        /// Optional callbacks, run after the built-in arrow and close handling has done its work.
        /// </summary>
        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;

        void Start ()
        {
            // Each hookup is skipped when its reference is unset.
            if (center != null)
            {
                center.onCenter = onCentered;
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

            // Without a grid no pages are built and the tabs get neither sprites nor click
            // handlers.
            if (grid == null)
            {
                return;
            }

            for(int i = 0; i < tabs.Length; i ++)
            {
                // "tab01" marks the selected tab and "tab00" the others, with the first tab
                // selected initially.
                tabs[i].spriteName = (i == 0) ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
                
                //add prefab
                GameObject g = Instantiate(prefabItem) as GameObject;
                if (g == null)
                {
                    continue;
                }

                g.transform.parent = grid.transform;
                g.transform.localScale = Vector3.one;
                g.transform.localPosition = Vector3.zero;

                // Names "00", "01" and so on are parsed back to indices by onCentered, clickLeft
                // and clickRight, so they must stay numeric.
                g.name = i.ToString("D2");
            }
            // Asks the grid to lay out the new pages, then centers the first one, which triggers
            // onCentered for it.
            grid.repositionNow = true;
            if(grid.transform.childCount > 0)
            {
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (mask != null)
            {
                mask.mainTexture = XMain.instance.blackTexture;
            }
        }

        void Update ()
        {
        }

        void OnDestroy()
        {
            // Clears each page's texture before unloading so those textures are no longer
            // referenced by the pages.
            for (int i = 0; i < tabs.Length; i++)
            {
                if (i >= grid.transform.childCount)
                {
                    continue;
                }

                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null)
                {
                    continue;
                }

                item.Clear();
            }

            Resources.UnloadUnusedAssets();
        }

        void onCentered(GameObject go)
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
            // Centered objects whose names are not numbers are ignored.
            if (!int.TryParse(go.name, out index))
            {
                return;
            }

            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = ( i == index) ? "tab01" : "tab00";

                if (i >= grid.transform.childCount)
                {
                    continue;
                }

                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null)
                {
                    continue;
                }

                // Only the centered page loads; the others drop their texture unless they are
                // still loading.
                if (i == index)
                {
                    item.StartLoading();
                }
                else
                {
                    item.Clear();
                }
            }

            Resources.UnloadUnusedAssets();
        }

        void clickTab(GameObject go)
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
                // Centers the page whose index matches the clicked tab, if such a page exists.
                if (tabs[i].gameObject == go && i < grid.transform.childCount)
                {
                    center.CenterOn(grid.transform.GetChild(i));
                    break;
                }
            }
        }

        void clickLeft(GameObject go)
        {
            if (center == null)
            {
                return;
            }

            if (grid == null)
            {
                return;
            }

            GameObject current = center.centeredObject;

            if (current == null)
            {
                return;
            }

            int index;
            if (!int.TryParse(current.name, out index))
            {
                return;
            }

            // Left wraps around; e.g. with 4 tabs, page 0 goes to page 3.
            int index2 = index - 1;
            if (index2 < 0)
            {
                index2 = tabs.Length - 1;
            }
            // With an empty tab array index2 becomes -1 and the method returns; the next check
            // skips tabs that have no page.
            if( index2 >= tabs.Length || index2 < 0)
            {
                return;
            }

            if (index2 >= grid.transform.childCount || index2 < 0)
            {
                return;
            }
            center.CenterOn(grid.transform.GetChild(index2));

            if (onClickLeft != null)
            {
                onClickLeft(go);
            }
        }

        void clickRight(GameObject go)
        {
            if(center == null)
            {
                return;
            }

            if (grid == null)
            {
                return;
            }

			GameObject current = center.centeredObject;

			if (current == null)
			{
				return;
			}

			int index;
			if (!int.TryParse(current.name, out index))
			{
				return;
			}

			// Right wraps from the last page back to page 0.
			int index2 = index + 1;
			if (index2 >= tabs.Length)
			{
				index2 = 0;
			}
			if( index2 >= tabs.Length || index2 < 0)
			{
				return;
			}

			if (index2 >= grid.transform.childCount || index2 < 0)
			{
				return;
			}
			center.CenterOn(grid.transform.GetChild(index2));

			if (onClickRight != null)
			{
				onClickRight(go);
			}
		}

		public void clickClose(GameObject go)
		{
			if (onClickClose != null)
            {
                // The callback runs before the object is destroyed and passed to
                // BundleLoader.Delete.
                onClickClose(go);
            }

            Destroy(this.gameObject);
            BundleLoader.Delete(this.gameObject);
        }
    }
}
