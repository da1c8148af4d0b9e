/*
 * Checks input words against a dated keyword table read from system messages. Init must be called
 * first to load the table. EnterText then looks up the keyword active today and compares each
 * input word. Depending on the result it returns a fixed byte packet built by
 * ServiceHardSocket.mergeArray, or shows a time-limited message and returns null.
 */
using UnityEngine;
using System.Collections;
using Communication;
using System;
using Utility;
namespace Lobby
{
    /// <summary>
    /// 輸入文字檢查
    /// </summary>
    public class XUKeyWord
    {
        /// <summary>
        /// Result of the last EnterText scan: 0 is no match, 1 is an exact match of today's
        /// keyword, and 2 is a match of some other keyword in the table.
        /// </summary>
        private int iInputStatus = 0;

        /// <summary>
        /// Parallel lists: the same index holds one entry's start date, keyword and lower-case
        /// keyword.
        /// </summary>
        private System.Collections.ArrayList arrDate = new System.Collections.ArrayList();
        private System.Collections.ArrayList arrKeyWord = new System.Collections.ArrayList();
        private System.Collections.ArrayList arrCompare = new System.Collections.ArrayList();

        /// <summary>
        /// 先清空陣列重讀
        /// </summary>
        public void Init()
        {
            DateTime dtTemp = System.DateTime.Now;
            String strTemp = dtTemp.ToString("yyyy-MM-dd");

            arrDate.Clear();
            arrCompare.Clear();
            arrKeyWord.Clear();

            // Reads the seven message IDs from 25327 to 25333. Each entry of the form date,keyword
            // is kept, and any message without a comma is skipped.
            for (int i = 25327; i < 25334; i++)
            {
                String strGet = RentetiaUtility.GetSystemMsg(i);
                if (strGet.Contains(","))
                {
                    String[] strTempGet = strGet.Split(',');

                   

                    arrDate.Add(strTempGet[0]);
                    arrKeyWord.Add(strTempGet[1]);
                    arrCompare.Add(strTempGet[1].ToLower());
                }
            }
        }

        /// <summary>
        /// 判斷現在時間是否有關鍵字
        /// </summary>
        /// <returns></returns>
        private string getKeyWord()
        {
            //判斷時間用
            for (int i = 0; i < arrDate.Count; i++)
            {
                // Convert.ToDateTime parses with the current culture and throws on an unparsable
                // date. Each keyword stays active for seven days from its start date, both ends
                // included, and the first active entry wins.
                DateTime dtStart = Convert.ToDateTime(arrDate[i]);
                DateTime dtEnd1 = dtStart.AddDays(7);

                if (DateTime.Now >= dtStart && DateTime.Now <= dtEnd1)
                {
                    return arrKeyWord[i].ToString();
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// 輸入文字
        /// </summary>
        /// <param name="stArray"></param>
        /// <returns></returns>
        public Byte[] EnterText(String[] stArray)
        {
            if (stArray == null)
            {
                return null;
            }

            DateTime dtNow = System.DateTime.Now;
            // Today from 20:00 to 23:00 is the window in which status 2 shows its message.
            DateTime dtCheckTime = Convert.ToDateTime((System.DateTime.Now.ToString("yyyy-MM-dd ") + "20:00"));
            DateTime dtCheckTimeEnd = dtCheckTime.AddHours(3);

            Byte[] btGet = null;
            String strKeyWort = String.Empty;
            //改成今天的日期取出今天的關鍵字
            strKeyWort = getKeyWord();
            // When no keyword is active today, nothing is checked and null is returned.
            if (String.IsNullOrEmpty(strKeyWort))
            {
                return null;
            }

            //先判斷全部強等關鍵字
            iInputStatus = 0;
            for (int i = 0; i < stArray.Length; i++)
            {
                // The comparison with the lower-cased keyword is case-sensitive, so input must
                // already be lower case to match. An exact hit stops the scan, while a hit on any
                // keyword in the table (status 2) keeps scanning for an exact one.
                if (stArray[i].Equals(strKeyWort.ToLower()))
                {
                    iInputStatus = 1;
                    break;
                }
                else if (arrCompare.Contains(stArray[i].ToString()))
                {
                    iInputStatus = 2;
                }
            }


            if (iInputStatus == 1)
            {
                // If the daily check returns false, a fixed byte packet is returned. Otherwise a
                // message is shown between 23:00 and midnight, and null is returned.
                if (RentetiaUtility.sayhi活動今日是否領取() == false)
                {
                    btGet = ServiceHardSocket.mergeArray(new byte[][] { new byte[]{0x00,0x0f,0x11,0x62,0x9e} });
                }
                else
                {
                    DateTime dtCheckTime2 = Convert.ToDateTime((System.DateTime.Now.ToString("yyyy-MM-dd ") + "23:00"));
                    DateTime dtCheckTimeEnd2 = dtCheckTime2.AddHours(1);
                    Debug.Log("Start = "+dtCheckTime2.ToString());
                    Debug.Log("End = "+dtCheckTimeEnd2.ToString());
                    if (dtNow >= dtCheckTime2 && dtNow <= dtCheckTimeEnd2)
                    {
                        Debug.Log("活動時間");
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25290));
                    }
                }
                return btGet;
            }
            else if (iInputStatus == 2)
            {
                if (dtNow >= dtCheckTime&&dtNow<=dtCheckTimeEnd)
                {
                    String strUIMsg22 = String.Format(RentetiaUtility.GetSystemMsg(25175), strKeyWort);
                    UIMsgBox.Show(strUIMsg22);
                }
            }
            return btGet;
        }
    }
}
