namespace Game29
{
    // The bonus win counter: Evrolia's score counter, ticked by the bonus (it runs in its own Update)
    public class CRunScore : Evrolia.ScoreMgr
    {
        public void tick()
        {
        }
    }
}
