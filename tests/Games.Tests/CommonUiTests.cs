using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    /// <summary>
    /// Common UI: the queued message box, the card and input prompts and the virtual
    /// scroll lists, built as the scene holds them and driven by clicks and frames.
    /// </summary>
    public class CommonUiTests
    {
        // a list's data: row i shows "row i" on the row's label (as the lobby lists paint their rows)
        private class RowPainter : ScrolledPanelDataCenter
        {
            /// <summary>
            /// Row i's label reads "row i", so ShownRows can turn a label back into the data index
            /// it was painted for.
            /// </summary>
            public void repaintAsk(int Index, GameObject Sender)
            {
                Sender.GetComponent<UILabel>().text = "row " + Index;
            }
        }

        // XMain as the first scene holds it, with its loading screen (_loading) that keeps the shared boxes;
        // XMain's object stays inactive: no link to a game server is made
        private static GameObject LoadingScreen()
        {
            // The object is made inactive before XMain is added, so XMain does not wake and no
            // connection starts.
            GameObject main = new GameObject("XMain");
            main.SetActive(false);
            // The static instance is set by hand because the inactive object never wakes.
            XMain.instance = main.AddComponent<XMain>();
            XMain._currentLoadSceneName = "Login";
            XMain.bEstablishNickname = false;
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            // Only the field on XMain is needed, so the loading screen's own behaviour stays off.
            screen.enabled = false;
            XMain.instance._loading = screen;
            return loading;
        }

        private static List<string> ShownRows(GameObject container)
        {
            List<string> rows = new List<string>();
            for (int i = 0; i < container.transform.childCount; i++)
            {
                GameObject row = container.transform.GetChild(i).gameObject;
                // The pool keeps spare rows hidden, so only active rows count as shown.
                if (row.activeSelf)
                {
                    rows.Add(row.GetComponent<UILabel>().text);
                }
            }
            // Substring(4) drops "row ", so "row 12" sorts as 12. Sorting by number puts "row 10"
            // after "row 9" and keeps the result independent of the pool's child order.
            rows.Sort((a, b) => int.Parse(a.Substring(4)).CompareTo(int.Parse(b.Substring(4))));
            return rows;
        }

        [Fact]
        public void MsgBox_QueuesMessages_ClickRunsCallback_EmptyMessageShowsDefaultText()
        {
            // Each test starts from a reset player before it builds its own scene.
            UnityEngine.Player.Reset();
            GameObject loading = LoadingScreen();
            // the box as the scene holds it: its fields are set before it wakes, then it is hidden
            UIMsgBox box = MessageBox(loading);
            GameObject boxGo = box.gameObject;
            boxGo.SetActive(true);
            // The frame lets Start run after Awake before the box is hidden again.
            UnityEngine.Player.Frame(0.02f);
            boxGo.SetActive(false);

            List<string> clicked = new List<string>();
            // Both messages queue, and the second one is asserted on top.
            UIMsgBox.Show("hi", go => clicked.Add("first " + go.name));
            UIMsgBox.Show("second", go => clicked.Add("second " + go.name), go => clicked.Add("cancel"), MsgBoxType.MsgBoxType_OkCancel);
            UnityEngine.Player.Frame(0.02f);

            // the newest message is on top, with OK and Cancel; the captions come from the system messages
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("second", box.m_Message.text);
            Assert.Equal("Hint", box.m_Title.text);
            Assert.Equal("OK", box.m_OkBtnCaption.text);
            Assert.True(box.m_OkBtn.gameObject.activeSelf);
            Assert.True(box.m_CancelBtn.gameObject.activeSelf);
            Assert.False(box.m_OnlyOkBtn.gameObject.activeSelf);

            // Cancel runs only the second message's cancel callback, then the box falls back to
            // the queued "hi" message, which has OK only.
            UICamera.Notify(box.m_CancelBtn.gameObject, "OnClick", null);
            Assert.Equal(new[] { "cancel" }, clicked);
            Assert.Equal("hi", box.m_Message.text);
            Assert.True(box.m_OnlyOkBtn.gameObject.activeSelf);
            Assert.False(box.m_OkBtn.gameObject.activeSelf);

            // The OK callback receives the clicked button, so its name "OnlyOkBtn" appears in the
            // record.
            UICamera.Notify(box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.Equal(new[] { "cancel", "first OnlyOkBtn" }, clicked);
            // With the queue empty, the box hides.
            Assert.False(UIMsgBox.IsShow());

            // an empty message shows the default text (system message 12048), with OK only
            UIMsgBox.Show("");
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("The connection has a problem. Please check your network.", box.m_Message.text);
            Assert.True(box.m_OnlyOkBtn.gameObject.activeSelf);
        }

        [Fact]
        public void CardAndInputPrompts_OkGivesTheTypedValue_CardShowsItsSprite()
        {
            UnityEngine.Player.Reset();
            GameObject loading = LoadingScreen();

            // the boxes as the scene holds them: their fields are set before they wake, then they are hidden
            GameObject inputGo = Child(loading, "UIInputMsgBox");
            inputGo.SetActive(false);
            // The component is added while the object is inactive, so it wakes only once its
            // fields below are set.
            UIInputMsgBox input = inputGo.AddComponent<UIInputMsgBox>();
            input.m_Message = Child(inputGo, "Message").AddComponent<UILabel>();
            input.m_MessageWidget = input.m_Message;
            input.m_BGWidget = inputGo.AddComponent<UIWidget>();
            input.m_Input = Child(inputGo, "Input").AddComponent<UIInput>();
            input.m_OkBtn = Button(inputGo, "OkBtn");
            input.m_CancelBtn = Button(inputGo, "CancelBtn");

            GameObject cardGo = new GameObject("UpCardMsgBox");
            cardGo.SetActive(false);
            UICardMsgBox card = cardGo.AddComponent<UICardMsgBox>();
            card.m_Message = Child(cardGo, "Message").AddComponent<UILabel>();
            card.m_Card = Child(cardGo, "Card").AddComponent<UISprite>();
            card.m_OkBtn = Button(cardGo, "OkBtn");
            card.m_CancelBtn = Button(cardGo, "CancelBtn");
            inputGo.SetActive(true);
            cardGo.SetActive(true);
            UnityEngine.Player.Frame(0.02f);
            inputGo.SetActive(false);
            cardGo.SetActive(false);

            // the exchange prompt (as CFastFlipMgr opens it): type a number, OK passes it on and hides the box
            List<string> typed = new List<string>();
            // Integer validation with a character limit of 8. The box shows its fixed exchange
            // text rather than the passed "count?".
            UIInputMsgBox.Show("count?", (go, value) => typed.Add("ok " + value), (go, value) => typed.Add("cancel " + value), UIInput.Validation.Integer, 8);
            Assert.True(inputGo.activeSelf);
            Assert.Equal("Please enter the quantity to exchange.", input.m_Message.text);
            Assert.Equal("OK", input.m_OkBtn.transform.Find("Caption").GetComponent<UILabel>().text);
            Assert.Equal("Cancel", input.m_CancelBtn.transform.Find("Caption").GetComponent<UILabel>().text);
            Assert.Equal(8, input.m_Input.characterLimit);
            input.m_Input.value = "25";
            UICamera.Notify(input.m_OkBtn.gameObject, "OnClick", null);
            Assert.Equal(new[] { "ok 25" }, typed);
            Assert.False(inputGo.activeSelf);
            // OK clears the typed value, so the next prompt starts empty.
            Assert.Equal(string.Empty, input.m_Input.value);

            // the card prize (as UpCardPage shows it): the card's sprite, OK runs the callback and hides the box
            List<string> cards = new List<string>();
            UICardMsgBox shown = UICardMsgBox.Show(cardGo, "You got an up card", go => cards.Add(go.name));
            // The card number becomes the sprite name as text: 50010 becomes "50010".
            shown.SetCardUISprite(50010);
            Assert.True(cardGo.activeSelf);
            Assert.Equal("You got an up card", card.m_Message.text);
            Assert.Equal("50010", card.m_Card.spriteName);
            UICamera.Notify(card.m_OkBtn.gameObject, "OnClick", null);
            // The callback gets the OK button object, so the record holds its name.
            Assert.Equal(new[] { "OkBtn" }, cards);
            Assert.False(cardGo.activeSelf);

            // a blank text shows the default message, not the last card's
            UICardMsgBox.Show(cardGo, " ", go => cards.Add(go.name));
            Assert.Equal("The connection has a problem. Please check your network.", card.m_Message.text);
        }

        [Fact]
        public void SliderPanel_ShowsTheRowsUnderTheSlider_BarOnlyWhenTheListOverflows()
        {
            UnityEngine.Player.Reset();
            GameObject list = new GameObject("NameList");
            GameObject panelGo = Child(list, "Panel");
            UIPanel panel = panelGo.AddComponent<UIPanel>();
            // A height of 180 with item size 60 gives room for the 3 rows per page.
            panel.SetRect(0f, 0f, 300f, 180f);
            UIScrollView view = panelGo.AddComponent<UIScrollView>();
            UIWidget container = Child(panelGo, "Container").AddComponent<UIWidget>();
            GameObject prefab = Child(list, "NameItem");
            prefab.AddComponent<UILabel>();
            prefab.SetActive(false);
            GameObject sliderGo = Child(list, "Slider");
            UISlider slider = sliderGo.AddComponent<UISlider>();
            slider.backgroundWidget = Child(sliderGo, "Background").AddComponent<UIWidget>();
            slider.thumb = Child(sliderGo, "Thumb").transform;

            SliderPanel sliderPanel = list.AddComponent<SliderPanel>();
            sliderPanel.m_Panel = panel;
            sliderPanel.m_ScrollView = view;
            sliderPanel.m_SliderBar = slider;
            sliderPanel.m_Container = container;
            sliderPanel.m_ItemPrefab = prefab;
            sliderPanel.m_ItemPerPage = 3;
            sliderPanel.m_ItemSize = 60;
            sliderPanel.m_DataCenter = new RowPainter();
            // Without this hook, moving the slider would not repaint the rows.
            EventDelegate.Add(slider.onChange, sliderPanel.UpdateItem);
            UnityEngine.Player.Frame(0.02f);

            // a pool of perPage + 4 rows; two names fit: no bar
            Assert.Equal(7, container.transform.childCount);
            sliderPanel.AddItem();
            sliderPanel.AddItem();
            Assert.Equal(new[] { "row 0", "row 1" }, ShownRows(container.gameObject));
            Assert.False(sliderGo.activeSelf);

            // ten names: the rows near the top, and the bar
            for (int i = 2; i < 10; i++)
            {
                sliderPanel.AddItem();
            }
            // Ten rows of 60 exceed the 180 panel, which turns the bar on.
            Assert.Equal(new[] { "row 0", "row 1", "row 2", "row 3", "row 4" }, ShownRows(container.gameObject));
            Assert.True(sliderGo.activeSelf);

            // the slider at the bottom: the last rows
            slider.value = 1f;
            // A slider value of 1 maps to the end of the list, rows 5 to 9.
            Assert.Equal(new[] { "row 5", "row 6", "row 7", "row 8", "row 9" }, ShownRows(container.gameObject));

            // Clearing hides every pooled row and turns the bar off again.
            sliderPanel.ClearItem();
            Assert.Empty(ShownRows(container.gameObject));
            Assert.False(sliderGo.activeSelf);
        }
    }
}
