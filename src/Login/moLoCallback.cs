/*
 * Receives moLo API login callbacks. An error containing "MAJ0501" triggers doMoLoLogin again, at
 * most twice in a row; any other error, or a third consecutive one, clears loading, re-shows the
 * login UI and shows the error text. A first-login key clears loading and shows the login UI in
 * its other mode.
 */
using UnityEngine;
using Yago.MoLoApi;

namespace Login
{
    //momo分身極簡登入
    public class moLoCallback: IMoLoApiCallBack
    {
        public int retryTimes = 0;
        public void onErrorLog(string sLog)
        {
            if (sLog.Contains("MAJ0501"))
            {
                if (XMain.isDestroy == false && XMain.instance.login != null)
                {
                    // Trace: the first error gives 1 and a retry, the second gives 2 and a retry,
                    // and the third gives 3, which resets the count and falls through to the error
                    // display.
                    retryTimes++;
                    if (retryTimes < 3)
                    {
                        XMain.instance.login.doMoLoLogin();
                        return;
                    }
                    retryTimes = 0;
                }
            }

            retryTimes = 0;
            XMain.instance.DestroyLoading();

            if (XMain.instance.login != null)
            {
                XMain.instance.login.InitUI(true);
            }

            if (string.IsNullOrEmpty(sLog) == false)
            {
                // getErrorLogTW returns the text unchanged, so the raw log is shown.
                UIMsgBox.Show("moLo App Error: " + getErrorLogTW(sLog), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }

        private string getErrorLogTW(string a_log)
        {
            return a_log;
        }

        public void onLoginLog(string sLog)
        {
        }

        public void onFirstLoginKey(string sFlk)
        {
            retryTimes = 0;
            XMain.instance.DestroyLoading();

            if (XMain.instance.login != null)
            {
                XMain.instance.login.InitUI(false);
            }
        }

        public void onLoginKey(string sLoginKey)
        {
        }
    }
}
