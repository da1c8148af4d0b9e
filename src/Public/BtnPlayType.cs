namespace Public
{
    // 遊戲開始鈕目前的圖 (btn_spin, btn_stop, btn_stopall, btn_play, btn_power, btn_deal)
    public enum BtnPlayType
    {
        /// <summary>
        /// Declaration order fixes the underlying values 0 through 5.
        /// </summary>
        BtnPlayType_Spin,
        BtnPlayType_Stop,
        BtnPlayType_StopAll,
        BtnPlayType_Play,
        BtnPlayType_Power,
        BtnPlayType_Deal,
    }
}
