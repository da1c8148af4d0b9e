using System;

namespace Dialog
{
    // Asks whether the moLo app is installed beside this one (LoginMainProcess hides or shows the moLo
    // button, and offers the download when it is not). This program runs on no phone, so it never is.
    public class EnemyApp
    {
        public static bool isMoloAppInstalled()
        {
            return false;
        }
    }
}
