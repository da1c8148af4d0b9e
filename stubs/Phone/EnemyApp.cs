// Stand-in for the phone (a device): whether the moLo app is installed beside this one. LoginMainProcess
// hides or shows the moLo button, and offers the download when it is not. No phone here, so it never is.
using System;

namespace Dialog
{
    public class EnemyApp
    {
        public static bool isMoloAppInstalled()
        {
            return false;
        }
    }
}
