/*
 * Converts between integers and packet bytes with static, stateless helpers: big-endian reads of
 * 2, 3, 4 and up to 8 bytes, big-endian writes of 2, 3 and 5 bytes, and one reversed 4-byte write.
 * It also joins, slices and UTF-16LE-encodes arrays, and routes login text through
 * CConnectManager's encryption. The fixed-width readers index the array directly, so a short array
 * throws instead of being padded.
 */
namespace Communication
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    // 封包位元組輔助: the byte helpers that the services and pages call.
    public class ServiceHardSocket
    {
        public static int bytetoInt(byte b0, byte b1)
        {
            // Bytes widen to int before the shift, so 0x12, 0x34 gives 0x1234 = 4660, and the
            // result is never negative.
            return (b0 << 8) | b1;
        }

        public static int bytetoInt(byte b0, byte b1, byte b2)
        {
            return (b0 << 16) | (b1 << 8) | b2;
        }

        public static int bytetoInt(byte b0, byte b1, byte b2, byte b3)
        {
            // A first byte of 0x80 or more sets the sign bit, so 0xFF, 0xFF, 0xFF, 0xFF reads as
            // -1.
            return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
        }

        // 4 bytes at offset, big-endian
        public static int bytesToInt32(byte[] data, int offset)
        {
            return bytetoInt(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
        }

        // 2 bytes at offset, big-endian
        public static short bytetoShort(byte[] data, int offset)
        {
            // The cast keeps only the low 16 bits, so 0xFF, 0xFE gives -2 rather than 65534.
            return (short)bytetoInt(data[offset], data[offset + 1]);
        }

        // big-endian from offset
        public static long bytetoLong(byte[] data, int offset)
        {
            long value = 0;
            // Reading stops at the array's end, so fewer than 8 bytes give a smaller value: 0x01,
            // 0x02 alone read as 258.
            int end = Math.Min(data.Length, offset + 8);
            for (int i = offset; i < end; i++)
            {
                value = (value << 8) | data[i];
            }
            return value;
        }

        public static byte[] inttoUShortBytes(int value)
        {
            // Only the low 16 bits are written: 70000 (0x11170) gives 0x11, 0x70.
            return new byte[] { (byte)((value >> 8) & 0xff), (byte)(value & 0xff) };
        }

        public static byte[] intto3Bytes(int value)
        {
            return new byte[] { (byte)((value >> 16) & 0xff), (byte)((value >> 8) & 0xff), (byte)(value & 0xff) };
        }

        // 4 bytes in reversed (little-endian) order: the R of the name against the big-endian forms beside it.
        public static byte[] intto4BytesR(int value)
        {
            // For example, 1 gives 01 00 00 00.
            return new byte[] { (byte)(value & 0xff), (byte)((value >> 8) & 0xff), (byte)((value >> 16) & 0xff), (byte)((value >> 24) & 0xff) };
        }

        // 5 bytes, big-endian (SecurityBoxPage's money)
        public static byte[] longtoBytes5(long value)
        {
            byte[] bytes = new byte[5];
            for (int i = 0; i < 5; i++)
            {
                // Byte i of the value goes to slot 4 - i, so the lowest byte lands last and bits
                // above the 40th are dropped.
                bytes[4 - i] = (byte)((value >> (8 * i)) & 0xff);
            }
            return bytes;
        }

        public static byte[] mergeArray(params byte[][] arrays)
        {
            List<byte> merged = new List<byte>();
            foreach (byte[] array in arrays)
            {
                // Null arrays are skipped and add nothing.
                if (array != null)
                {
                    merged.AddRange(array);
                }
            }
            return merged.ToArray();
        }

        public static byte[] cutArray(byte[] data, int offset, int length)
        {
            byte[] cut = new byte[length];
            // Array.Copy throws when offset + length runs past the end of data.
            Array.Copy(data, offset, cut, 0, length);
            return cut;
        }

        public static byte[] stringToBytes(string value)
        {
            if (value == null)
            {
                // Null gives an empty array instead of throwing.
                return new byte[0];
            }
            return Encoding.Unicode.GetBytes(value);
        }

        public static string bytesToString(byte[] data)
        {
            return Encoding.Unicode.GetString(data);
        }

        // 安全登入字串加密: the login text, encrypted as CConnectManager.encrypt does
        public static byte[] encryptString(string value)
        {
            // Null is encrypted as the empty string, and each call makes its own CConnectManager.
            return new CConnectManager().encrypt(value ?? string.Empty).ToArray();
        }
    }
}
