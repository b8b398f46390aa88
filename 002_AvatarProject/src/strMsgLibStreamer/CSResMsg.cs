using System;

namespace strMsgLibStreamer
{
    /// <summary>Unpacks one message from the front of a receive buffer.</summary>
    public class CSResMsg
    {
        public CSMsgHead head = new CSMsgHead();
        public byte[] MsgContent;
        public int msgContentLen;

        /// <summary>
        /// Reads a whole message from buf[0..len); useLen gets its length. Fails with
        /// COMM_ERR_SHORT_BUF_FOR_READ, leaving the buffer alone, while the message is incomplete.
        /// </summary>
        public CommError.Type unpack(ref byte[] buf, int len, ref int useLen)
        {
            if (len < CSMsgHead.HeadLength)
            {
                return CommError.Type.COMM_ERR_SHORT_BUF_FOR_READ;
            }
            head.Read(buf, 0);
            if (head.totalLength < CSMsgHead.HeadLength || head.totalLength > buf.Length)
            {
                return CommError.Type.COMM_ERR_INVALID_PACKET;
            }
            if (len < head.totalLength)
            {
                return CommError.Type.COMM_ERR_SHORT_BUF_FOR_READ;
            }
            msgContentLen = (int)head.totalLength - CSMsgHead.HeadLength;
            MsgContent = new byte[msgContentLen];
            Buffer.BlockCopy(buf, CSMsgHead.HeadLength, MsgContent, 0, msgContentLen);
            useLen = (int)head.totalLength;
            return CommError.Type.COMM_NO_ERROR;
        }
    }
}
