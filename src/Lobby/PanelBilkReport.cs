/*
 * Report form panel. The static Open stores a default target name and a success callback in static
 * fields, then asks the bundle loader to create the panel, and onLoaded attaches it under the
 * lobby's card animation panel. Start prefills the date and time fields with the current local
 * time and fills the target drop-down from the friends list and the chatted-names list. The change
 * handlers keep each field in range by reverting to the last accepted value. onClickSend validates
 * every field and asks for confirmation. onClickBilk then builds the text, sends it, runs the
 * callback and closes the panel, which clears both static fields.
 */
namespace Lobby
{
    using System;
    using System.Collections.Generic;
    using Utility;

    using UnityEngine;
    using UnityEngine.UI;

    public class PanelBilkReport : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every panel; initTargetList adds each name in it to the
        /// target list in yellow, after the friends.
        /// </summary>
        public static System.Collections.Generic.List<string> m_nameChated = new System.Collections.Generic.List<string>();
        public UIPopupList popYear;

        public UIPopupList popMonth;

        public UIInput inputDay;

        public UIInput inputHour;

        public UIInput inputMinute;

        public UIPopupList popMinute;

        public UIPopupList popBilkType;

        public UIInput inputOther;

        /// <summary>
        /// Drop-down whose own UIInput holds the chosen target name; initTargetList fills it, and
        /// onClickSend and onClickBilk read it.
        /// </summary>
        public TextInputPopList popTargets;
        /// <summary>
        /// Last accepted day, hour and minute texts. The change handlers write them back when a new
        /// entry is out of range, so Start seeds them before any handler can run.
        /// </summary>
        private string curDay;

        private string curHour;

        private string curMinute;
        public delegate void OnBilkSendSuccessDelegate();
        /// <summary>
        /// Set by Open before the prefab exists and read by onClickBilk. onClose resets it, so a
        /// second Open before the panel closes replaces the first callback.
        /// </summary>
        private static PanelBilkReport.OnBilkSendSuccessDelegate onBilkSendSuccess;

        /// <summary>
        /// Non-empty when Open named a target; initTargetList then locks the drop-down to this
        /// name.
        /// </summary>
        private static string m_defaultName;


        private void Start()
        {
            if (this.popYear)
            {
                // Year choices are only the previous and the current year, with the current one
                // selected.
                this.popYear.Clear();
                this.popYear.AddItem(((DateTime.Now.Year - 1)).ToString());
                this.popYear.AddItem((DateTime.Now.Year).ToString());
                this.popYear.value = (DateTime.Now.Year).ToString();
            }

            if (this.popMonth)
            {
                this.popMonth.Clear();
                for (int i = 1; i <= 12; i++)
                {
                    this.popMonth.AddItem(i.ToString());
                }
                this.popMonth.value = (DateTime.Now.Month).ToString();
            }

            if (this.inputDay)
            {
                this.curDay = (DateTime.Now.Day).ToString();
                this.inputDay.value = this.curDay;
            }

            if (this.inputHour)
            {
                this.curHour = (DateTime.Now.Hour).ToString();
                this.inputHour.value = this.curHour;
            }

            if (this.inputMinute)
            {
                this.curMinute = DateTime.Now.Minute.ToString();
                this.inputMinute.value = this.curMinute;
            }

            if (this.popMinute)
            {
                this.popMinute.value = DateTime.Now.Minute.ToString();
            }

            // Called last, so its early returns when lobby or friends data is missing still leave
            // the date and time fields filled.
            this.initTargetList();

        }

        /// <summary>
        /// Adds friends first, white if online and gray if not, then chatted names in yellow.
        /// addItem returns the existing item for a name already listed, so a friend who also
        /// appears in m_nameChated ends up yellow.
        /// </summary>
        private void initTargetList()
        {
            if (this.popTargets == null)
            {
                return;
            }

            // Each guard below stops the build when any link from XMain to the friends data is
            // missing, leaving the list empty.
            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby == null)
            {
                return;
            }

            if (XMain.instance.lobby.m_FriendsMgr == null)
            {
                return;
            }

            if (XMain.instance.lobby.m_FriendsMgr.m_FriendsList == null)
            {
                return;
            }

            if (XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData == null)
            {
                return;
            }

            for (int i = 0; i < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count; i++)
            {
                string strFriendUserName = XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Name;
                bool bIsOnline = XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_IsOnline;

                GameObject item = this.popTargets.addItem(strFriendUserName);

                if (item == null)
                {
                    continue;
                }

                UILabel labelItem = item.GetComponent<UILabel>();
                if (labelItem == null)
                {
                    continue;
                }

                labelItem.color = bIsOnline ? Color.white : Color.gray;
            }

            for (int i = 0; i < m_nameChated.Count; i++)
            {
                string strNameItem = PanelBilkReport.m_nameChated[i];
                GameObject item = this.popTargets.addItem(strNameItem);

                if (item == null)
                {
                    continue;
                }

                UILabel labelItem = item.GetComponent<UILabel>();
                if (labelItem == null)
                {
                    continue;
                }

                labelItem.color = Color.yellow;
            }

            // With a preset name the user cannot pick another. The drop-down's own collider and
            // every child collider are disabled, children named Sprite are hidden, and the input
            // is filled with the name.
            if (!string.IsNullOrEmpty(m_defaultName))
            {
                BoxCollider dropMenuColl = this.popTargets.GetComponent<BoxCollider>();
                if (dropMenuColl != null)
                {
                    dropMenuColl.enabled = false;
                }
                BoxCollider[] colls = this.popTargets.GetComponentsInChildren<BoxCollider>();
                foreach (BoxCollider coll in colls)
                {
                    if (coll != null)
                    {
                        coll.enabled = false;
                        if (coll.gameObject.name.Equals("Sprite"))
                        {
                            coll.gameObject.SetActive(false);
                        }
                    }
                }

                UIInput input = this.popTargets.GetComponent<UIInput>();
                if (input != null)
                {
                    input.defaultText = m_defaultName;
                    input.value = m_defaultName;
                }
            }

        }

        /// <summary>
        /// Runs when the year or month changes. A day that no longer fits the month is reset to 1
        /// without a message; for example, day 31 with the month changed to 4 gives DaysInMonth 30,
        /// so the day becomes 1. A day that still fits leaves curDay untouched.
        /// </summary>
        public void onYearOrMonthChanged()
        {
            int nYear = 0;
            int nMonth = 0;
            // Any field that does not parse as an integer ends the check with no change.
            if (!int.TryParse(this.popYear.value, out nYear))
            {
                return;
            }

            if (!int.TryParse(this.popMonth.value, out nMonth))
            {
                return;
            }

            int nDay = 0;
            if (!int.TryParse(this.inputDay.value, out nDay))
            {
                return;
            }

            int nDayCount = DateTime.DaysInMonth(nYear, nMonth);

            if (nDay <= 0 || nDay > nDayCount)
            {
                this.curDay = "1";
                this.inputDay.value = this.curDay;
                return;
            }
        }

        /// <summary>
        /// Accepts the typed day only if it lies between 1 and the month's length, which the
        /// message shows as 1 ~ N; otherwise curDay is restored. For example, February of a leap
        /// year gives N = 29, so typing 30 is rejected.
        /// </summary>
        public void onDayChanged()
        {
            int nYear = 0;
            int nMonth = 0;
            if (!int.TryParse(this.popYear.value, out nYear))
            {
                return;
            }

            if (!int.TryParse(this.popMonth.value, out nMonth))
            {
                return;
            }

            int nDay = 0;
            if (!int.TryParse(this.inputDay.value, out nDay))
            {
                return;
            }

            int nDayCount = DateTime.DaysInMonth(nYear, nMonth);

            if (nDay <= 0 || nDay > nDayCount)
            {
                UIMsgBox.Show("1 ~ " + nDayCount, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.inputDay.value = this.curDay;
                return;
            }

            this.curDay = this.inputDay.value;
        }

        /// <summary>
        /// Accepts 1 to 24 and rejects 0, replacing a rejected entry with curHour. Text that does
        /// not parse is left as typed.
        /// </summary>
        public void onHourChanged()
        {
            int nHour = 0;
            if (!int.TryParse(this.inputHour.value, out nHour))
            {
                return;
            }

            // An hour of 24 passes here, but it makes the DateTime constructor in onClickSend
            // throw, which shows the date error message.
            if (nHour <= 0 || nHour > 24)
            {
                UIMsgBox.Show("1 ~ 24", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.inputHour.value = this.curHour;
                return;
            }

            this.curHour = this.inputHour.value;
        }

        public void onMinuteChanged()
        {
            int nMonth = 0;
            if (!int.TryParse(this.inputMinute.value, out nMonth))
            {
                return;
            }

            if (nMonth < 0 || nMonth > 59)
            {
                UIMsgBox.Show("0 ~ 59", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                this.inputMinute.value = this.curMinute;
                return;
            }
            // Rewrites any text that parses to zero as "0", so "00" is stored as "0".
            if (nMonth == 0)
                this.inputMinute.value = "0";

            this.curMinute = this.inputMinute.value;
        }

        /// <summary>
        /// Deletes the bundle object and destroys it immediately, then clears both statics so the
        /// next Open starts with no preset name or callback.
        /// </summary>
        public void onClose()
        {
            Public.BundleLoader.Delete(base.gameObject);
            GameObject.DestroyImmediate(base.gameObject);
            m_defaultName = null;
            onBilkSendSuccess = null;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each with its own system message:
        /// target name, name validity, year, month, day, hour, minute, other text, then the
        /// combined date. Only when all of them pass does a confirmation box appear, and its OK
        /// runs onClickBilk.
        /// </summary>
        public void onClickSend()
        {
            UIInput input = this.popTargets.GetComponent<UIInput>();
            if (input == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(input.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21182),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            // An invalid name ends the send here, and this method shows no message for it.
            if (!RentetiaUtility.isPlayerNameValid(input.value))
                return;

            if (string.IsNullOrEmpty(this.popYear.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21183),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            if (string.IsNullOrEmpty(this.popMonth.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21184),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            if (string.IsNullOrEmpty(this.inputDay.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21185),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            if (string.IsNullOrEmpty(this.inputHour.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21186),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            if (string.IsNullOrEmpty(this.inputMinute.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21187),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            if (string.IsNullOrEmpty(this.inputOther.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21188),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }

            // int.Parse and the DateTime constructor throw on non-numeric text or an impossible
            // date, such as day 31 in a 30-day month, and the catch turns either case into one
            // error message. A valid date later than now gets its own message.
            try
            {
                DateTime dtBilk = new DateTime(int.Parse(this.popYear.value), int.Parse(this.popMonth.value)
                    , int.Parse(this.inputDay.value), int.Parse(this.inputHour.value), int.Parse(this.inputMinute.value)
                    , 0);

                if (dtBilk > DateTime.Now)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21189),
                        null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return;
                }
            }
            catch (Exception)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21190),
                    null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }


            if (XMain.isDestroy)
            {
                return;
            }

            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21191),
                onClickBilk, null, MsgBoxType.MsgBoxType_OkCancel, 0f);
        }

        /// <summary>
        /// Builds the time text and the message from system-message templates, encodes the message
        /// as UTF-16 and sends it after a two-byte prefix. Only a true result from send runs the
        /// callback, closes the panel and shows the confirmation with the target name; on false the
        /// panel stays open.
        /// </summary>
        private void onClickBilk(GameObject go)
        {
            UIInput input = this.popTargets.GetComponent<UIInput>();
            if (input == null)
            {
                return;
            }

            string strBilkTime = string.Format(RentetiaUtility.GetSystemMsg(21192),
                                 this.popYear.value, this.popMonth.value, this.inputDay.value
                                 , this.inputHour.value, this.inputMinute.value);

            string strBilkMsg = string.Format(RentetiaUtility.GetSystemMsg(21193),
                    System.Convert.ToChar(26).ToString(), System.Convert.ToChar(26).ToString(),
                    input.value, strBilkTime, this.inputOther.value);

            if (XMain.instance.send(Communication.ServiceHardSocket.mergeArray(new byte[][]{
                    new byte[]{(byte)0, (byte)29},
                    System.Text.Encoding.Unicode.GetBytes(strBilkMsg)
            })))
            {
                // The callback must run before onClose, because onClose sets onBilkSendSuccess to
                // null.
                if (onBilkSendSuccess != null)
                {
                    onBilkSendSuccess();
                }
                onClose();

                UIMsgBox.Show(string.Format(RentetiaUtility.GetSystemMsg(21194), input.value),
                            null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }


        /// <summary>
        /// Does nothing when XMain is being destroyed or there is no lobby. Otherwise it stores the
        /// arguments in statics for the new panel's Start and onClickBilk, then asks BundleLoader
        /// to create the prefab.
        /// </summary>
        public static void Open(string defaultName, PanelBilkReport.OnBilkSendSuccessDelegate onSendSuccess)
        {
            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby == null)
            {
                return;
            }

            m_defaultName = defaultName;
            PanelBilkReport.onBilkSendSuccess = onSendSuccess;

            Public.BundleLoader.Create("PanelBilkReport", onLoaded, true, true);
        }

        /// <summary>
        /// Places the created panel under the lobby's cardAnimPanel with unit scale at a fixed
        /// local offset and activates it. A null object or a missing lobby makes it do nothing.
        /// </summary>
        private static void onLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            if (XMain.isDestroy)
            {
                return;
            }

            if (XMain.instance.lobby == null)
            {
                return;
            }

            go.transform.parent = XMain.instance.lobby.cardAnimPanel.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0f);

            go.gameObject.SetActive(true);
        }
    }
}
