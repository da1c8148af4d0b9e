using System;

namespace Utility
{
    // The red (referral) code that the SMS brings for the moLo character creation: moLoCreateCharRed clears it
    // when its panel opens, waits for it (with the server's check of the typed code) and sends it with the nickname.
    public class SmsManager
    {
        /// <summary>
        /// Static, so the code outlives the panel that clears and reads it.
        /// </summary>
        public static string redCode = string.Empty;
    }
}
