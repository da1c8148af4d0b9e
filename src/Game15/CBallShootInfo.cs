/*
 * Holds one logged shot (ball index, destination hole index and applied force), all filled in by
 * the constructor.
 */
namespace Game15
{
    public class CBallShootInfo
    {
        public int m_iBallNum = 0;
        public int m_iDestinationHoleNum = 0;
        public int m_iForce = 0;

        public CBallShootInfo(int iBallNum, int iDestinationHoleNum, int iForce)
        {
            m_iForce = iForce;
            m_iBallNum = iBallNum;
            m_iDestinationHoleNum = iDestinationHoleNum;
        }
    }

}
