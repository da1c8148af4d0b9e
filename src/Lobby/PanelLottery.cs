/*
 * Holds lottery state in static lists so it outlives the panel. Held ticket numbers (LotteryList)
 * are split into current-draw and next-draw lists by matching date digits in each ten-digit number
 * against the draw date from setDate. The static add, del, clear and setDate change this state and
 * then call refreshUI. refreshUI reclassifies every ticket through UpdateToBag and, if the lobby's
 * panel object has this component, redraws it through UpdateToUI. Log lines go straight to the
 * panel when it exists; otherwise they are buffered and drained one per 0.1 seconds. luckyFinish
 * swaps the next-draw tickets in after the deal animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Utility;

namespace Lobby
{
    public class PanelLottery : MonoBehaviour
    {
        public UILabel lblAward;
        public UILabel lblDate;
        public UITextList listLog;
        public UITextList listLottery;
        /// <summary>
        /// How many of these line sprites are visible follows the number of current-draw tickets;
        /// see UpdateToUI.
        /// </summary>
        public UISprite[] speLotteryLine;
        public UILabel lblTicketNumber;

        /// <summary>
        /// Holds log lines written while no panel exists, or before GraphicUpdate drains them.
        /// </summary>
        static List<string> LogList = new List<string>();
        static List<int> LotteryList = new List<int>();
        public static int award = 0; //奖金
        /// <summary>
        /// The draw time after conversion in setDate; shown in lblDate.
        /// </summary>
        static DateTime date = new DateTime();

        /// <summary>
        /// The MMdd string is parsed as an int, so March 15 becomes 315; only the last two digits
        /// (the day) are used later.
        /// </summary>
        static int OpenDay = 0;     //开奖日期
        static int OpenPreDay = 0;  //前一次开奖日期
        /// <summary>
        /// Tickets counted for the current draw; UpdateToBag keeps both this list and nextNumbers
        /// sorted and free of duplicates.
        /// </summary>
        static List<int> currentNumbers = new List<int>();
        static List<int> nextNumbers = new List<int>();


        /// <summary>
        /// The raw file-time value; 0 leaves the date label blank. Until setDate sets OpenDay,
        /// UpdateToBag classifies nothing.
        /// </summary>
        static long m_date = 0;

        void Start()
        {
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
            // The default log line is added once, shortly after start, and only when the lobby is
            // not under lottery.
            Invoke("addDefaultLog", 0.1f);
        }

        void OnDestroy()
        {
            // Only the on-screen lists are cleared; the static state survives for the next panel.
            listLog.Clear();
            listLottery.Clear();
        }

        void GraphicUpdate()
        {
            if (LogList.Count > 0)
            {
                listLog.Add(LogList[0]);
                // One buffered line moves to the panel per 0.1-second tick, in arrival order.
                LogList.RemoveAt(0);
            }
        }

        void addDefaultLog()
        {
            if (!XMain.isDestroy && XMain.instance.lobby != null && !XMain.instance.lobby.isUnderLottery)
                addLog(RentetiaUtility.GetSystemMsg(21173));
        }

        /// <summary>
        /// 福利彩发牌动画播放完成回调
        /// </summary>
        public static void luckyFinish()
        {
            GameObject goUI = XMain.instance.lobby.panelLottery;
            if (goUI == null)
                return;
            PanelLottery panelLine = goUI.GetComponent<PanelLottery>();
            if (panelLine == null)
                return;
            panelLine.setLuckyFinish();
        }

        /// <summary>
        /// LotteryList is replaced by the former next-draw tickets and both split lists are
        /// emptied. refreshUI then sorts these tickets again against the current date.
        /// UpdateNumbers runs first so the displayed list is cleared.
        /// </summary>
        public void setLuckyFinish()
        {
            LotteryList.Clear();
            currentNumbers.Clear();
            for (int i = 0; i < nextNumbers.Count; ++i)
            {
                LotteryList.Add(nextNumbers[i]);
            }
            nextNumbers.Clear();
            UpdateNumbers();
            refreshUI();

        }

        //向公告板添加一个
        public static void add(int number)
        {
            // A duplicate number is ignored.
            if (LotteryList.Contains(number))
                return;

            LotteryList.Add(number);

            refreshUI();
        }

        //删除一个
        public static void del(int number)
        {
            if (!LotteryList.Contains(number))
                return;

            LotteryList.Remove(number);
            // The number is removed from all three lists and the new ticket total is pushed to the
            // launch bar.
            currentNumbers.Remove(number);
            nextNumbers.Remove(number);
            updateTicketNumbers();
            refreshUI();
        }


        public static void clear()
        {
            LogList.Clear();
            LotteryList.Clear();
            currentNumbers.Clear();
            nextNumbers.Clear();
            refreshUI();
        }

        static void refreshUI()
        {
            
            // Tickets are reclassified before any lobby check, so the lists stay current even when
            // no panel is shown.
            UpdateToBag();
            if (XMain.isDestroy)
                return;
            if (XMain.instance.lobby == null)
                return;
            GameObject goUI = XMain.instance.lobby.panelLottery;
            if (goUI == null)
                return;
            PanelLottery panelLottery = goUI.GetComponent<PanelLottery>();
            if (panelLottery == null)
                return;
            panelLottery.UpdateToUI();

        }

        //插入公告板日志
        public static void addLog(string log)
        {


            GameObject goUI = XMain.instance.lobby.panelLottery;
            if (goUI == null)
            {
                // When more than 70 lines are buffered, the oldest is dropped before adding, so
                // the buffer holds at most 71.
                if (LogList.Count > 70)
                    LogList.RemoveAt(0);
                LogList.Add(log);
                return;
            }
            PanelLottery panelLottery = goUI.GetComponent<PanelLottery>();
            if (panelLottery == null)
            {
                if (LogList.Count > 70)
                    LogList.RemoveAt(0);
                LogList.Add(log);
                return;
            }
            panelLottery.listLog.Add(log);

        }


        public static void setDate(long a_date)
        {
            m_date = a_date;
            // The long is read as a Windows file time and converted to local time before
            // TimeEquation adjusts it.
            date = DateTime.FromFileTime(m_date);
            date = LORLAVO.LorlavoOutFunction.TimeEquation(date);
            // Example: a draw on March 15 gives OpenDay 315 and OpenPreDay 314, which UpdateToBag
            // reduces to days 15 and 14.
            OpenDay = int.Parse(date.ToString("MMdd"));
            OpenPreDay = int.Parse(date.AddDays(-1).ToString("MMdd"));
            refreshUI();
        }

        public void UpdateToUI()
        {
            lblAward.text = award.ToString();
            lblDate.text = m_date == 0 ? string.Empty : RentetiaUtility.GetSystemMsg(12193) + ":" + string.Format("{0:MM/dd HH:mm}", date);
            int rePaintLineNum = currentNumbers.Count;
            // With N current tickets, sprites 0..N are shown (N+1 of them), none when N is 0, and
            // all when N+1 exceeds the array. For 5 sprites: N=2 shows indices 0–2; N=4 or more
            // shows all five.
            if (rePaintLineNum + 1 > speLotteryLine.Length)
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    speLotteryLine[i].alpha = 1;
                }
            }
            else if (rePaintLineNum == 0)
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    speLotteryLine[i].alpha = 0;
                }
            }
            else
            {
                for (int i = 0; i < speLotteryLine.Length; i++)
                {
                    if (i > rePaintLineNum)
                    {
                        speLotteryLine[i].alpha = 0;
                    }
                    else
                    {
                        speLotteryLine[i].alpha = 1;
                    }
                }
            }

            UpdateNumbers();
            if (lblTicketNumber != null)
            {
                lblTicketNumber.text = string.Format(RentetiaUtility.GetSystemMsg(25922), currentNumbers.Count.ToString(), nextNumbers.Count.ToString());
            }

        }

        private void UpdateNumbers()
        {
            listLottery.Clear();

            for (int i = 0; i < currentNumbers.Count; ++i)
            {
                // Numbers are zero-padded to ten digits, so 123 is shown as "0000000123".
                listLottery.Add(currentNumbers[i].ToString("D10"));
            }
        }


        public static string GetAwardName(int money)
        {
            // The award match is checked first, so if the award is 1 the award message wins over
            // the second branch.
            if (money == award)
                return RentetiaUtility.GetSystemMsg(12141);
            else if (money == 1)
                return RentetiaUtility.GetSystemMsg(12194);
            else
                return money.ToString() + " " + RentetiaUtility.GetSystemMsg(560); //积分
        }

        public void onClickBack()
        {
            XMain.instance.lobby.launchBar.switchLottery(null);
        }




        public static void UpdateToBag()
        {
            for (int i = 0; i < LotteryList.Count; ++i)
            {
                UpdateToBag(LotteryList[i]);
            }
        }


        private static void UpdateToBag(int number)
        {
            int nextIssues = 20; //开奖前20分钟之内考虑下期
            if (OpenDay > 0)
            {
                int day = OpenDay % 100; //开奖日
                int okday = OpenPreDay % 100; //前一次开奖日
                bool isOpenDay = false;
                bool isOkOpenDay = false;
                int numberDay = 0;
                int sec = 0;
                int index = 0; //找到的开奖日的位置
                // Looks at the two-digit windows starting at positions 0 and 1 of the padded
                // number. At each position it checks the draw day before the previous day, and
                // stops at the first match. Example with draw day 15 and previous day 14: "1505…"
                // matches the draw day at index 0 with minutes 05; "1530…" matches with minutes
                // 30; "14…" matches the previous day.
                for (int i = 0; i < 2; ++i)
                {
                    numberDay = int.Parse(number.ToString("D10").Substring(i, 2));
                    if (numberDay == day)
                    {
                        isOpenDay = true;
                        index = i;
                        break;
                    }
                    if (numberDay == okday)
                    {
                        isOkOpenDay = true;
                        break;
                    }
                }
                // Tickets from the previous day's window count for the current draw.
                if (isOkOpenDay)
                {
                    if (!currentNumbers.Contains(number))
                    {
                        currentNumbers.Add(number);
                        currentNumbers.Sort();
                    }
                }
                else if (isOpenDay)
                {
                    numberDay = int.Parse(number.ToString("D10").Substring(index, 2));
                    // The two digits after the matched day decide the draw. 05 is under 20, so the
                    // ticket goes to the current draw; 30 goes to the next draw.
                    sec = int.Parse(number.ToString("D10").Substring(index + 2, 2));
                    if (sec < nextIssues)
                    {
                        if (!currentNumbers.Contains(number))
                        {
                            currentNumbers.Add(number);
                            currentNumbers.Sort();
                        }
                    }
                    else
                    {
                        if (!nextNumbers.Contains(number))
                        {
                            nextNumbers.Add(number);
                            nextNumbers.Sort();
                        }
                    }
                }
                else
                {
                    if (!nextNumbers.Contains(number))
                    {
                        nextNumbers.Add(number);
                        nextNumbers.Sort();
                    }
                }
                // The launch-bar total is refreshed after each number is classified.
                updateTicketNumbers();
            }
        }



        public static void updateTicketNumbers()
        {
            // Guarded because this can run while the game or lobby is being torn down.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
            {
                int tickectNum = currentNumbers.Count + nextNumbers.Count;
                XMain.instance.lobby.launchBar.setLotteryTickets(tickectNum);
            }
        }
    }
}
