/*
 * An abstract receiver that ServiceConqueror notifies when the connection is acknowledged and when
 * it is terminated.
 */
namespace Communication
{
    public abstract class MainControler
    {
        public int testCode;

        protected MainControler()
        {
        }

        public abstract void connectionAck();
        public abstract void terminatedAck();
    }
}
