using System;
using System.Collections.Generic;
using System.Text;

// 可增長的位元組緩衝區, 帶讀取位置 (封包的讀寫).
public class ByteArray : List<byte>
{
    /// <summary>
    /// Read cursor for the read* methods. The write* methods always append at the end and never
    /// move it.
    /// </summary>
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

    // count bytes of src from offset (absolute, not from src.position)
    public ByteArray(List<byte> src, int offset, int count)
        : base(src.GetRange(offset, count))
    {
    }

    // 讀取位置
    public int position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }

    // 剩餘可讀位元組數
    public int available
    {
        // Clamped at 0, so a position past the end reads as nothing left, and readString() then
        // returns an empty string.
        get { return Math.Max(0, Count - m_Position); }
    }

    public byte readUnsignedByte()
    {
        // Past the end the List indexer throws before the position moves.
        byte b = this[m_Position];
        m_Position++;
        return b;
    }

    // reads length bytes as a big-endian integer and moves the position past them
    public int readInt(int length)
    {
        int value = 0;
        for (int i = 0; i < length; i++)
        {
            // Each byte shifts in at the low end. For example, length 3 over 01 02 03 gives 66051.
            // Length 0 returns 0 without moving.
            value = (value << 8) | readUnsignedByte();
        }
        return value;
    }

    // reads the rest of the buffer as a UTF-16LE string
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
        // GetRange throws when length runs past the end. The position only moves once the copy
        // succeeds.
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

    // value as length big-endian bytes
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

    // writes value as length big-endian bytes
    public void writeI(int value, int length)
    {
        for (int i = length - 1; i >= 0; i--)
        {
            // Most significant byte first. For example, value 300 with length 2 writes 01 2C. Only
            // the low length bytes of value are kept.
            Add((byte)((value >> (8 * i)) & 0xff));
        }
    }

    // writes the string as UTF-16LE bytes (no length before it: the string ends the packet)
    public void writeS(string value)
    {
        // Null and empty both write nothing, so the reader sees either as an empty string.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        AddRange(Encoding.Unicode.GetBytes(value));
    }
}
