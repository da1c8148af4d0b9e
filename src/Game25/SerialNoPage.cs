/*
 * Reads a code from the input field. When the code is exactly 16 characters, it sends the code
 * after header 25/11 and closes the page; empty or wrong-length input only shows a message.
 */
using UnityEngine;
using Utility;
using Communication;
using System.Text;


namespace Game25
{
    public class SerialNoPage : MonoBehaviour
    {
        public GameObject SerialNoInput;
        private string SerialNoInputString;
        void Awake()
        {

        }

        /// <summary>
        /// 确认提交兑换码
        /// </summary>
        public void OnClickSerialNoOK()
        {
            if (SerialNoInput == null)
            {
                return;
            }
            
            UIInput SerialNoInputUIInput = SerialNoInput.GetComponent<UIInput>();
            if (SerialNoInputUIInput == null)
            {
                return;
            }

            SerialNoInputString = SerialNoInputUIInput.value;
            if (string.IsNullOrEmpty(SerialNoInputString))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(125003), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
            else
            {
                if (SerialNoInputString.Length == 16)
                {
                    byte[] m_head = new byte[] { 25, 11 };
                    // Encoding.Unicode is UTF-16 little-endian, so 16 characters become 32 bytes
                    // after the two header bytes.
                    byte[] m_input = ServiceHardSocket.mergeArray(new byte[][] { m_head, Encoding.Unicode.GetBytes(SerialNoInputString) });
                    XMain.instance.send(m_input);
                    OnClickCancel();
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(125004), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
            }
        }

        /// <summary>
        /// 取消提交兑换码
        /// </summary>
        public void OnClickCancel()
        {
            // Closing only destroys the page object, after which SerialNoMgr's reference compares
            // equal to null.
            Destroy(this.gameObject);
        }
    }
}
