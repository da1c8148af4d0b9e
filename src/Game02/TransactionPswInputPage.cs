/*
 * Fills the password page texts for password modes 13 and 14, the values Game02 stores in
 * m_UsePswType; any other type leaves the page unchanged.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class TransactionPswInputPage : MonoBehaviour
    {
        public void SetType(int Type)
        {
            if (Type == 13 || Type == 14)
            {
                UILabel title = transform.FindChild("Title").GetComponent<UILabel>();
                UILabel input = transform.FindChild("PswInput").GetComponentInChildren<UILabel>();
                // The title and the input label use the same message: 102025 for mode 14 and
                // 102026 for mode 13.
                title.text = RentetiaUtility.GetSystemMsg(Type == 14 ? 102025 : 102026);
                input.text = RentetiaUtility.GetSystemMsg(Type == 14 ? 102025 : 102026);

                UILabel certain = transform.FindChild("SureBtn/Caption").GetComponent<UILabel>();
                certain.text = RentetiaUtility.GetSystemMsg(167);

                UILabel cancel = transform.FindChild("CancelBtn/Caption").GetComponent<UILabel>();
                cancel.text = RentetiaUtility.GetSystemMsg(168);
            }
        }
    }
}
