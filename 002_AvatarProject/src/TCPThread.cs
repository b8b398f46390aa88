/*
 * Runs the socket loop off the main thread: Main connects, then alternates sending packed requests
 * and reading until IsOver is set, here or by the connection. The client is closed on any exit
 * from the loop.
 */
using System.Net.Sockets;
using System.Threading;

/// <summary>Net thread of a TCPConnection: connects, then sends queued requests and splits what arrives.</summary>
public class TCPThread : NetThread
{
    TcpClient mClient;
    NetworkStream mStream;

    public TCPThread(TCPConnection conn)
    {
        netConn = conn;
    }

    protected override void Main()
    {
        base.Main();
        mClient = new TcpClient();
        mClient.NoDelay = true;
        mClient.Connect(netConn.host, netConn.port);
        mStream = mClient.GetStream();

        try
        {
            while (!IsOver)
            {
                bool sendFlag = ProcessSendMessage();
                bool receFlag = ProcessReceiveMessage();

                // Sleeps 10 ms only when neither side did work, so a busy link is not slowed.
                if (!sendFlag && !receFlag)
                {
                    Thread.Sleep(10);
                }
            }
        }
        finally
        {
            mClient.Close();
        }
    }

    protected bool ProcessSendMessage()
    {
        // StickPackage gives the count of bytes ready in mSendBuffer; 0 means nothing to send.
        int lenToSend = StickPackage();
        if (lenToSend > 0)
        {
            mStream.Write(mSendBuffer, 0, lenToSend);
            return true;
        }
        return false;
    }

    protected bool ProcessReceiveMessage()
    {
        if (mClient.Available <= 0)
        {
            // A closed peer shows as readable with no data.
            if (mClient.Client.Poll(0, SelectMode.SelectRead) && mClient.Available == 0)
            {
                IsOver = true;
                EnqueueMsg("TCP connection closed by the server");
            }
            return false;
        }

        // Reads into the free tail of mRecBuf, after the bytes already held, so a packet split
        // over several reads is joined before ScanPackets splits it out.
        int rcvLen = mStream.Read(mRecBuf, mRecBufOffset, mRecBuf.Length - mRecBufOffset);
        if (rcvLen <= 0)
        {
            IsOver = true;
            EnqueueMsg("TCP Error!! Code =" + rcvLen);
            return false;
        }

        mRecBufOffset += rcvLen;
        return ScanPackets();
    }
}
