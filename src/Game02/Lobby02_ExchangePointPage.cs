/*
 * Lets the player type a point amount to exchange, checks it against the last balance pushed in by
 * ExchangePointMgr, and sends the request. The page destroys itself after every click, and also
 * when a successful update arrives.
 */
using UnityEngine;
using Communication;
using Utility;

namespace Game02
{
    public class ExchangePointPage : MonoBehaviour
    {
        private int m_BankPoint = 0;
        public void OnExchangePointClick()
        {
            // An empty value gives message 102003, non-numeric text closes the page with no
            // message, zero or less gives 102005, and more than the balance gives 102004. For
            // example, with a balance of 500, an input of 600 gives 102004. Only 1 to 500 sends
            // [2, 40, three bytes].
            int ExchangeCount = 0;
            UIInput input = transform.FindChild("ExchangeEditBox").GetComponent<UIInput>();
            string value = input.value;

            if (string.IsNullOrEmpty(value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102003), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (int.TryParse(value, out ExchangeCount))
            {
                if (ExchangeCount > 0)
                {
                    if (ExchangeCount <= m_BankPoint)
                    {
                        byte[] Head = new byte[] { (byte)2, (byte)40 };
                        byte[] Data = ServiceHardSocket.mergeArray(new byte[][] { Head, ServiceHardSocket.intto3Bytes(ExchangeCount) });
                        XMain.instance.send(Data);
                    }
                    else
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102004), null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102005), null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// bShowMessage is true only for a server-confirmed exchange, which closes the page once
        /// the new balance is shown.
        /// </summary>
        public void UpdatePoint(int Point , bool bShowMessage)
        {
            m_BankPoint = Point;
            UILabel BankPointLabel = transform.FindChild("CurrentPoint").GetComponent<UILabel>();
            BankPointLabel.text = m_BankPoint.ToString();
            if (bShowMessage)
            {
                Destroy(gameObject);
            }
        }
    }
}
