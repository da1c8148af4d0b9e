namespace Evrolia
{
    // sound indexes of the score counter
    public enum HIM_Sounds
    {
        /// <summary>
        /// 12 matches the index GameRoot passes to PlaySound when line markers light.
        /// </summary>
        CN_SnowMine_Score = 12,
    }
}
