/*
 * Runs the worker loop for a KCP connection. It opens a UDP session to the connection's host and
 * port, then repeatedly updates the session, packs and sends queued requests, and scans received
 * bytes into messages. When a pass neither sends nor receives anything, it sleeps 10 ms so the
 * loop does not spin.
 */
using UnityEngine;
using KcpProject;
using System.Threading;

public class KCPThread : NetThread
{
    UDPSession mUdpSession;

    public KCPThread(KCPConnection conn)
    {
        netConn = conn;
    }

    protected override void Main()
    {
        base.Main();
        mUdpSession = new KcpProject.UDPSession();
        mUdpSession.Connect(netConn.host, netConn.port);

        while (!IsOver)
        {
            mUdpSession.Update();
            bool sendFlag = ProcessSendMessage();
            bool receFlag = ProcessReceiveMessage();

            if (!sendFlag && !receFlag)
            {
                Thread.Sleep(10);
            }
        }
    }

    protected bool ProcessSendMessage()
    {
        if (mUdpSession == null || !mUdpSession.IsConnected)
        {
            return false;
        }

        int lenToSend = StickPackage();

        //确定发送范围
        if (lenToSend > 0)
        {
            mUdpSession.Send(mSendBuffer, 0, lenToSend);
            return true;
        }
        else
        {
            return false;
        }
    }

    protected bool ProcessReceiveMessage()
    {
        // 接受数据
        int rcvLen = mUdpSession.Recv(mRecBuf, (int)mRecBufOffset, mRecBuf.Length - (int)mRecBufOffset);

        // A negative result ends the loop and posts the code to the log queue that
        // NetConnection.Update drains.
        if (rcvLen < 0)
        {
            IsOver = true;
            EnqueueMsg("KCP Error!! Code =" + rcvLen);
            return false;
        }
        else if (rcvLen == 0)
        {
            return false;
        }

        // Received bytes are appended after any partial packet left over from the previous scan.
        mRecBufOffset += rcvLen;

        return ScanPackets();
    }
}
