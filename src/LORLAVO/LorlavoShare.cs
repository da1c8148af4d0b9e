/*
 * Builds one share URL per service from the public fields, escaping each value, and opens it with
 * Application.OpenURL. closeFunction is then called with true at once, whatever happens in the
 * opened page.
 */
namespace LORLAVO
{
    using System;
    using UnityEngine;

    // 分享到社群 (Line, Twitter, Facebook, FB Messenger): 以各家的分享網址開啟, 之後回報 closeFunction
    public class LorlavoShare
    {
        public string Message = string.Empty;
        public string Link = string.Empty;
        public string Picture = string.Empty;
        public string linkName = string.Empty;

        // 分享結束的回呼, 參數為是否成功
        public Action<bool> closeFunction;

        public void onClickLine()
        {
            // Message and Link are joined by a space into the single text value.
            Share("http://line.me/R/msg/text/?" + Uri.EscapeDataString(Message + " " + Link));
        }

        public void onClickTwitter()
        {
            Share("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(Message) + "&url=" + Uri.EscapeDataString(Link));
        }

        public void onClickFacebook()
        {
            Share("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(Link) + "&picture=" + Uri.EscapeDataString(Picture)
                + "&title=" + Uri.EscapeDataString(linkName) + "&description=" + Uri.EscapeDataString(Message));
        }

        public void onClickFB_Messenger()
        {
            // Only the link is carried; Message, Picture and linkName are not sent.
            Share("fb-messenger://share?link=" + Uri.EscapeDataString(Link));
        }

        private void Share(string url)
        {
            Application.OpenURL(url);
            if (closeFunction != null)
            {
                closeFunction(true);
            }
        }
    }
}
