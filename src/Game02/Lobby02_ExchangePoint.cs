/*
 * Tracks the player's bank points and pushes each change to the open exchange page and the red
 * envelope label. In red-envelope mode a click sends a fixed 300-point exchange; otherwise it
 * opens an ExchangePointPage. The server's command 40 reply arrives through Game02.GraphicUpdate
 * in RcvExchangePointData.
 */
using UnityEngine;
using Communication;
using Lobby;
using Utility;

namespace Game02
{
    public class ExchangePointMgr : MonoBehaviour
    {
        public Game02 m_Root = null;
        public GameObject m_ExchangePointPrefab = null;
        private int m_PlayerPoint = 0;
        private ExchangePointPage m_ExchangePointPage = null;
        
        public void UpdatePlayerPoint(int Point , bool bShowMessage)
        {
            m_PlayerPoint = Point;
            if (m_ExchangePointPage != null)
            {
                m_ExchangePointPage.UpdatePoint(m_PlayerPoint , bShowMessage);
            }
            if (bShowMessage)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102006), null, null, MsgBoxType.MsgBoxType_Ok);
            }

            if (m_Root != null && m_Root.redEnvelopePanel != null)
            {
                m_Root.redEnvelopePanel.currentPoint.text = m_PlayerPoint.ToString();
            }
        }

        void OnredEnvelopePanel(GameObject Sender)
        {
            if (m_Root != null && m_Root.redEnvelopePanel != null)
                m_Root.redEnvelopePanel.ShowBack();
        }
        
        public void onClickExchangePoint()
        {
            // A stored red code of 1 means the red-envelope flow. Below 300 points it moves the
            // code to 2 and shows message 102019; with 300 or more it sends [2, 40, three bytes of
            // 300].
            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey(), 0) == 1)
            {
                if (Lobby.Lobby.redGuideTest)
                {
                    checkRedEnvelopePoint();
                    return;
                }

                if (m_PlayerPoint < 300)
                {
                    PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(), 2);
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102019), OnredEnvelopePanel, null, MsgBoxType.MsgBoxType_Ok);
                }
                else
                {
                    byte[] Head = new byte[] { (byte)2, (byte)40 };
                    byte[] Data = ServiceHardSocket.mergeArray(new byte[][] { Head, ServiceHardSocket.intto3Bytes(300) });
                    XMain.instance.send(Data);
                }
            }
            else
            {
                // Opens at most one page at a time. A page destroyed by Unity compares equal to
                // null, so the next click opens a new one.
                if (m_ExchangePointPage == null)
                {
                    m_ExchangePointPage = m_Root.OpenPage<ExchangePointPage>(m_ExchangePointPrefab, m_Root.transform);
                    UpdatePlayerPoint(m_PlayerPoint , false);
                }
            }
        }

        public int GetPlayerPoint()
        {
            return m_PlayerPoint;
        }

        private void checkRedEnvelopePoint()
        {
            // Moves the red code from 1 to 2 when store points are on, or to 3 otherwise. The
            // message box callback then shows the red envelope panel.
            if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey(), 0) == 1)
            {
                if (RentetiaUtility.m_UseStorePoint)
                {
                    PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(), 2);
                }
                else
                {
                    PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(), 3);
                }
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102158), OnredEnvelopePanel, null, MsgBoxType.MsgBoxType_Ok);
            }
        }
        
        public bool RcvExchangePointData(ref byte[] Data)
        {
            // The reply must hold at least 12 bytes: money is read from offset 5 and points from
            // bytes 9..11. Passing true shows the success message and closes the open page.
            checkRedEnvelopePoint();

            BasicInfo.Money = ServiceHardSocket.bytesToInt32(Data, 5);

            byte[] PointData = new byte[4] { 0, Data[9], Data[10], Data[11] };
            int Point = ServiceHardSocket.bytesToInt32(PointData, 0);
            UpdatePlayerPoint(Point, true);

            return true;
        }
    }
}
