namespace Communication
{
    /// <summary>
    /// 群組中的遠方玩家: a player of a service group, made from a 16-byte group record
    /// (serial 4B, dispatcher IP 4B + port 2B, IP 4B + port 2B, big-endian) or from a player code alone.
    /// keyCode is the code as text, the key ServiceGroup files it under.
    /// </summary>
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
