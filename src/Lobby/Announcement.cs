/*
 * Keeps two lobby announcement feeds, a lottery-win list and a bonus-notice list, shown as two
 * tabs with one visible at a time. Callers push formatted lines through AddLotteryData and
 * AddBonusData into queues. A once-per-second GraphicUpdate, scheduled only while the component is
 * enabled, drains both queues into their UITextList widgets. Each list starts in Text style and
 * switches once to Chat style, pinned to the bottom, after thresholdCount entries have been shown.
 * When the language code is 1, EngTransform rewrites bonus text into message templates.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Utility;

namespace Lobby
{
    public class Announcement : MonoBehaviour
    {
        /// <summary>
        /// Lobby component taken from the top of this object's hierarchy in Start; only
        /// OnClickClose uses it.
        /// </summary>
        private Lobby root;
        public UITextList LotteryTextlist, BonusTextlist;
        public GameObject LotteryBtn, BonusBtn;
        public GameObject LotteryBtnLight, BonusBtnLight;
        private UISprite LotterySprite, BonusSprite;

        /// <summary>
        /// Running totals of lines shown in each list. They are never reset, so each list switches
        /// to Chat style at most once.
        /// </summary>
        private int bonusCount = 0;
        private int lotteryCount = 0;
        private int thresholdCount = 13;
        private string strTmp = string.Empty;
        private static Dictionary<string, int> ru;
        /// <summary>
        /// Lines waiting for the next GraphicUpdate tick: the Add methods enqueue them and
        /// GraphicUpdate empties both queues.
        /// </summary>
        private Queue<string> lotteryTextBuffer = new Queue<string>();
        private Queue<string> bonusTextBuffer = new Queue<string>();
        /// <summary>
        /// Label tint for the inactive tab: white at alpha 151 of 255.
        /// </summary>
        private Color32 unselectTabColor = new Color32(255, 255, 255, 151);

        private void Start()
        {
            this.root = transform.root.GetComponent<Lobby>();
            UIEventListener.Get(LotteryBtn).onClick = onClickButton;
            UIEventListener.Get(BonusBtn).onClick = onClickButton;
            LotterySprite = LotteryBtn.GetComponent<UISprite>();
            BonusSprite = BonusBtn.GetComponent<UISprite>();
            InitLotteryBtn();
            LotteryTextlist.gameObject.SetActive(true);
            BonusTextlist.gameObject.SetActive(false);
            LotteryTextlist.style = UITextList.Style.Text;
            BonusTextlist.style = UITextList.Style.Text;
            // With language code 1 the lists switch to Chat style after 7 entries instead of 13.
            if (RentetiaUtility.languageCode == 1)
            {
                thresholdCount = 7;
            }
        }

        private void OnEnable()
        {
            // Cancelling first leaves a single repeating schedule if OnEnable runs again; the
            // first tick comes one second after enabling.
            this.CancelInvoke("GraphicUpdate");
            this.InvokeRepeating("GraphicUpdate", 1.0f, 1.0f);
        }

        private void OnDisable()
        {
            this.CancelInvoke("GraphicUpdate");
        }

        // 依時間將資料輸出至畫面上
        private void GraphicUpdate()
        {
            strTmp = string.Empty;
            // Every queued bonus line is joined with newlines into one string, which is added to
            // the list as a single paragraph.
            while (bonusTextBuffer.Count > 0)
            {
                strTmp += string.IsNullOrEmpty(strTmp) ? string.Empty : System.Environment.NewLine;
                strTmp += bonusTextBuffer.Dequeue();
                // Example with thresholdCount 13: the first 13 lines raise bonusCount to 13. The
                // 14th takes the else branch, which flips the list to Chat style with a
                // bottom-left pivot and scrolls to the end. Later lines find Chat already set and
                // change nothing.
                if (bonusCount < thresholdCount)
                {
                    bonusCount++;
                }
                else
                {
                    if (BonusTextlist.style == UITextList.Style.Text)
                    {
                        BonusTextlist.style = UITextList.Style.Chat;
                        BonusTextlist.textLabel.pivot = UIWidget.Pivot.BottomLeft;
                        BonusTextlist.scrollValue = 1.0f;
                    }
                }
            }
            if (!string.IsNullOrEmpty(strTmp))
            {
                BonusTextlist.Add(strTmp);
            }

            strTmp = string.Empty;
            while (lotteryTextBuffer.Count > 0)
            {
                strTmp += string.IsNullOrEmpty(strTmp) ? string.Empty : System.Environment.NewLine;
                strTmp += lotteryTextBuffer.Dequeue();
                if (lotteryCount < thresholdCount)
                {
                    lotteryCount++;
                }
                else
                {
                    if (LotteryTextlist.style == UITextList.Style.Text)
                    {
                        LotteryTextlist.style = UITextList.Style.Chat;
                        LotteryTextlist.textLabel.pivot = UIWidget.Pivot.BottomLeft;
                        LotteryTextlist.scrollValue = 1.0f;
                    }
                }
            }
            if (!string.IsNullOrEmpty(strTmp))
            {
                // Unlike the bonus list, lottery lines are split back apart on the newline
                // character and added one paragraph each.
                string[] msg = strTmp.Split('\n');
                for (int i = 0; i < msg.Length; i++)
                {
                    LotteryTextlist.Add(msg[i]);
                }
            }
        }

        private void onClickButton(GameObject _obj)
        {
            // Dispatches on the clicked object's name; any other name does nothing.
            switch (_obj.name)
            {
                case "btnLotteryList":
                    OnClickLotteryList();
                    break;
                case "btnBonusList":
                    OnClickBonusList();
                    break;
            }
        }

        /// <summary>
        /// 點到獎資訊
        /// </summary>
        public void OnClickLotteryList()
        {
            InitLotteryBtn();
            LotteryTextlist.gameObject.SetActive(true);
            BonusTextlist.gameObject.SetActive(false);
        }

        /// <summary>
        /// 點公告資訊
        /// </summary>
        public void OnClickBonusList()
        {
            InitBonusBtn();
            LotteryTextlist.gameObject.SetActive(false);
            BonusTextlist.gameObject.SetActive(true);
        }

        /// <summary>
        /// 點右上角X
        /// </summary>
        public void OnClickClose()
        {
            root.launchBar.switchEventLog(null);
        }

        /// <summary>
        /// 將新的到獎資訊資料儲存至待畫緩衝，並將應保留於畫面上資料移除緩衝。
        /// </summary>
        /// <param name="time">時間</param>
        /// <param name="name">贏家</param>
        /// <param name="game">遊戲</param>
        /// <param name="title">寶箱</param>
        /// <param name="money">獎金</param>
        /// <returns>單消息，跑馬燈使用</returns>
        public string AddLotteryData(string time, string name, string game, string title, string money)
        {
            // strT is filled only in the branch where game matches message 424. The return value
            // is therefore empty in every other branch and when time is empty.
            string strT = string.Empty;
            // An empty time queues nothing.
            if (time != string.Empty)
            {
                string _time = time + " ";
                // Each field is wrapped in a colour tag and a closing tag; the final return strips
                // these same two tags.
                string _nam = "[ffff46]" + name + "[-]";
                string _gam = "[ffff46]" + game + "[-]";
                string _tit = "[ffff46]" + title + "[-]";
                string _mon = "[ffff46]" + money + "[-]";
                string _msg = string.Empty;
                // Three layouts. A title matching message 559 joins messages 248, 249 and 250
                // around the fields. A game matching message 424 uses format 11996 without the
                // money. Everything else uses format 11999 with name, game, title and money.
                if (title == RentetiaUtility.GetSystemMsg(559))
                {
                    _msg = _time + RentetiaUtility.GetSystemMsg(248) + _nam + RentetiaUtility.GetSystemMsg(249) + _gam + RentetiaUtility.GetSystemMsg(250) + _tit + RentetiaUtility.GetSystemMsg(250) + _mon;
                }
                else if (game.Equals(RentetiaUtility.GetSystemMsg(424)))
                {
                    strT = string.Format(RentetiaUtility.GetSystemMsg(11996), _nam, _gam, _tit);
                    _msg = _time + strT;
                }
                else
                {
                    _msg = _time + string.Format(RentetiaUtility.GetSystemMsg(11999), _nam, _gam, _tit, _mon);
                }
                // 若資料數超過保留上限則逐筆移除
                if (lotteryTextBuffer.Count > LotteryTextlist.paragraphHistory)
                {
                    lotteryTextBuffer.Dequeue();
                }
                lotteryTextBuffer.Enqueue(_msg);
            }
            return strT.Replace("[ffff46]", string.Empty).Replace("[-]", string.Empty);
        }

        /// <summary>
        /// 將新的即時公告資料儲存至待畫緩衝，並將應保留於畫面上資料移除緩衝。
        /// </summary>
        /// <param name="time">時間</param>
        /// <param name="data">消息內容</param>
        public void AddBonusData(string time, string data)
        {
            if (time != string.Empty)
            {
                // The time prefix is added after translation, so EngTransform sees only the
                // message body.
                string _msg = time + " " + EngTransform(data);
                // 若資料數超過保留上限則逐筆移除
                if (bonusTextBuffer.Count > BonusTextlist.paragraphHistory)
                {
                    bonusTextBuffer.Dequeue();
                }
                bonusTextBuffer.Enqueue(_msg);
            }
        }

        // 英文版時翻譯公告內容
        private string EngTransform(string msg)
        {
            if (RentetiaUtility.languageCode != 1) return msg; // 若為中文則直接顯示；否則英翻
            
            // 兌獎館入口消息
            if (msg.Contains("於【福袋兌獎館】 抽到 【星幣"))
            {
                // Splitting on the whole marker gives exactly two parts only when it occurs once,
                // with the winner text before it and the prize text after.
                string[] token = msg.Split(new string[] { "於【福袋兌獎館】 抽到 【星幣" }, StringSplitOptions.None);
                if (token.Length == 2)
                {
                    // The language code is always 1 here, so the conditional always picks the
                    // ASCII bracket for each full-width closing bracket in the prize text.
                    return string.Format(RentetiaUtility.GetSystemMsg(25140), token[0], token[1].Replace("】", RentetiaUtility.languageCode == 0 ? "】" : "]"));
                }
            }
            if (msg.Contains("於【福袋兌獎館】 抽到 <星幣"))
            {
                string[] token = msg.Split(new string[] { "於【福袋兌獎館】 抽到 <星幣" }, StringSplitOptions.None);
                if (token.Length == 2)
                {
                    return string.Format(RentetiaUtility.GetSystemMsg(25141), token[0], token[1]);
                }
            }
            // 活動贈送
            string dateTime, act, actTitle, amount;
            // The body must contain exactly one ]. It must also contain one 【, followed by exactly
            // one 】, then one < and one >. Any other shape returns the message unchanged.
            string[] tokens0 = msg.Split(new string[] { "]" }, StringSplitOptions.None);
            if (tokens0.Length != 2)
            {
                return msg;
            }
            string[] tokens1 = msg.Split(new string[] { "【" }, StringSplitOptions.None);
            if (tokens1.Length != 2)
            {
                return msg;
            }
            string[] tokens2 = tokens1[1].Split(new string[] { "】" }, StringSplitOptions.None);
            if (tokens2.Length != 2)
            {
                return msg;
            }
            string[] tokens3 = tokens2[1].Split(new string[] { "<" }, StringSplitOptions.None);
            if (tokens3.Length != 2)
            {
                return msg;
            }
            string[] tokens4 = tokens3[1].Split(new string[] { ">" }, StringSplitOptions.None);
            if (tokens4.Length != 2)
            {
                return msg;
            }
            // dateTime is the text between the full-width brackets. When it contains a marker
            // phrase, that phrase is removed, the remainder is looked up, and the phrase's own
            // lookup is appended. The longer phrase is tested first because it contains the
            // shorter one.
            dateTime = tokens2[0];
            if (dateTime.Contains("網咖摸彩活動"))
            {
                dateTime = RentetiaUtility.GetSystemMsg(dateTime.Replace("網咖摸彩活動", string.Empty)) + RentetiaUtility.GetSystemMsg("網咖摸彩活動");
            }
            else if (dateTime.Contains("摸彩活動"))
            {
                dateTime = RentetiaUtility.GetSystemMsg(dateTime.Replace("摸彩活動", string.Empty)) + RentetiaUtility.GetSystemMsg("摸彩活動");
            }
            else
            {
                dateTime = RentetiaUtility.GetSystemMsg(dateTime);
            }
            // actTitle is looked up from the text between < and >; tokens4[1] is whatever follows
            // >.
            actTitle = RentetiaUtility.GetSystemMsg(tokens4[0]);
            // 船票
            if (tokens4[1].Contains("一張"))
            {
                act = RentetiaUtility.GetSystemMsg(tokens4[1].Replace(" 加贈 ", string.Empty).Replace(" 一張", string.Empty));
                return string.Format(RentetiaUtility.GetSystemMsg(25142), tokens0[0], actTitle, act, dateTime);
            }
            // 星幣
            amount = RentetiaUtility.GetSystemMsg(tokens4[1].Replace(" 加贈", string.Empty).Replace("星幣", string.Empty));
            return string.Format(RentetiaUtility.GetSystemMsg(25143), tokens0[0], actTitle, amount, dateTime);
        }

        private void InitBonusBtn()
        {
            // Selects the bonus tab: white label, "label_green" sprite and light shown. The
            // lottery tab gets the faded label, the "label_dblue" sprite and a hidden light.
            BonusBtn.GetComponentInChildren<UILabel>().color = Color.white;
            LotteryBtn.GetComponentInChildren<UILabel>().color = unselectTabColor;
            LotterySprite.spriteName = "label_dblue";
            BonusSprite.spriteName = "label_green";
            LotteryBtnLight.SetActive(false);
            BonusBtnLight.SetActive(true);
        }

        private void InitLotteryBtn()
        {
            // Mirror image of InitBonusBtn. Start also calls it, so the lottery tab is selected
            // when the panel loads.
            BonusBtn.GetComponentInChildren<UILabel>().color = unselectTabColor;
            LotteryBtn.GetComponentInChildren<UILabel>().color = Color.white;
            LotterySprite.spriteName = "label_green";
            BonusSprite.spriteName = "label_dblue";
            LotteryBtnLight.SetActive(true);
            BonusBtnLight.SetActive(false);
        }
    }
}
