namespace Game25
{
    // one row of the batch flip's result: the prize (0 = nothing), how many, whether its row has faded in
    public struct SFastFlipCardInfo
    {
        public int iCardID;
        public int iCount;
        public bool bFadeIn;
    }
}
