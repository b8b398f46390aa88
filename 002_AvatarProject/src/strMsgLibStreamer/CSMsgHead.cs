using System;

namespace strMsgLibStreamer
{
    /// <summary>
    /// The 16-byte header in front of every message, big-endian: total length (header included,
    /// 4 bytes), cmd (1), module (2), stream code (1, 0 unless a stream request), and the send
    /// time as a CommDateTime (8: date in the low 32 bits, time in the high 32 bits).
    /// </summary>
    public class CSMsgHead
    {
        public const int HeadLength = 16;

        public uint totalLength;
        public byte cmd;
        public ushort module;
        public byte streamCode;
        public ulong dateTime;

        public void Write(byte[] buf, int offset)
        {
            buf[offset] = (byte)(totalLength >> 24);
            buf[offset + 1] = (byte)(totalLength >> 16);
            buf[offset + 2] = (byte)(totalLength >> 8);
            buf[offset + 3] = (byte)totalLength;
            buf[offset + 4] = cmd;
            buf[offset + 5] = (byte)(module >> 8);
            buf[offset + 6] = (byte)module;
            buf[offset + 7] = streamCode;
            for (int i = 0; i < 8; i++)
            {
                buf[offset + 8 + i] = (byte)(dateTime >> (56 - 8 * i));
            }
        }

        public void Read(byte[] buf, int offset)
        {
            totalLength = ((uint)buf[offset] << 24) | ((uint)buf[offset + 1] << 16) | ((uint)buf[offset + 2] << 8) | buf[offset + 3];
            cmd = buf[offset + 4];
            module = (ushort)((buf[offset + 5] << 8) | buf[offset + 6]);
            streamCode = buf[offset + 7];
            dateTime = 0;
            for (int i = 0; i < 8; i++)
            {
                dateTime = (dateTime << 8) | buf[offset + 8 + i];
            }
        }

        public static ulong Stamp(DateTime t)
        {
            CommDateTime dt = new CommDateTime();
            dt.commDate.year = (ushort)t.Year;
            dt.commDate.month = (byte)t.Month;
            dt.commDate.day = (byte)t.Day;
            dt.commTime.hour = (byte)t.Hour;
            dt.commTime.minute = (byte)t.Minute;
            dt.commTime.second = (byte)t.Second;
            dt.commTime.centisecond = (byte)(t.Millisecond / 10);
            ulong value;
            dt.toDateTime(out value);
            return value;
        }
    }
}
