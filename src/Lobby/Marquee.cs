/*
 * Queues text messages and shows them one at a time on the UILabel attached to the same object,
 * moving to the next message every two seconds. Add appends to a linked-list queue, but only when
 * a local setting allows it: marquee1 is checked when autoClosed is set and marquee2 otherwise. It
 * also raises onMarqueeAdd before queuing. GraphicUpdate is scheduled from OnEnable and cancelled
 * in OnDisable, and it pops the head of the queue into the label. In autoClosed mode, Add switches
 * the object back on and an idle counter switches it off again. removeNormalMarquee and
 * removeChatMarquee trim the queue by whether a message has a "]" followed later by "：(".
 */
using UnityEngine;
using Public;
using System.Collections.Generic;

namespace Lobby
{
    public class Marquee : MonoBehaviour
    {
        public delegate void OnMarqueeAddDelegate();
        public OnMarqueeAddDelegate onMarqueeAdd;

        public bool autoClosed = false; // 默认無跑馬燈時自動關閉自己
        public UITexture photo;
        public GameObject bg;

        void Start()
        {
            lblMarquee = GetComponent<UILabel>();
            if (lblMarquee != null)
            {
                lblMarquee.text = string.Empty;
                lblMarquee.alignment = NGUIText.Alignment.Center;
            }
        }

        void OnEnable()
        {
            // Cancelling first stops a repeated enable from stacking a second 2-second schedule;
            // the first tick comes 2 seconds after enabling.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 2.0f, 2.0f);
        }

        void OnDisable()
        {
            CancelInvoke("GraphicUpdate");
        }

        private LinkedList<string> marquees = new LinkedList<string>(); //队列
        /// <summary>
        /// -1 means the idle count is stopped; it is set to 0 each time a message is shown in
        /// autoClosed mode and then counts empty ticks.
        /// </summary>
        private int idleTime = -1;

        UILabel lblMarquee;
        UITextureWithUserPhoto _uPhoto;
        UITextureWithUserPhoto uPhoto
        {
            get
            {
                if (_uPhoto == null && photo != null)
                    _uPhoto = photo.GetComponent<UITextureWithUserPhoto>();
                return _uPhoto;
            }
        }
        void GraphicUpdate()
        {

            if (lblMarquee == null)
                return;

            // 沒有跑馬燈
            if (marquees.Count <= 0)
            {
                lblMarquee.text = string.Empty;
                if (autoClosed)
                {
                    // Trace: after the last message is shown idleTime is 0, and each empty tick
                    // adds 1. On the 21st empty tick (about 42 seconds) it reaches 21, passes 20
                    // and hides the object. Resetting to -1 stops counting until the next message
                    // is shown.
                    if (idleTime >= 0) idleTime++;
                    if (idleTime > 20)
                    {
                        gameObject.SetActive(false);
                        idleTime = -1;
                    }
                }
                return;
            }
            string msg = marquees.First.Value;
            // Each message is removed as soon as it is shown, so it stays on screen for one tick
            // unless a later tick replaces or clears it.
            marquees.RemoveFirst();
            // Characters the label cannot show are replaced with '?'.
            lblMarquee.text = Public.TextTool.replaceInvalidChar(msg, '?');
            // 有跑馬燈
            if (autoClosed)
            {
                idleTime = 0;
            }
        }

        void Awake()
        {
            // Visibility starts from the local setting, but autoClosed always starts hidden until
            // Add brings it back.
            gameObject.SetActive(XMain.instance.localSetting.marquee);
            if (autoClosed)
            {
                gameObject.SetActive(false);
            }
        }


        public void Add(string content)
        {
            if (autoClosed)
            {
                if (!XMain.instance.localSetting.marquee1)
                    return;
            }
            else
            {
                if (!XMain.instance.localSetting.marquee2)
                    return;

            }


            if (onMarqueeAdd != null)
            {
                onMarqueeAdd();
            }
            marquees.AddLast(content);
            // Activating the object runs OnEnable, which restarts the 2-second display schedule.
            if (autoClosed && gameObject.activeSelf != true)
            {
                gameObject.SetActive(true);
            }
        }

        public void AddWithColor(string newMsg, string ColorStr)
        {
        }


        public void removeNormalMarquee()
        {
            // Scans from the tail and drops messages until one matches the "]…：(" pattern, then
            // stops. For the queue [A(match), B, C], this removes C and B and keeps A.
            // Non-matching entries in front of a match are kept.
            while (marquees.Count > 0)
            {
                string msg = marquees.Last.Value;
                int beginIdx = msg.IndexOf("]");

                // A match needs a "]" and a full-width "：(" that starts after the first "]".
                int secBeginIdx = msg.IndexOf("：(");
                if (beginIdx >= 0 && secBeginIdx > beginIdx)
                {
                    break;
                }
                marquees.RemoveLast();
            }
        }

        public void removeChatMarquee()
        {
            while (marquees.Count > 0)
            {

                // The mirror of removeNormalMarquee: it removes matching messages from the head
                // and stops at the first one that does not match.
                string msg = marquees.First.Value;
                int beginIdx = msg.IndexOf("]");

                int secBeginIdx = msg.IndexOf("：(");
                if (beginIdx >= 0 && secBeginIdx > beginIdx)
                {
                    marquees.RemoveFirst();
                }
                else
                {
                    break;
                }

            }

        }

    }
}
