/*
 * Keeps the player's item inventory as two parallel static lists of item index and count, and
 * shows it as a grid of card sprites on the lobby's item panel. The static addItem, removeItem and
 * removeItemUsing methods change the lists. They then find the panel through
 * XMain.instance.lobby.panelItems and either rebuild the grid or add one row, raising the matching
 * static event. Clicking a card opens showCard, where onClickUse and doClickUse send a request,
 * ask for a target player name, or store the card code in currentUsePostfix. UseDockCard later
 * appends that stored card's index to an outgoing message and clears it, so a card is only
 * attached after doClickUse has stored it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Utility;

namespace Lobby
{
    public class ItemPanel : MonoBehaviour
    {
        public PanelShowCard showCard;
        public GameObject panelEnd;
        public GameObject itemSelect;
        public UIGrid itemGrid;
        /// <summary>
        /// When true, clicking a card reports its code and held count through
        /// OpenTradeCardCountInput instead of opening the card view.
        /// </summary>
        [HideInInspector]
        public bool m_bInTrade = false;
        /// <summary>
        /// Raised from onClickItem with the card's sprite code and held count, only while
        /// m_bInTrade is set.
        /// </summary>
        public event Action<string, int> OpenTradeCardCountInput;

        public GameObject prefabItem;
        /// <summary>
        /// Parallel lists where itemNumbers[i] is the count held of itemIndexes[i]. Entries are
        /// added and removed together so both keep the same length, and an entry whose count falls
        /// to zero or below is removed.
        /// </summary>
        private static List<int> itemIndexes = new List<int>();
        private static List<int> itemNumbers = new List<int>();
        
        /// <summary>
        /// Returns a new list built from the stored one, so callers can't change the inventory
        /// through it.
        /// </summary>
        public static List<int> ItemIndexes
        {
            get { return new List<int>(itemIndexes); }
        }

        public static List<int> ItemNumbers
        {
            get { return new List<int>(itemNumbers); }
        }

        /// <summary>
        /// Raised after a change that rebuilds the whole grid, with the index and count lists.
        /// onAddItemHandler is raised instead when one item is added or updated with a positive
        /// count.
        /// </summary>
        public static event Action<List<int>, List<int>> onRefreshItemHandler = null;
        public static event Action<int, int> onAddItemHandler = null;

        /// <summary>
        /// Resets all static state (inventory, pending card code and both event subscriptions). If
        /// the lobby's item panel still exists, it then calls refreshUI, which only clears the grid
        /// because the lists are already empty.
        /// </summary>
        public static void Destroy()
        {
            itemIndexes.Clear();
            itemNumbers.Clear();

            ResetCurrentUsePostfix();

            onRefreshItemHandler = null;
            onAddItemHandler = null;

            if (XMain.instance.lobby == null)
                return;

            GameObject panelItems = XMain.instance.lobby.panelItems;
            if (panelItems == null)
                return;

            ItemPanel itemPanel = panelItems.GetComponent<ItemPanel>();
            if (itemPanel == null)
                return;

            itemPanel.refreshUI();
        }

        /// <summary>
        /// Sets, rather than adds to, an item's count. An existing entry takes a_itemNumber and is
        /// removed if that is zero or less, and a new index is appended only when a_itemNumber is
        /// positive. Example: with index 7 held at 3, addItem(7, 5) makes it 5 and addItem(7, 0)
        /// removes it.
        /// </summary>
        public static void addItem(int a_itemIndex, int a_itemNumber)
        {
            if (itemIndexes.Contains(a_itemIndex))
            {
                for (int i = 0; i < itemIndexes.Count; i++)
                {
                    if (itemIndexes[i] == a_itemIndex)
                    {
                        itemNumbers[i] = a_itemNumber;
                        if (a_itemNumber <= 0)
                        {
                            itemIndexes.RemoveAt(i);
                            itemNumbers.RemoveAt(i);
                        }
                        break;
                    }
                }
            }
            else if (a_itemNumber > 0)
            {
                itemIndexes.Add(a_itemIndex);
                itemNumbers.Add(a_itemNumber);
            }

            // The lists are already updated at this point, so a missing lobby or panel only skips
            // the UI step.
            if (XMain.instance.lobby == null)
                return;

            GameObject panelItems = XMain.instance.lobby.panelItems;
            if (panelItems == null)
                return;

            ItemPanel itemPanel = panelItems.GetComponent<ItemPanel>();
            if (itemPanel == null)
                return;

            // A non-positive count may have removed an entry, so the whole grid is rebuilt. A
            // positive count only updates or adds that item's row.
            if (a_itemNumber <= 0)
            {
                itemPanel.refreshUI();
                if (onRefreshItemHandler != null)
                    onRefreshItemHandler(ItemIndexes, itemNumbers);
            }
            else
            {
                itemPanel.AddItemToUI(a_itemIndex, a_itemNumber);
                if (onAddItemHandler != null)
                    onAddItemHandler(a_itemIndex, a_itemNumber);
            }
        }

        /// <summary>
        /// A zero count takes the removal path of addItem.
        /// </summary>
        public static void removeItem(int a_itemIndex)
        {
            addItem(a_itemIndex, 0);
        }

        /// <summary>
        /// Lowers by one the count of the item whose code is stored in currentUsePostfix, removes
        /// the entry when it reaches zero, then rebuilds the grid. It returns early when the code
        /// maps to a negative index and leaves currentUsePostfix as it is.
        /// </summary>
        public static void removeItemUsing()
        {
            int itemIndex = ItemInfo.getItemIndex(currentUsePostfix);
            if (itemIndex < 0)
                return;

            for (int i = 0; i < itemIndexes.Count; i++)
            {
                if (itemIndexes[i] == itemIndex)
                {
                    itemNumbers[i]--;
                    if (itemNumbers[i] <= 0)
                    {
                        itemIndexes.RemoveAt(i);
                        itemNumbers.RemoveAt(i);
                    }
                }
            }

            if (XMain.instance.lobby == null)
                return;

            GameObject panelItems = XMain.instance.lobby.panelItems;
            if (panelItems == null)
                return;

            ItemPanel itemPanel = panelItems.GetComponent<ItemPanel>();
            if (itemPanel == null)
                return;

            itemPanel.refreshUI();
            if (onRefreshItemHandler != null)
                onRefreshItemHandler(ItemIndexes, ItemNumbers);
        }

        /// <summary>
        /// Returns 0 both for an item never held and for one that was removed.
        /// </summary>
        public static int getItemNumber(int a_itemIndex)
        {
            if (itemIndexes.Contains(a_itemIndex))
            {
                for (int i = 0; i < itemIndexes.Count; i++)
                {
                    if (itemIndexes[i] == a_itemIndex)
                    {
                        return itemNumbers[i];
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Sprite code of the card chosen in doClickUse and not yet attached to a message; null or
        /// empty means none is pending.
        /// </summary>
        private static string currentUsePostfix = null;
        /// <summary>
        /// Scratch queue that AddItemToUI refills on each call with every grid sprite already
        /// showing the item's code.
        /// </summary>
        Queue <UISprite> repeatCards = new Queue<UISprite>();
        void Start()
        {
        }

        /// <summary>
        /// Activates the panel with the card view and end panel hidden, and rebuilds the grid from
        /// the static lists.
        /// </summary>
        public void Show()
        {
            this.gameObject.SetActive(true);
            showCard.gameObject.SetActive(false);
            hideEndPanel();
            refreshUI();
        }

        /// <summary>
        /// Hides or removes the existing rows through clearFromUI, then adds one row per held item
        /// in list order.
        /// </summary>
        void refreshUI()
        {
            clearFromUI();
            for (int i = 0; i < itemIndexes.Count; i++)
            {
                AddItemToUI(itemIndexes[i], itemNumbers[i]);
            }
        }

        void Update()
        {

        }

        void ClearUI()
        {
            foreach (Transform child in itemGrid.transform)
            {
                Destroy(child.gameObject);
            }
        }
        
        /// <summary>
        /// Reuses the first row holding a sprite that already shows this item's code or is an empty
        /// "card" slot, and instantiates a row from prefabItem when none is found. Every sprite in
        /// that row then gets the item's code and is named after its description. Each child label
        /// of a sprite shows the count.
        /// </summary>
        public void AddItemToUI(int index, int number)
        {
            ItemInfo itemInfo = ItemInfo.getItemInfo(index);
            if (itemInfo == null)
                return;
            string code = itemInfo.code;
            GameObject row = null;

            repeatCards.Clear();
            foreach (Transform child in itemGrid.transform)
            {
                foreach (Transform child2 in child.gameObject.transform)
                {
                    UISprite uis = child2.gameObject.GetComponent<UISprite>();
                    if (uis==null)
                    {
                        continue;
                    }
                    bool isthisCard = uis.spriteName.Equals(code);
                    if(isthisCard){
                        repeatCards.Enqueue(uis);
                    }
                    if (row != null)
                    {//如果重复卡片超过一个，把多余的去掉
                        continue;
                    }
                    // A sprite named "card" is an empty slot, the state clearFromUI and the
                    // duplicate cleanup below leave it in.
                    bool isEmptyCard=uis.spriteName.Equals("card");
                    if(row == null && (isthisCard||isEmptyCard) )
                    {
                        row = child.gameObject;
                    }
                }
            }
            // Keeps the first sprite found with this code and resets every other one to a hidden
            // empty slot. Example: three matches leave one showing.
            if (repeatCards.Count > 1)
            {
                repeatCards.Dequeue();
                while (repeatCards.Count > 0)
                {
                    UISprite uis = repeatCards.Dequeue();
                    uis.spriteName = "card";
                    uis.gameObject.SetActive(false);
                }
            }

            if (row == null)
            {
                row = (Instantiate(prefabItem) as GameObject);
                // The new row is parented to the grid with zero local position and unit scale
                // before its sprites are filled in.
                row.transform.parent = itemGrid.transform;
                row.transform.localPosition = new Vector3(0, 0, 0);
                row.transform.localScale = new Vector3(1, 1, 1);
            }

            foreach (Transform child2 in row.transform)
            {
                UISprite uis = child2.gameObject.GetComponent<UISprite>();
                uis.spriteName = code;
                uis.name = itemInfo.description;
                // The click handler is assigned only when none is set, so a handler already on a
                // reused sprite is kept.
                if (UIEventListener.Get(uis.gameObject).onClick == null)
                    UIEventListener.Get(uis.gameObject).onClick = onClickItem;

                foreach (Transform child3 in uis.gameObject.transform)
                {
                    // Every child of a card sprite is expected to carry a UILabel for the count.
                    UILabel label = child3.GetComponent<UILabel>();
                    label.text = number.ToString();
                }

                uis.gameObject.SetActive(true);
            }

            // Flags the grid to lay out its children again so a new or changed row is positioned.
            itemGrid.repositionNow = true;
        }

        /// <summary>
        /// Walks rows from last to first so removing one doesn't shift the rows still to visit. A
        /// row whose name lacks "(Clone)" is kept, with each sprite hidden and reset to "card". A
        /// row whose name contains it, as Unity's Instantiate names rows made in AddItemToUI, is
        /// removed at its first sprite. DestroyImmediate removes it at once, so a following
        /// AddItemToUI scan no longer finds it.
        /// </summary>
        public void clearFromUI()
        {
            for (int i=itemGrid.transform.childCount-1; i>=0; i--)
            {
                Transform child =itemGrid.transform.GetChild(i);
                bool isClone = !child.gameObject.name.Contains("(Clone)");

                for(int j=0; j < child.gameObject.transform.childCount; j++)
                {
                    Transform child2 = child.gameObject.transform.GetChild(j);
                    UISprite uis = child2.gameObject.GetComponent<UISprite>();
                    if (uis == null)
                        continue;

                    uis.gameObject.SetActive(false);
                    if (isClone)
                    {
                        uis.spriteName = "card";
                    }
                    else
                    {
                        DestroyImmediate(child.gameObject);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Passes this panel to the lobby's launch bar through switchItem, doing nothing if either
        /// is missing.
        /// </summary>
        public void onClickBack()
        {
            if (XMain.instance.lobby == null || XMain.instance.lobby.launchBar == null)
                return;

            XMain.instance.lobby.launchBar.switchItem(gameObject);
        }

        /// <summary>
        /// Sends a one-byte request, then closes the card view and the panel. onClickUse calls it
        /// directly or as the OK callback of its confirmation box.
        /// </summary>
        void useUnlimitBetItem(GameObject go)
        {
            GameNetworkMgr.Current.send(new byte[] { 16 });

            showCard.hide();
            onClickBack();
        }

        /// <summary>
        /// Handles card "50020" apart: if another card is pending, the player confirms before the
        /// request is sent. For any other non-target card with a different card already pending,
        /// the player confirms before doClickUse replaces it, and choosing the pending card again
        /// just closes the view. All other cases go straight to doClickUse.
        /// </summary>
        public void onClickUse()
        {
            if (showCard.card.spriteName.Equals("50020"))
            {
                if (!string.IsNullOrEmpty(currentUsePostfix))
                {
                    string useError = RentetiaUtility.GetSystemMsg(12424);
                    int itemIndex = ItemInfo.getItemIndex(currentUsePostfix);
                    ItemInfo itemInfo = ItemInfo.getItemInfo(itemIndex);
                    // The message's cardName placeholder becomes the pending item's name when its
                    // info is found.
                    if (itemInfo != null)
                        useError = useError.Replace("cardName", itemInfo.itemName);

                    UIMsgBox.Show(useError, useUnlimitBetItem, null, MsgBoxType.MsgBoxType_OkCancel);
                }
                else
                {
                    useUnlimitBetItem(null);
                }
                return;
            }
            else if (!isTargetCard(showCard.card.spriteName) && !string.IsNullOrEmpty(currentUsePostfix))
            {
                if (!showCard.card.spriteName.Equals(currentUsePostfix))
                {
                    string useError = RentetiaUtility.GetSystemMsg(12402);
                    int itemIndex = ItemInfo.getItemIndex(currentUsePostfix);
                    ItemInfo itemInfo = ItemInfo.getItemInfo(itemIndex);
                    if (itemInfo != null)
                        useError = useError.Replace("cardName", itemInfo.itemName);

                    UIMsgBox.Show(useError, doClickUse, null, MsgBoxType.MsgBoxType_OkCancel);
                }
                else
                {
                    showCard.hide();
                }
                return;
            }
                
            doClickUse(null);
        }

        /// <summary>
        /// Codes "50006" and "z27" only show a message. Target cards ask for a player name, and
        /// onInputTargetOK runs at once with the current target value when showInput returns false.
        /// Other cards are refused while GameFramework.isUnlimitBet is set. Any remaining card
        /// becomes the pending currentUsePostfix, and the end panel shows for two seconds.
        /// </summary>
        public void doClickUse(GameObject go)
        {
            if (showCard == null || showCard.card == null || panelEnd == null)
                return;

            if(showCard.card.spriteName.Equals("50006") || showCard.card.spriteName.Equals("z27")){
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12196));
                return;
            }

            if(isTargetCard(showCard.card.spriteName)){
                if(!showCard.showInput(RentetiaUtility.GetSystemMsg(21102))){
                    onInputTargetOK(showCard.target.value);
                }
                return;
            }

            if(GameFramework.isUnlimitBet)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21176));
                return;
            }

            currentUsePostfix = showCard.card.spriteName;
            showCard.hide();
            panelEnd.SetActive(true);
            // Invoke finds hideEndPanel by its string name, so renaming that method would stop the
            // end panel from hiding.
            Invoke("hideEndPanel", 2.0f);
        }

        /// <summary>
        /// Ignores empty sprite names. In trade mode with a listener it only reports the code and
        /// count. Otherwise it opens the card view with the sprite's object name, which AddItemToUI
        /// sets from the description. The usable flag comes from canUse and is forced true for
        /// target cards, and for item 50020 when in a game at level 1000 or more on a listed table.
        /// </summary>
        void onClickItem(GameObject go)
        {
            if (go == null)
                return;

            UISprite uis = go.GetComponent<UISprite>();
            if (uis == null)
                return;

            if (uis.spriteName.Equals(string.Empty))
                return;

            int itemIndex = ItemInfo.getItemIndex(uis.spriteName);
            //目前仅用于交易查询
            if (m_bInTrade && this.OpenTradeCardCountInput != null)
            {
                int cardnum = getItemNumber(itemIndex);
                this.OpenTradeCardCountInput(uis.spriteName, cardnum);
                return;
            }

            bool canUsed = false;
            ItemInfo itemInfo = ItemInfo.getItemInfo(itemIndex);
            if (itemInfo != null)
                canUsed = itemInfo.canUse();
           
            if(isTargetCard(uis.spriteName)){
                canUsed = true;
            }

            if (itemIndex == 50020 && GameFramework.isChangedToGame && BasicInfo.Level >= 1000 && isInUnlimitBetGame())
            {
                canUsed = true;
            }

            showCard.show(go.name, uis.spriteName, canUsed);
        }

        /// <summary>
        /// An invalid name or empty card code returns without closing the view. The name is encoded
        /// as UTF-16 little-endian through Encoding.Unicode. Code "f" sends header {0, 24} plus the
        /// name. Codes "a", "c", "50007" and "50008" send header {0, 27}, the item index as two
        /// bytes, then the name. Any other code closes the view without sending.
        /// </summary>
        public void onInputTargetOK(string a_inputValue)
        {
            if (!RentetiaUtility.isPlayerNameValid(a_inputValue))
                return;
            if(string.IsNullOrEmpty(showCard.card.spriteName))
                return;
            
            if (showCard.card.spriteName.Equals("f"))
            {
                byte[] header = new byte[] { 0, 24 };
                byte[] name = System.Text.Encoding.Unicode.GetBytes(a_inputValue);
                byte[] data = ServiceHardSocket.mergeArray(new byte[][] { header, name });
                XMain.instance.send(data);
            }
            else if (showCard.card.spriteName.Equals("a") || showCard.card.spriteName.Equals("c") || showCard.card.spriteName.Equals("50007")  || showCard.card.spriteName.Equals("50008") )
            {
                int itemIndex = ItemInfo.getItemIndex(showCard.card.spriteName);
                byte[] header = new byte[] { 0, 27 };
                byte[] itemType = ServiceHardSocket.inttoUShortBytes(itemIndex);
                byte[] name = System.Text.Encoding.Unicode.GetBytes(a_inputValue);
                byte[] data = ServiceHardSocket.mergeArray(new byte[][] { header, itemType, name });
                XMain.instance.send(data);
            }

            showCard.hide();
        }

        public void hideEndPanel()
        {
            panelEnd.SetActive(false);
        }

        public void onClickCancel()
        {
            showCard.hide();
            
        }
        /// <summary>
        /// True only for "a", "c", "f", "50007" and "50008", the same codes onInputTargetOK knows
        /// how to send.
        /// </summary>
        static private bool isTargetCard(string cardPostfix)
        {
            if (string.IsNullOrEmpty(cardPostfix))
                return false;

            if (cardPostfix.Equals("a") || cardPostfix.Equals("c") || cardPostfix.Equals("f") || cardPostfix.Equals("50007") || cardPostfix.Equals("50008"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// If a usable card is pending, appends its index as two bytes and clears the pending code;
        /// otherwise Data is left as it is. ref lets the caller receive the array assigned from
        /// mergeArray.
        /// </summary>
        public static void UseDockCard(ref byte[] Data)
        {
            int itemIndex = isUseDockCardValid();
            if (itemIndex == -1)
                return;

            Data = ServiceHardSocket.mergeArray(new byte[][] { Data, ServiceHardSocket.inttoUShortBytes(itemIndex) });

            ResetCurrentUsePostfix();
        }
        /// <summary>
        /// Same as the byte[] overload, but writes the two-byte index into the ByteArray with
        /// writeI.
        /// </summary>
        public static void UseDockCard(ref ByteArray Data)
        {
            int itemIndex = isUseDockCardValid();
            if (itemIndex == -1)
                return;

            Data.writeI(itemIndex, 2);

            ResetCurrentUsePostfix();
        }

        /// <summary>
        /// Returns the pending card's item index when its ItemInfo exists and canUse is true,
        /// otherwise -1.
        /// </summary>
        public static int isUseDockCardValid()
        {
            if (!string.IsNullOrEmpty(currentUsePostfix))
            {
                int itemIndex = ItemInfo.getItemIndex(currentUsePostfix);
                ItemInfo itemInfo = ItemInfo.getItemInfo(itemIndex);
                if (itemInfo!=null && itemInfo.canUse())
                    return itemIndex;
            }

            return -1;
        }

        /// <summary>
        /// The default -1 clears any pending card. Another index clears it only when that item's
        /// code equals the pending code, so a different item leaves it in place.
        /// </summary>
        public static void ResetCurrentUsePostfix(int index = -1)
        {
            if (string.IsNullOrEmpty(currentUsePostfix))
                return;

            if (index == -1)
            {
                currentUsePostfix = null;
                return;
            }

            ItemInfo itemInfo = ItemInfo.getItemInfo(index);
            if (itemInfo == null)
                return;

            if (itemInfo.code.Equals(currentUsePostfix))
            {
                currentUsePostfix = null;
            }
        }

        /// <summary>
        /// Reports the launch bar's Enabled flag, or false when there is none.
        /// </summary>
        public bool getLaunchBarState()
        {
            if(XMain.instance.lobby.launchBar != null)
            {
                return XMain.instance.lobby.launchBar.Enabled;
            }
            return false;
        }

        /// <summary>
        /// Checks for use double bet or use clone
        /// </summary>
        /// <param name="sPlayer">S player.</param>
        /// <param name="iCardIndex">
        /// I card index. 
        /// </param>
        public static void useCard2Player(string sPlayer, int iCardIndex)
        {
            if (XMain.isDestroy) return;

            if (getItemNumber(iCardIndex) != 0)
            {
                // Writes byte 0, then 24 for 50004, or 27 plus the index as two bytes for 50001,
                // 50003, 50007 and 50008. Any other index gets no code byte, and the player name
                // is always written last.
                ByteArray data = new ByteArray();
                data.writeByte(0);

                switch (iCardIndex)
                {
                    case 50004://加倍道具
                        data.writeByte(24);
                        break;

                    case 50001://克隆道具
                    case 50003://改名牌
                    case 50007://加持桌
                    case 50008://改名加持桌
                        data.writeByte(27);
                        
                        data.writeI(iCardIndex, 2);
                        break;
                }

                data.writeS(sPlayer);

                XMain.instance.send(data.ToArray());
            }
            else
            {
                // A card not held shows a message instead of sending.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(269));
            }
        }

        /// <summary>
        /// True when XMain reports being in any of the six listed table skins.
        /// </summary>
        bool isInUnlimitBetGame()
        {
            return XMain.instance.isInGame((int)XTable.SKIN.BACCARAT) ||
                   XMain.instance.isInGame((int)XTable.SKIN.BULLFIGHT) ||
                   XMain.instance.isInGame((int)XTable.SKIN.RED_BLACK) ||
                   XMain.instance.isInGame((int)XTable.SKIN.NEW_RED_BLACK) ||
                   XMain.instance.isInGame((int)XTable.SKIN.NEW_RED_BLACK_Ani) ||
                   XMain.instance.isInGame((int)XTable.SKIN.BULL_FIGHT_100_EN);
        }
    }
}
