/*
 * Message numbers for store purchases and Google login, used as keys for their text.
 */
namespace Public
{
    // 儲值 (Google / Apple 商店) 的系統訊息編號, 以 RentetiaUtility.GetSystemMsg((int)編號) 取文字.
    public enum ClientSystemMessage
    {
        IAPBeginPurchase = 900001,
        IAPNotGiveout = 900002,
        IAPPayErrorNoGoogleAccount = 900003,
        IAPPayErrorNoPlayerName = 900004,
        IAPPayErrorRequestFailed = 900005,
        IAPRequestErrorNoTarget = 900006,
        PurchaseFail = 900007,
        GooglePlayIAPTip = 900008,
        /// <summary>
        /// This one stands apart from the 9000xx series with its own number.
        /// </summary>
        GooglePlayIAPItem = 700,
        GooglePlayIAPItemTest = 900010,
        GooglePlayIAPList = 900011,
        GooglePlayIAPResult = 900012,
        FileIsNotClear = 900013,
        LoginByGoogleFail = 900014,
    }
}
