/*
 * Reads length bytes from data starting at startIndex as a big-endian integer, so bytes 0x01 0x02
 * give 258.
 */
using System;

namespace Public
{
    public static class bitConvert
    {
        public static Int32 ToInt32(ref byte[] data, int startIndex, int length)
        {
            Int32 value = 0;
            for (int ii = 0; ii < length; ++ii)
            {
                value = value << 8;
                value = value + data[startIndex + ii];
            }
            return value;
        }
    }
}
