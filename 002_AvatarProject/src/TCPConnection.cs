/*
 * Drives a TCPThread: ConnectServer tears down any old thread and starts a fresh one,
 * CloseConnection stops the thread and waits for it to end, and UpdateNetStatus demotes a
 * connected status once the thread has finished.
 */
using System;

/// <summary>A long connection over TCP; the same life cycle as KCPConnection with a TCPThread.</summary>
public class TCPConnection : NetConnection
{
    public TCPConnection(EConnectionType connectType)
    {
        mConnectionType = connectType;
        mProtocolType = ProtocolType.Tcp;
    }

    public override void CloseConnection()
    {
        base.CloseConnection();

        if (mNetThread != null)
        {
            mNetThread.IsOver = true;
            mNetThread.WaitTermination();
        }

        SetNetStatus(EConnectionStatus.EDisConnected);
    }

    public override void ConnectServer()
    {
        if (String.IsNullOrEmpty(host) || port == 0)
        {
            return;
        }

        // Closing first keeps one thread per connection.
        CloseConnection();
        mNetThread = new TCPThread(this);
        mNetThread.Run();

        // The status is set as soon as the thread starts, before its socket connects;
        // UpdateNetStatus resets it when the thread ends.
        SetNetStatus(EConnectionStatus.EConnected);
    }

    public bool IsConnected()
    {
        return mNetThread != null && !mNetThread.IsOver;
    }

    protected override void UpdateNetStatus()
    {
        base.UpdateNetStatus();
        if (mConnectionStatus == EConnectionStatus.EConnected)
        {
            if (mNetThread == null || mNetThread.IsOver)
            {
                SetNetStatus(EConnectionStatus.EDisConnected);
            }
        }
    }
}
