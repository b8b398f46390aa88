// Stand-in for the KCP library's KcpProject.UDPSession: a plain UDP socket (no KCP reliability layer), enough for loopback.
using System;
using System.Net;
using System.Net.Sockets;

namespace KcpProject
{
    public class UDPSession
    {
        private Socket mSocket;
        private readonly byte[] mRecvBuffer = new byte[65536];
        private int mPendingOffset;
        private int mPendingLength;

        public bool IsConnected { get; private set; }

        public void Connect(string host, int port)
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                address = Dns.GetHostAddresses(host)[0];
            }
            mSocket = new Socket(address.AddressFamily, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            mSocket.Connect(new IPEndPoint(address, port));
            mSocket.Blocking = false;
            IsConnected = true;
        }

        public void Update()
        {
        }

        /// <summary>Sends the bytes as one datagram; returns the count sent, or -1 on a socket error.</summary>
        public int Send(byte[] data, int index, int length)
        {
            if (mSocket == null)
            {
                return -1;
            }
            try
            {
                return mSocket.Send(data, index, length, SocketFlags.None);
            }
            catch (SocketException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Copies up to length received bytes into data at index: 0 when nothing has arrived, -1 on
        /// a socket error. A datagram larger than the room left is handed out over several calls.
        /// </summary>
        public int Recv(byte[] data, int index, int length)
        {
            if (mSocket == null)
            {
                return -1;
            }
            if (mPendingLength == 0)
            {
                try
                {
                    if (mSocket.Available <= 0)
                    {
                        return 0;
                    }
                    mPendingLength = mSocket.Receive(mRecvBuffer, 0, mRecvBuffer.Length, SocketFlags.None);
                    mPendingOffset = 0;
                }
                catch (SocketException e)
                {
                    if (e.SocketErrorCode == SocketError.WouldBlock)
                    {
                        return 0;
                    }
                    return -1;
                }
            }
            int n = Math.Min(length, mPendingLength);
            Buffer.BlockCopy(mRecvBuffer, mPendingOffset, data, index, n);
            mPendingOffset += n;
            mPendingLength -= n;
            return n;
        }
    }
}
