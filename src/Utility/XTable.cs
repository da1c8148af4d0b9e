/*
 * Only BACCARAT carries a scene number; the other five members all equal -1.
 */
namespace Utility
{
    // 桌上遊戲的編號 (遊戲場景 "GameNN"), -1: 這個用戶端沒有的桌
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
