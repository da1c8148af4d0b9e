/*
 * Records one sent packet's sequence number, bytes and send time; the two-argument constructor
 * stamps the time.
 */
using System;
using Utility;

public class CPacket
{
    public int packetNo;
    public ByteArray buffer;
    public DateTime sendTime;
	public CPacket(){}
    public CPacket(int no, ByteArray buff)
    {
        packetNo = no;
        buffer = buff;
        sendTime = DateTime.Now;
    }
}
