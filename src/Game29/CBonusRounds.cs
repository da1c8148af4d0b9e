/*
 * Keeps a row of counter labels and a history panel in step with each round. A non-bonus round
 * counts up the first label. A bonus round shifts the counts one label along and restarts the
 * first at zero. A received byte packet reloads all labels and the history, then picks background
 * music from the first label's count.
 */
using UnityEngine;

namespace Game29
{
    public class BonusRounds : MonoBehaviour
    {
        public UILabel[] m_Label;
        public Public.CHistoricalInfo m_HistoricalInfo;

        void Start()
        {
        }
        public void UpdateBonusData(bool bIsBonus, int iBet, int TotalGameMoney)
        {
            m_HistoricalInfo.updateHistoricalData(bIsBonus, iBet, TotalGameMoney, 1);

            if (bIsBonus)
            {
                // Walks from the last label down so each label copies its neighbour's old text
                // before that neighbour is overwritten; for example "3","7","2" becomes
                // "0","3","7" and the last count drops off.
                for (int i = m_Label.Length - 1; i > -1; i--)
                {
                    if (i > 0)
                    {
                        m_Label[i].text = m_Label[i - 1].text;
                    }
                    else
                    {
                        m_Label[i].text = "0";
                    }
                }
            }
            else
            {
                // int.Parse throws if the label holds text that is not a whole number.
                int iRight = int.Parse(m_Label[0].text);
                m_Label[0].text = (++iRight).ToString();
            }
        }

        public void recvUpdateHistory(ref byte[] Data)
        {
            ByteArray baRecvByte = new ByteArray(Data);

            // Skips the packet's first byte. Each label then takes a 2-byte integer in order, and
            // the history panel reads from wherever the labels left off, so this order must stay.
            baRecvByte.position = 1;

            for (int i = 0; i < m_Label.Length; i++)
            {
                m_Label[i].text = baRecvByte.readInt(2).ToString();
            }
            m_HistoricalInfo.setHistoricalData(baRecvByte);

            SoundManager.GetInstance.PlaySound_BG(SoundManager.GetInstance.getChooseBgm(getNoBonusRound), true);
        }

        public void SetNextDayHistoryData(ref byte[] historyData)
        {
            m_HistoricalInfo.recvHistoricalData(ref historyData);
        }

        public void SetGameIsPlaying()
        {
            m_HistoricalInfo._bPlaying = true;
        }

        public int getNoBonusRound
        {
            get
            {
                return int.Parse(m_Label[0].text);
            }
        }
    }
}
