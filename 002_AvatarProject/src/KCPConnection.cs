/*
 * Runs a connection's traffic on a KCPThread. ConnectServer stops any running thread, starts a new
 * one and reports connected immediately. UpdateNetStatus, reached through the per-frame Update,
 * later drops the status to disconnected once the thread has ended.
 */
using System;
using UnityEngine;
using KcpProject;


public class KCPConnection : NetConnection
{
    public KCPConnection(EConnectionType connectType)
    {
        mConnectionType = connectType;
        mProtocolType = ProtocolType.Kcp;
    }

    public override void CloseConnection()
    {
        base.CloseConnection();

        if (mNetThread != null)
        {
            mNetThread.IsOver = true;
            // Join blocks the caller until the worker's loop sees IsOver and returns.
            mNetThread.WaitTermination();
        }

        SetNetStatus(EConnectionStatus.EDisConnected);
    }

    public override void ConnectServer()
    {
        // With no host or a zero port, nothing happens and the current status stays unchanged.
        if (String.IsNullOrEmpty(host) || port == 0)
        {
            return;
        }

        CloseConnection();
        mNetThread = new KCPThread(this);
        mNetThread.Run();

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
