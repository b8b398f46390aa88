/*
 * Base worker thread for a connection. Run starts ThreadProc on a new thread, which calls the
 * subclass's Main and turns any exception into a log entry plus IsOver. StickPackage batches
 * requests from the connection's send queue into mSendBuffer. ScanPackets cuts responses out of
 * mRecBuf and hands them to the connection's receive queue. The worker reaches the main thread
 * through these queues and ThreadLogMsg, each locked on itself, and IsOver is the stop flag either
 * side can set.
 */
using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using strMsgLibStreamer;
using UnityEngine;

public class NetThread
{
    public Queue<string> ThreadLogMsg = new Queue<string>();
    /// <summary>
    /// Sends are batched into at most 8192 bytes and receives gathered into up to 65536 bytes.
    /// Fewer than 8 buffered bytes are never unpacked.
    /// </summary>
    protected const int SendPacketBuffSize = 8192;
    protected const int MaxRecvPacketSize = 65536;
    protected const int MinPacketSize = 8;

    protected byte[] mSendBuffer = new byte[SendPacketBuffSize];
    protected byte[] mRecBuf = new byte[MaxRecvPacketSize];
    protected int mRecBufOffset = 0;

    protected NetConnection netConn;

    private List<ResMessageItem> resMessageList = new List<ResMessageItem>();

    public NetThread()
    {
        mThread = new Thread(ThreadProc);
        mThread.Priority = ThreadPriority.AboveNormal;
        mIsOver = false;
    }

    #region thread operation

    public void SetPriority(ThreadPriority priority)
    {
        if (mThread != null)
        {
            mThread.Priority = priority;
        }
    }

    private Thread mThread;
    /// <summary>
    /// Declared volatile so that a stop set by one thread is seen by the other thread's loop.
    /// </summary>
    private volatile bool mIsOver;

    public void Run()
    {
        mIsOver = false;
        // A Thread can only be started once, so each NetThread runs one time. Reconnecting creates
        // a new one.
        mThread.Start(this);
    }

    public bool IsOver
    {
        get
        {
            return mIsOver;
        }
        set
        {
            mIsOver = value;
        }
    }

    protected static void ThreadProc(object obj)
    {
        NetThread netWorker = obj as NetThread;
        try
        {
            netWorker.Main();
        }
        catch (System.Exception ex)
        {
            netWorker.EnqueueMsg(ex.ToString());
            netWorker.IsOver = true;
        }
    }

    public void WaitTermination()
    {
        mThread.Join();
    }

    #endregion

    #region main

    protected virtual void Main()
    {

    }

    protected int StickPackage()
    {
        int bufferPosition = 0;
        int msgCount = 0;

        lock (netConn.mSendMessageQueue)
        {
            while (netConn.mSendMessageQueue.Count > 0)
            {
                msgCount++;
                ReqMessageItem item = netConn.mSendMessageQueue.Peek();
                CSReqMsg resMsg = CSReqMsg.Default;
                if (resMsg.pack(DateTime.Now, item) == CommError.Type.COMM_NO_ERROR)
                {
                    // A message that does not fit is left for the next call. The exception is when
                    // the buffer is still empty: the message can never fit, so it is dropped. For
                    // example, at position 500 only 7692 bytes remain, so an item needing 8000
                    // waits.
                    if (SendPacketBuffSize - bufferPosition < resMsg.contentLen + resMsg.headLength)
                    {
                        if (bufferPosition == 0)
                        {
                            netConn.mSendMessageQueue.Dequeue();
                        }
                        break;
                    }
                    else
                    {
                        netConn.mSendMessageQueue.Dequeue();
                        Buffer.BlockCopy(resMsg.buffHeader, 0, mSendBuffer, bufferPosition, resMsg.headLength);
                        bufferPosition += resMsg.headLength;
                        if (resMsg.contentLen > 0)
                        {
                            Buffer.BlockCopy(resMsg.unPackBuff, 0, mSendBuffer, bufferPosition, resMsg.contentLen);
                            bufferPosition += resMsg.contentLen;
                        }

                        // A stream item ends the batch, so it is always the last message in what
                        // is sent.
                        if (item.type == ReqMsgType.E_Stream)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A request that fails to pack is discarded.
                    netConn.mSendMessageQueue.Dequeue();
                }
            }
        }
        return bufferPosition;
    }

    protected bool ScanPackets()
    {
        bool res = false;

        resMessageList.Clear();

        while (mRecBufOffset > 0)
        {
            if (mRecBufOffset < MinPacketSize)
            {
                break;
            }

            CSResMsg resMsg = new CSResMsg();
            int useLen = 0;
            // A failed unpack stops the scan and keeps the buffered bytes, so later received data
            // is appended to them.
            if (resMsg.unpack(ref mRecBuf, mRecBufOffset, ref useLen) != CommError.Type.COMM_NO_ERROR)
            {
                break;
            }

            ResMessageItem item = new ResMessageItem();
            item.msg = resMsg;
            item.msgDateTime = DateTime.Now;
            item.connType = netConn.mConnectionType;

            resMessageList.Add(item);
            res = true;

            int totalLength = (int)resMsg.head.totalLength;
            // The bytes after this packet move to the front. For example, with 100 bytes buffered
            // and a 60-byte packet, 40 bytes move down and the offset becomes 40.
            if (mRecBufOffset > totalLength)
            {
                int srcIndex = totalLength;
                int distIndex = 0;
                while (srcIndex < mRecBufOffset)
                {
                    mRecBuf[distIndex] = mRecBuf[srcIndex];
                    srcIndex++;
                    distIndex++;
                }
                mRecBufOffset -= totalLength;
            }
            else
            {
                mRecBufOffset = 0;
            }
        }

        if (resMessageList.Count > 0)
        {
            // Items are collected first and then enqueued under one lock, so the main thread is
            // held up only briefly.
            lock (netConn.mRecvMessageQueue)
            {
                foreach(ResMessageItem s in resMessageList)
                {
                    netConn.mRecvMessageQueue.Enqueue(s);
                }
            }
        }

        return res;
    }

    #endregion main

    protected void EnqueueMsg(string msg)
    {
        lock (ThreadLogMsg)
        {
            ThreadLogMsg.Enqueue(DateTime.Now + ": " + msg);
        }
    }
}
