namespace Utility
{
    // 桌上遊戲的編號 (遊戲場景 "GameNN"): 百家樂是 43 (服務 SERVICE_MAIN + 43); 其餘的桌 (鬥牛, 紅黑) 這個用戶端沒有, 編號 -1 表示永遠不會是目前的遊戲
    public static class XTable
    {
        public enum SKIN
        {
            BACCARAT = 43,
            BULLFIGHT = -1,
            RED_BLACK = -1,
            NEW_RED_BLACK = -1,
            NEW_RED_BLACK_Ani = -1,
            BULL_FIGHT_100_EN = -1,
        }
    }
}
