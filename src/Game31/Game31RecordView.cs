/*
 * Shows a 20-row history as two parallel columns of labels, TxTArray_B and TxTArray_P, with each
 * row decoded from one packed result value. Awake binds the labels once from children named "1" to
 * "20", so it must run before AddRecord or RefreshRecord touch the arrays. RefreshRecord rewrites
 * all 20 rows from a byte stream, while AddRecord shifts every row down one slot and writes the
 * new value into row 0. Both decode values the same way through the shared scratch fields sum, bj,
 * result and point, and color labels through one reused color value.
 */
using UnityEngine;
using Utility;

namespace Game31
{
    public class Game31RecordView : MonoBehaviour
    {
        public GameObject m_Self;
        public GameObject TxTArray_B;
        public GameObject TxTArray_P;
        public UIScrollView m_ScrollViewl;
        public UIScrollBar m_SpeUIScrollBar;
        /// <summary>
        /// Row 0 holds the newest entry, and index k holds the label whose child is named k + 1.
        /// </summary>
        private UILabel[] txtRecord_B = new UILabel[20];
        private UILabel[] txtRecord_P = new UILabel[20];
        /// <summary>
        /// This is changed channel by channel before each assignment. Color is a struct, so each
        /// label gets its own copy, and later changes don't affect labels already colored.
        /// </summary>
        Color color = new Color(0, 0, 0);
        /// <summary>
        /// Awake, AddRecord and RefreshRecord all use this as a loop counter, and each resets it
        /// before use.
        /// </summary>
        private int SetIndex_i;
        private int sum;
        private bool bj;
        private int result;
        private int point;
        void Awake()
        {
            SetIndex_i = 0;
            while (SetIndex_i < 20)
            {
                // The lookup is by child name: index 0 finds "1" and index 19 finds "20". Both
                // parents need all twenty children, because the result is used at once.
                txtRecord_B[SetIndex_i] = TxTArray_B.transform.FindChild(string.Format("{0}", SetIndex_i + 1)).GetComponent<UILabel>();
                txtRecord_P[SetIndex_i] = TxTArray_P.transform.FindChild(string.Format("{0}", SetIndex_i + 1)).GetComponent<UILabel>();
                txtRecord_B[SetIndex_i].text = string.Empty;
                txtRecord_P[SetIndex_i].text = string.Empty;
                SetIndex_i++;
            }
        }
        public void show()
        {
            // Setting the scroll bar to 0 and resetting the view returns the list to its starting
            // scroll position each time it opens.
            m_Self.SetActive(true);
            m_SpeUIScrollBar.value = 0;
            m_ScrollViewl.ResetPosition();
        }
        public void hide()
        {
            m_Self.SetActive(false);
        }
        //追加历史记录
        public void AddRecord(int data)
        {
            sum = 0;
            bj = false;
            result = 0;
            point = 0;
            //下标为18，进入循环，一条一条下移。
            SetIndex_i = 18;
            while (SetIndex_i >= 0)
            {
                txtRecord_B[SetIndex_i + 1].text = txtRecord_B[SetIndex_i].text;
                txtRecord_B[SetIndex_i + 1].color = txtRecord_B[SetIndex_i].color;

                txtRecord_P[SetIndex_i + 1].text = txtRecord_P[SetIndex_i].text;
                txtRecord_P[SetIndex_i + 1].color = txtRecord_P[SetIndex_i].color;

                SetIndex_i--;
            }
            sum = data;
            // Bit 7 marks the BlackJack case. For a byte, any value of 128 or more makes the shift
            // positive.
            if (sum >> 7 > 0)
            {
                bj = true;
            }
            else
            {
                bj = false;
            }
            // Bits 5-6 give the result code (0-3), and bits 0-4 give the point value (0-31). For
            // example, 0x35 gives bj false, result (0x20 >> 5) = 1 and point 0x15 = 21. Row 0 then
            // shows message 25474 in red and "21" in cyan.
            result = (sum & 0x60) >> 5;
            point = sum & 0x1f;
            switch (result)
            {
                case 0:
                    txtRecord_P[0].text = RentetiaUtility.GetSystemMsg(25473);
                    color.r = 1;
                    color.g = 1;
                    color.b = 0;
                    txtRecord_P[0].color = color;
                    break;
                case 1:
                    txtRecord_P[0].text = RentetiaUtility.GetSystemMsg(25474);
                    color.r = 1;
                    color.g = 0;
                    color.b = 0;
                    txtRecord_P[0].color = color;
                    break;
                default:
                    txtRecord_P[0].text = "-";
                    color.r = 0;
                    color.g = 1;
                    color.b = 0;
                    txtRecord_P[0].color = color;
                    break;
            }
            // When bit 7 is set, the row shows "BlackJack" whatever point holds.
            if (bj)
            {
                txtRecord_B[0].text = "BlackJack";
                color.r = 1f;
                color.g = 0.7843f;
                color.b = 0;
                txtRecord_B[0].color = color;
            }
            else
            {
                txtRecord_B[0].text = point.ToString();
                // Points 1-21 are shown in cyan and 22-31 in orange. Point 0 blanks the text of
                // both labels in the row, including the result text just written.
                if (point <= 21 && point != 0)
                {
                    color.r = 0f;
                    color.g = 1;
                    color.b = 1;
                    txtRecord_B[0].color = color;
                }
                else if (point > 21)
                {
                    color.r = 1;
                    color.g = 0.6078f;
                    color.b = 0.2549f;
                    txtRecord_B[0].color = color;
                }
                else
                {
                    txtRecord_P[0].text = string.Empty;
                    txtRecord_B[0].text = string.Empty;
                }
            }
        }
        //刷新历史记录
        public void RefreshRecord(ByteArray data)
        {
            // The loop reads exactly 20 unsigned bytes from data, the first going to row 0 and the
            // last to row 19, so the stream must hold at least that many from its read position.
            // Each row is decoded as in AddRecord, with no shifting.
            sum = 0;
            bj = false;
            result = 0;
            point = 0;
            SetIndex_i = 0;
            while (SetIndex_i < 20)
            {
                sum = data.readUnsignedByte();
                if (sum >> 7 > 0)
                {
                    bj = true;
                }
                else
                {
                    bj = false;
                }
                result = (sum & 0x60) >> 5;
                point = sum & 0x1f;
                switch (result)
                {
                    case 0:
                        txtRecord_P[SetIndex_i].text = RentetiaUtility.GetSystemMsg(25473);
                        color.r = 1;
                        color.g = 1;
                        color.b = 0;
                        txtRecord_P[SetIndex_i].color = color;
                        break;
                    case 1:
                        txtRecord_P[SetIndex_i].text = RentetiaUtility.GetSystemMsg(25474);
                        color.r = 1;
                        color.g = 0;
                        color.b = 0;
                        txtRecord_P[SetIndex_i].color = color;
                        break;
                    default:
                        txtRecord_P[SetIndex_i].text = "-";
                        color.r = 0;
                        color.g = 1;
                        color.b = 0;
                        txtRecord_P[SetIndex_i].color = color;
                        break;
                }
                // For example, byte 0x96 has bit 7 set, so this row shows "BlackJack" and ignores
                // its point value of 22. Its result bits are 00, which selected message 25473 in
                // yellow.
                if (bj)
                {
                    txtRecord_B[SetIndex_i].text = "BlackJack";
                    color.r = 1;
                    color.g = 0.7843f;
                    color.b = 0;
                    txtRecord_B[SetIndex_i].color = color;
                }
                else
                {
                    txtRecord_B[SetIndex_i].text = point.ToString();
                    if (point <= 21 && point != 0)
                    {
                        color.r = 0;
                        color.g = 1;
                        color.b = 1;
                        txtRecord_B[SetIndex_i].color = color;
                    }
                    else if (point > 21)
                    {
                        color.r = 1;
                        color.g = 0.6078f;
                        color.b = 0.2549f;
                        txtRecord_B[SetIndex_i].color = color;
                    }
                    else
                    {
                        txtRecord_P[SetIndex_i].text = string.Empty;
                        txtRecord_B[SetIndex_i].text = string.Empty;
                    }
                }
                SetIndex_i++;
            }
        }
    }
}
