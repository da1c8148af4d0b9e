/*
 * A plain record of four public fields with no behavior of its own.
 */
namespace Communication
{
    public class DataToGraphicThread
    {
        public int arg;
        public byte[] data;
        public int serviceCode;
        public int type;
    }
}
