using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 可增長的位元組緩衝區, 帶讀取位置 (封包的讀寫).
/// The project's byte buffer, written from its callers (CSocket, CService, CConnectManager, the games):
/// a List of bytes (Count, indexer, Add, AddRange, ToArray) with a read position.
/// Integers are big-endian, as the callers decode them by hand beside it
/// (CSocket's 3-byte frame length, CFarPlayer's s[8]*256+s[9]); strings are UTF-16LE, as TextTool reads them.
/// </summary>
public class ByteArray : List<byte>
{
    private int m_Position;

    public ByteArray()
    {
    }

    public ByteArray(byte[] data)
        : base(data)
    {
    }

    public ByteArray(List<byte> data)
        : base(data)
    {
    }

    /// <summary>
    /// count bytes of src from offset (absolute, not from src.position)
    /// </summary>
    public ByteArray(List<byte> src, int offset, int count)
        : base(src.GetRange(offset, count))
    {
    }

    /// <summary>
    /// 讀取位置
    /// </summary>
    public int position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }

    /// <summary>
    /// 剩餘可讀位元組數
    /// </summary>
    public int available
    {
        get { return Math.Max(0, Count - m_Position); }
    }

    public byte readUnsignedByte()
    {
        byte b = this[m_Position];
        m_Position++;
        return b;
    }

    /// <summary>
    /// reads length bytes as a big-endian integer and moves the position past them
    /// </summary>
    public int readInt(int length)
    {
        int value = 0;
        for (int i = 0; i < length; i++)
        {
            value = (value << 8) | readUnsignedByte();
        }
        return value;
    }

    /// <summary>
    /// reads the rest of the buffer as a UTF-16LE string
    /// </summary>
    public string readString()
    {
        return readString(available);
    }

    private string readString(int length)
    {
        if (length <= 0)
        {
            return string.Empty;
        }
        byte[] bytes = GetRange(m_Position, length).ToArray();
        m_Position += length;
        return Encoding.Unicode.GetString(bytes);
    }

    public static int readInt(ByteArray bt, int length)
    {
        return bt.readInt(length);
    }

    public static string readString(ByteArray bt)
    {
        return bt.readString();
    }

    public static string readString(ByteArray bt, int length)
    {
        return bt.readString(length);
    }

    /// <summary>
    /// value as length big-endian bytes
    /// </summary>
    public static ByteArray writeInt(int value, int length)
    {
        ByteArray bt = new ByteArray();
        bt.writeI(value, length);
        return bt;
    }

    public void writeByte(int value)
    {
        Add((byte)value);
    }

    public void writeBytes(byte[] data)
    {
        AddRange(data);
    }

    public void writeBytes(List<byte> data)
    {
        AddRange(data);
    }

    public void writeBytes(byte[] data, int offset, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Add(data[offset + i]);
        }
    }

    /// <summary>
    /// writes value as length big-endian bytes
    /// </summary>
    public void writeI(int value, int length)
    {
        for (int i = length - 1; i >= 0; i--)
        {
            Add((byte)((value >> (8 * i)) & 0xff));
        }
    }

    /// <summary>
    /// writes the string as UTF-16LE bytes (no length before it: the string ends the packet)
    /// </summary>
    public void writeS(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        AddRange(Encoding.Unicode.GetBytes(value));
    }
}
