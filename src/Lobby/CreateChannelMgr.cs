/*
 * Runs a lobby dialog for creating a channel. The open handler shows the page only when the player
 * level is above zero. The confirm handler rejects an empty or invalid name, sends the request,
 * clears both inputs and hides the page. A name rejected by validation leaves the page open with a
 * message shown.
 */
using UnityEngine;
using System.Text;
using Utility;
using Communication;

namespace Lobby
{
    public class CreateChannelMgr : MonoBehaviour
    {
        public GameObject m_CreateChannelPage;
        public UIInput m_ChannelPsw;
        public UIInput m_ChannelName;

        public void OnCreateChannelBtnClick()
        {
            if (BasicInfo.Level <= 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21103));
                return;
            }
            NGUITools.SetActive(m_CreateChannelPage.gameObject, true);
        }

        public void OnSureBtnClick()
        {
            if (string.IsNullOrEmpty(m_ChannelName.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(306));
                return;
            }
            if (CheckChannelNameVaild())
            {
                // The payload is a two-byte header followed by the UTF-16 bytes of the name and
                // password joined by a comma, for example "Room,abc".
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0, 19 }, 
                                                                Encoding.Unicode.GetBytes(m_ChannelName.value + "," + m_ChannelPsw.value) }));
                m_ChannelPsw.value = string.Empty;
                m_ChannelName.value = string.Empty;
                OnCancelBtnClick();
            }
        }

        public void OnCancelBtnClick()
        {
            NGUITools.SetActive(m_CreateChannelPage.gameObject, false);
        }

        private bool CheckChannelNameVaild()
        {                                  
            string ChannelName = m_ChannelName.value;
            string ChannelHeadCheck = RentetiaUtility.GetSystemMsg(21105);
            // Rejects a name equal to the configured prefix plus 0 through 99, so with prefix P,
            // "P7" fails while "P100" passes.
            for (int i = 0; i < 100; i++)
            {
                if (ChannelName.Equals(ChannelHeadCheck + i))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21104));
                    OnCreateChannelBtnClick();
                    return false;
                }
            }
            string sKeyString = RentetiaUtility.GetSystemMsg(25907);
            // A single space as the list means there are no words to filter.
            if (sKeyString == " ")
                return true;

            // Any entry found anywhere inside the name rejects it, not only an exact match.
            string[] strDirtyString = sKeyString.Split(',');
            for (int i = 0; i < strDirtyString.Length; i++)
            {
                if (ChannelName.Contains(strDirtyString[i]))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21104));
                    OnCreateChannelBtnClick();
                    return false;
                }
            }
            return true;
        }
    }
}
