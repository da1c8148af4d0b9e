namespace Game32
{
    // the stages of a GUI effect animation
    public enum GuiEffectAniStateEnum
    {
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, so reordering changes them.
        /// </summary>
        基本,
        第一階段,
        第二階段,
        第三階段
    }
}
