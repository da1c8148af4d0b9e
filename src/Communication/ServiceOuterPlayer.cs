/*
 * Holds a group player's numeric code and its text form; the byte constructor takes the code from
 * a record's first four bytes, big-endian.
 */
namespace Communication
{
    // 群組中的遠方玩家: a player of a service group
    public class ServiceOuterPlayer
    {
        public int code;
        public string keyCode;

        public ServiceOuterPlayer(int playerCode)
        {
            this.code = playerCode;
            this.keyCode = this.code.ToString() + string.Empty;
        }

        public ServiceOuterPlayer(byte[] record)
            : this(ServiceHardSocket.bytesToInt32(record, 0))
        {
        }
    }
}
