/*
 * A yes/no confirmation box for exchanging points. SetYNBoxType fills the message with the point
 * amount and sends the Yes, No and Mask clicks to one handler. OnClickEvent first signals the
 * Game02 scene object. On Yes, if a StorePointMgr was assigned, it shows a follow-up message box
 * whose OK goes to that manager. Each of the three named clicks destroys the box.
 */
using UnityEngine;
using Utility;
using System.Security.Cryptography;
using Game02;

namespace Game02
{
    public class ExchangePointYNBox : MonoBehaviour
    {
        [HideInInspector]
        public StorePointMgr m_StorePointMgr;

        /// <summary>
        /// Point amount kept from SetYNBoxType so the Yes branch can put it into the follow-up
        /// message twice.
        /// </summary>
        private int m_Point;

        public void SetYNBoxType(byte Type, int Point)
        {
            m_Point = Point;
            // Type 0 picks message 102107 and any other value picks 102108; the point count fills
            // the format placeholder.
            transform.FindChild("Content").GetComponent<UILabel>().text = string.Format(RentetiaUtility.GetSystemMsg(Type == 0 ? 102107 : 102108), Point.ToString());
            UIEventListener.Get(transform.FindChild("YesBtn").GetComponent<UIButton>().gameObject).onClick = OnClickEvent;
            UIEventListener.Get(transform.FindChild("NoBtn").GetComponent<UIButton>().gameObject).onClick = OnClickEvent;
            UIEventListener.Get(transform.FindChild("Mask").GetComponent<UISprite>().gameObject).onClick = OnClickEvent;

            Debug.Log("public void SetYNBoxType( byte Type, int Point )");

        }


        void OnClickEvent(GameObject Sender)
        {
            if (Sender == null)
            {
                return;
            }
            Game02 game02 = GameObject.FindObjectOfType<Game02>();

            
            if (game02 != null)
            {
                // If isReceive80 or isReceive81 is set, StartRouttle runs at once; otherwise
                // isExchangePointSuccess is set for Game02 to act on later. This happens for No
                // and Mask clicks as well as Yes.
                if (game02.isReceive80 || game02.isReceive81)
                {
                    game02.StartRouttle();
                }
                else
                {
                    game02.isExchangePointSuccess = true;
                }
            }
            // Dispatch on the clicked object's name; a sender with any other name leaves the box
            // in place.
            switch (Sender.name)
            {
                case "YesBtn":
                    if (m_StorePointMgr != null) //來自點數兌換
                    {
                        UIMsgBox.Show(string.Format(RentetiaUtility.GetSystemMsg(102109), m_Point.ToString(), m_Point.ToString()), new UIMsgBox.OnClickEvent(m_StorePointMgr.OnSureExchangePointClick), null, MsgBoxType.MsgBoxType_Ok);
                    }
                    // DestroyImmediate removes the box inside this click, after the follow-up
                    // message box has been requested.
                    DestroyImmediate(gameObject);
                    break;
                case "NoBtn":
                case "Mask":
                    {
                        DestroyImmediate(gameObject);
                    }
                    break;
            }
        }
    }
}
