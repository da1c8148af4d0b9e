/*
 * Keeps the newest instance in a static field and turns a language button press into the stored
 * language.
 */
using UnityEngine;

namespace Public
{
    // 選擇語系: 語系鈕的名稱是語系代碼 (0 繁中); 選定後存檔 (RentetiaLanguage), 下次自動登入時沿用
    public class SelectLanguage : MonoBehaviour
    {
        public static SelectLanguage instance;

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            // Only the current instance clears the field, so a newer object's reference survives
            // an older one's destruction.
            if (instance == this)
            {
                instance = null;
            }
        }

        public void OnButtonClickMlg(GameObject go)
        {
            int code;
            // A null button, or a name that is not a non-negative integer, changes nothing.
            if (go == null || !int.TryParse(go.name, out code) || code < 0)
            {
                return;
            }
            Utility.RentetiaUtility.languageCode = code;
            // The name text is saved as written.
            Utility.RentetiaUtility.EscapeURLSetString("RentetiaLanguage", go.name);
        }
    }
}
