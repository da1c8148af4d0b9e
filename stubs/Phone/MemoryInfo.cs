// Stand-in for the phone: the device's free memory, as this machine's runtime reports it.
namespace SPackage
{
    using System;

    /// <summary>
    /// 裝置記憶體: 進遊戲前檢查剩下的記憶體夠不夠 (GameSelectHandler 依遊戲要的 MB 數)
    /// </summary>
    public static class MemoryInfo
    {
        /// <summary>
        /// 目前還能用的記憶體 (MB): 可用的總量減去機器已用的量
        /// </summary>
        public static long getAvalibleSize()
        {
            GCMemoryInfo info = GC.GetGCMemoryInfo();
            long available = info.TotalAvailableMemoryBytes - info.MemoryLoadBytes;
            if (available < 0)
            {
                available = 0;
            }
            return available / (1024 * 1024);
        }
    }
}
