/*
 * Manages the serial number page. OnClickSerialNoBtn opens one SerialNoPage through
 * Game25.OpenPage when none is open. RcvSerialNoData, which Game25 calls for message type 11,
 * shows a message box chosen by the result code in byte 2.
 */
using UnityEngine;
using Utility;

namespace Game25
{
    public class SerialNoMgr : MonoBehaviour
    {
        public Game25 root;
        public GameObject SerialNoPagePrefab;

        public SerialNoPage m_SerialNoPage;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 开确认页面
        /// </summary>
        public void OnClickSerialNoBtn()
        {
            // A destroyed page compares equal to null, so the page can be opened again after
            // OnClickCancel.
            if (m_SerialNoPage == null)
            {
                //开页面
                m_SerialNoPage = root.OpenPage(SerialNoPagePrefab, "SerialNoPage", root.transform) as SerialNoPage;
            }
        }

        public bool RcvSerialNoData(ref byte[] Data)
        {
            // Codes 0 to 5 each map to one system message, any other code shows nothing, and the
            // method returns true in every case.
            switch (Data[2])
            {
                case 0:			// 兑换成功
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21041), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
                case 1:         // 兑换码错误
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21042), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
                case 2:			// 兑换码已过期
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21043), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
                case 3:			// 兑换码持有者和现在已登记持有者不同
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21044), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
                case 4:         // 兑换码已经被使用过
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21045), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
                case 5:			// 尚未得到兑换码
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21046), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }
                    break;
            }
            return true;
        }
    }
}
