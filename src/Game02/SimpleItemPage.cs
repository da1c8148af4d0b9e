/*
 * Shows the player's inventory as a grid of card slots and reports a clicked card through
 * onClickItemHandler with its sprite code and held count. Content comes from Lobby.ItemPanel,
 * pulled in full by Show and pushed by the panel's refresh and add events, which init subscribes
 * to once. A slot sprite named "card" marks an empty slot that AddItem may reuse; when no slot is
 * free, AddItem creates a new unit from prefabItem.
 */
using Lobby;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game02
{
    public class SimpleItemPage : MonoBehaviour
    {
        public UIGrid itemGrid;
        public GameObject prefabItem;
        private bool initialized;
        [field: HideInInspector]
        public event Action<string, int> onClickItemHandler;

        private void Start()
        {
            init();
        }

        private void OnDestroy()
        {
            Lobby.ItemPanel.onRefreshItemHandler -= new Action<List<int>, List<int>>(refresh);
            Lobby.ItemPanel.onAddItemHandler -= new Action<int, int>(AddItem);
            this.onClickItemHandler = null;
        }

        /// <summary>
        /// Guarded so that Start and Show can both call it; Show may run before Start when the
        /// object starts inactive. It subscribes to the panel events and resets every slot sprite
        /// to "card".
        /// </summary>
        private void init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            Lobby.ItemPanel.onRefreshItemHandler += new Action<List<int>, List<int>>(refresh);
            Lobby.ItemPanel.onAddItemHandler += new Action<int, int>(AddItem);
            Game02 game = UnityEngine.Object.FindObjectOfType<Game02>();
            UIAtlas atlas = (!(game != null)) ? null : game.AltasCardIcons;
            foreach (Transform transform in this.itemGrid.transform)
            {
                foreach (Transform transform2 in transform.gameObject.transform)
                {
                    UISprite component = transform2.gameObject.GetComponent<UISprite>();
                    component.atlas = atlas;
                    component.spriteName = "card";
                }
            }
        }

        public void Show()
        {
            this.init();
            NGUITools.SetActive(this.gameObject, true);
            this.refresh(Lobby.ItemPanel.ItemIndexes, Lobby.ItemPanel.ItemNumbers);
        }
        public void close()
        {
            NGUITools.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// Pairs each index with the number at the same position, so itemNumbers must be at least
        /// as long as itemIndexes.
        /// </summary>
        private void refresh(List<int> itemIndexes, List<int> itemNumbers)
        {
            this.clearFromUI();
            for (int i = 0; i < itemIndexes.Count; i++)
            {
                this.AddItem(itemIndexes[i], itemNumbers[i]);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored. The scan picks the first unit with a sprite that already
        /// shows this code or is empty ("card"). Any later sprite with the same code is reset and
        /// hidden, so a card appears only once. The click listener is attached only when the chosen
        /// slot was empty or newly created. Every sprite of the chosen unit then gets the code, the
        /// item name as its object name, and the count in its child labels.
        /// </summary>
        private void AddItem(int index, int number)
        {
            ItemInfo itemInfo = ItemInfo.getItemInfo(index);
            if (itemInfo == null)
            {
                return;
            }
            string code = itemInfo.code;
            bool flag = false;
            GameObject gameObject = null;
            foreach (Transform transform in this.itemGrid.transform)
            {
                foreach (Transform transform2 in transform.gameObject.transform)
                {
                    UISprite component = transform2.gameObject.GetComponent<UISprite>();
                    if (gameObject != null && component != null && component.spriteName == code)
                    {
                        component.spriteName = "card";
                        component.gameObject.SetActive(false);
                    }
                    if (gameObject == null && component != null && (component.spriteName == code || component.spriteName.Equals("card")))
                    {
                        gameObject = transform.gameObject;
                        flag = component.spriteName.Equals("card");
                    }
                }
            }
            if (gameObject == null)
            {
                flag = true;
                gameObject = (UnityEngine.Object.Instantiate(this.prefabItem) as GameObject);
                gameObject.transform.parent = this.itemGrid.transform;
                gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            foreach (Transform transform3 in gameObject.gameObject.transform)
            {
                UISprite component2 = transform3.gameObject.GetComponent<UISprite>();
				
                Game02 game = UnityEngine.Object.FindObjectOfType<Game02>();
                component2.atlas = ((!(game != null)) ? null : game.AltasCardIcons);
                component2.spriteName = code;
                component2.name = itemInfo.itemName;
                if (flag)
                {
                    UIEventListener.Get(component2.gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickItem);
                }
                foreach (Transform transform4 in component2.gameObject.transform)
                {
                    UILabel component3 = transform4.GetComponent<UILabel>();
                    component3.text = number.ToString();
                }
                component2.gameObject.SetActive(true);
            }
            this.itemGrid.Reposition();
        }

        /// <summary>
        /// Units not named ItemUnit are kept and reset to empty "card" slots. ItemUnit units are
        /// destroyed, and their sprite names are set to the empty string first. Unity destroys
        /// objects at the end of the frame, so AddItem in the same refresh still sees them, and
        /// only the empty name keeps it from matching them as free or same-code slots.
        /// </summary>
        public void clearFromUI()
        {
            foreach (Transform transform in this.itemGrid.transform)
            {
                bool flag = !transform.gameObject.name.Equals("ItemUnit");
                foreach (Transform transform2 in transform.gameObject.transform)
                {
                    UISprite component = transform2.gameObject.GetComponent<UISprite>();
                    if (!(component == null))
                    {
                        component.gameObject.SetActive(false);
                        if (flag)
                        {
                            component.spriteName = "card";
                        }
                        else
                        {
                            component.spriteName = string.Empty;
                            UnityEngine.Object.Destroy(transform.gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores slots with an empty sprite name; otherwise it looks up the held count by the
        /// sprite's item index and passes both to the subscribers.
        /// </summary>
        private void onClickItem(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            UISprite component = go.GetComponent<UISprite>();
            if (component == null)
            {
                return;
            }
            if (component.spriteName.Equals(string.Empty))
            {
                return;
            }
            int itemIndex = Lobby.ItemInfo.getItemIndex(component.spriteName);
            int itemNumber = Lobby.ItemPanel.getItemNumber(itemIndex);
            if (this.onClickItemHandler != null)
            {
                this.onClickItemHandler(component.spriteName, itemNumber);
            }
        }
    }
}
