/// <summary>
/// 分流server定址
/// </summary>
public class CDispatcherAddr
{
    /// <summary>
    /// Holds "IP:port"; the IP and port setters rebuild it whenever either one changes.
    /// </summary>
    private string m_sKey = string.Empty;
    private string m_sIP = string.Empty;
    private int m_iPort = 9580;
    /// <summary>
    /// The IP setter runs first and builds the key with the default port 9580; the port setter then
    /// rebuilds it with the real port.
    /// </summary>
    public CDispatcherAddr(string ip, int port)
    {
        _sIP = ip;
        _iPort = port;
    }

    public CDispatcherAddr(ByteArray bt)
    {
        byte val1 = bt.readUnsignedByte();
        byte val2 = bt.readUnsignedByte();
        byte val3 = bt.readUnsignedByte();
        byte val4 = bt.readUnsignedByte();

        _sIP = val1.ToString() + "." + val2.ToString() + "." + val3.ToString() + "." + val4.ToString();

        _iPort = ByteArray.readInt(bt, 2);
    }

    /// <summary>
    /// Setting this leaves IP and port unchanged; the next IP or port assignment overwrites it
    /// again.
    /// </summary>
    public string _sKey
    {
        set { m_sKey = value; }
        get { return m_sKey; }
    }

    public string _sIP
    {
        set
        {
            m_sIP = value;
            m_sKey = m_sIP + ":" + m_iPort.ToString();
        }
        get { return m_sIP; }
    }

    public int _iPort
    {
        set
        {
            m_iPort = value;
            m_sKey = m_sIP + ":" + m_iPort.ToString();
        }
        get { return m_iPort; }
    }
}
