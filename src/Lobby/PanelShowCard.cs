/*
 * Drives a lobby panel that shows one item card: its title and body text, the owned count and a
 * use button that is enabled or disabled. The same panel can also open an input field on top of
 * the card, and cancelInput closes it again.
 */
using System;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class PanelShowCard : MonoBehaviour
    {
        public UILabel desc;
        public UISprite card;
        public UIInput target;
        public UILabel title;
        public UILabel number;
        public GameObject cardNode;
        public GameObject inputNode;
        public GameObject btnUse;

        void Start()
        {
            target.defaultText = RentetiaUtility.GetSystemMsg(1168);
        }

        void Update()
        {

        }

        public void show(string a_desc, string a_spriteName, bool canUsed)
        {
            // The title and body are split at the first newline, so "Potion\nHeals" gives the
            // title "Potion" and the body "Heals"; if there is no newline, or it is the first
            // character, the method returns and the panel stays hidden.
            int splitIdx = a_desc.IndexOf('\n');
            if (splitIdx <= 0)
                return;

            gameObject.SetActive(true);

            title.text = a_desc.Substring(0, splitIdx);
            desc.text = a_desc.Substring(splitIdx + 1);

            // The sprite name is used to look up the item index, and that index gives the owned
            // count.
            int itemIndex = ItemInfo.getItemIndex(a_spriteName);

            int itemNum = ItemPanel.getItemNumber(itemIndex);
            number.text = RentetiaUtility.GetSystemMsg(20041) + " " + itemNum.ToString();
            card.spriteName = a_spriteName;

            cardNode.SetActive(true);
            // Every show starts in card view, with any open input field hidden.
            inputNode.SetActive(false);

            UIButton btn = btnUse.GetComponent<UIButton>();
            btn.isEnabled = canUsed;
        }

        public bool showInput(String a_defaultText)
        {
            // If the input field is already open, this returns false and leaves its text alone;
            // otherwise it clears the previous value before opening.
            if (inputNode.activeSelf)
                return false;

            target.defaultText = a_defaultText;
            target.value = string.Empty;
            inputNode.SetActive(true);
            return true;
        }

        public void hide()
        {
            try
            {
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                // If deactivating the panel throws, the error is thrown again with the panel's
                // transform path while XMain.isDestroy is set; otherwise it goes to XMain's NGUI
                // error handler.
                if (XMain.isDestroy)
                {
                    throw new Exception(string.Format("PanelShowCard:hide: {0}", RentetiaUtility.GetFullName(transform)), ex);
                }
                else
                {
                    XMain.instance.onErrorNGUI();
                }
            }
        }

        public void cancelInput()
        {
            inputNode.SetActive(false);
        }
    }
}
