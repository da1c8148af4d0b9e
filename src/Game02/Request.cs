namespace Game02
{
    // 銀行服務 (Game02) 的儲值要求碼: 封包 { 2, 要求碼, ... }; 伺服器以同一個碼回應 (Game02 收到 52 / 54 / 55 交給 AppIAPMgr)
    public enum Request : byte
    {
        // Google 商店購買完成, 送出購買資料與簽章換點數 (回應 52 RcvGoogleIAPPurchaseResult)
        RequestPointForIAPB = 52,
        // 要求開啟 Google 購買頁 (回應 54 RcvRequestUseGoogleIAPResult)
        RequestUseGoogleIAP = 54,
        // 要求使用 Apple 購買 (回應 55 RcvRequestUseAppleIAPResult)
        RequestUseAppleIAP = 55,
    }
}
