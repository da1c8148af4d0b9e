/*
 * Finds the machine's first IPv4 address through a DNS lookup of its own host name and caches it.
 */
using System.Net;
using System.Net.Sockets;

public class NetworkUtils
{
    static IPAddress mLocalAddress;
    
    public static IPAddress localAddress
    {
        get
        {
            if (mLocalAddress == null)
            {
                // Stored first, so a failed lookup or a host with no IPv4 address yields the
                // loopback address, which is then cached like any other result.
                mLocalAddress = IPAddress.Loopback;

                try
                {
                    IPHostEntry ips = Dns.GetHostEntry(Dns.GetHostName());

                    foreach (IPAddress ip in ips.AddressList)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            mLocalAddress = ip;
                            break;
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            return mLocalAddress;
        }
    }
}
