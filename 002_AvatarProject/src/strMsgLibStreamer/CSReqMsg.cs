/*
 * Turns one ReqMessageItem into its wire form: pack takes the body from a protobuf-serialized
 * object (empty when msg is null) or from the item's raw buffer, then fills a CSMsgHead from the
 * item and writes it into buffHeader. Each pack replaces unPackBuff, contentLen and the header
 * bytes, so the caller must send the result before packing again.
 */
using System;
using System.IO;

namespace strMsgLibStreamer
{
    /// <summary>
    /// Packs one request: buffHeader holds the headLength header bytes and unPackBuff the
    /// contentLen body bytes, sent back to back.
    /// </summary>
    public class CSReqMsg
    {
        /// <summary>
        /// ThreadStatic gives each thread its own packer, created lazily on first use, so threads
        /// never overwrite each other's buffers.
        /// </summary>
        [ThreadStatic]
        private static CSReqMsg s_default;

        /// <summary>A packer reused by the calling thread.</summary>
        public static CSReqMsg Default
        {
            get
            {
                if (s_default == null)
                {
                    s_default = new CSReqMsg();
                }
                return s_default;
            }
        }

        public CSMsgHead head = new CSMsgHead();
        public byte[] buffHeader = new byte[CSMsgHead.HeadLength];
        public int headLength = CSMsgHead.HeadLength;
        public byte[] unPackBuff;
        public int contentLen;

        public CommError.Type pack(DateTime time, ReqMessageItem item)
        {
            byte[] body;
            if (item.type == ReqMsgType.E_Object)
            {
                if (item.msg == null)
                {
                    body = new byte[0];
                }
                else
                {
                    MemoryStream ms = new MemoryStream();
                    ProtoBuf.Serializer.NonGeneric.Serialize(ms, item.msg);
                    body = ms.ToArray();
                }
            }
            else
            {
                body = item.Buffer ?? new byte[0];
            }

            unPackBuff = body;
            contentLen = body.Length;
            // The length counts the header too; for example, a 20-byte body gives 16 + 20 = 36.
            head.totalLength = (uint)(CSMsgHead.HeadLength + contentLen);
            head.cmd = item.cmdId;
            head.module = item.module;
            // Only stream requests carry a stream code; every other type writes 0.
            head.streamCode = item.type == ReqMsgType.E_Stream ? item.streamCode : (byte)0;
            head.dateTime = CSMsgHead.Stamp(time);
            head.Write(buffHeader, 0);
            headLength = CSMsgHead.HeadLength;
            return CommError.Type.COMM_NO_ERROR;
        }
    }
}
