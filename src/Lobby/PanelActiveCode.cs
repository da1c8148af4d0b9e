/*
 * Fills the ActiveCodeField array from a packet of comma-separated UTF-16 text, two values per
 * field, then enables the active-code button on the launch bar. Closing the panel goes through
 * launchBar.switchACode(null).
 */
using UnityEngine;
using Lobby;
using Public;

namespace Lobby
{
    public class PanelActiveCode : MonoBehaviour
    {
        public ActiveCodeField[] activeCodeField;
        void Start()
        {

        }

        void Update()
        {

        }

        public bool onRecvData( ref byte[] data)
        {
            // The first 2 bytes are a header; the text runs from byte 2 to the end of the packet.
            string src = TextTool.safeGetUTF16String(data, 2, data.Length - 2);
            string[] arr = src.Split(',');
            // Field i takes items 2i and 2i+1, so 3 fields need at least 6 items. Extra items are
            // ignored, and too few rejects the whole packet.
            if (arr.Length < activeCodeField.Length * 2)
            {
                Debug.LogError("ActiveCode Data length is wrong");
                return false;
            }
            for (int i = 0; i < activeCodeField.Length; ++i )
            {
                string newst = arr[i * 2];
                string oldst = arr[i * 2 + 1];
                // An empty second value uses the single-argument set.
                if (string.IsNullOrEmpty(oldst))
                {
                    activeCodeField[i].set(newst);
                }
                else
                {
                 	activeCodeField[i].set(newst,oldst);
                }
            }
            // The button is enabled only after every field has been filled.
            XMain.instance.lobby.launchBar.enableACodeBtn();
            return true;
		}

		// 关闭按钮
		public void OnClickClose(){
			XMain.instance.lobby.launchBar.switchACode(null);
		}


    }
}
