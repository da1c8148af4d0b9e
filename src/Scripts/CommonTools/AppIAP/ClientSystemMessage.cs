namespace Public
{
    /// <summary>
    /// 儲值 (Google / Apple 商店) 的系統訊息編號, 以 RentetiaUtility.GetSystemMsg((int)編號) 取文字.
    /// 商品清單是訊息 700 (GooglePlayPage 的 Item700Msg: 以逗號分開的商品編號); 其餘是用戶端自己的訊息,
    /// 編在 900001 起的一段 (伺服器的訊息不用這段)
    /// </summary>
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
        GooglePlayIAPItem = 700,
        GooglePlayIAPItemTest = 900010,
        GooglePlayIAPList = 900011,
        GooglePlayIAPResult = 900012,
        FileIsNotClear = 900013,
        LoginByGoogleFail = 900014,
    }
}
