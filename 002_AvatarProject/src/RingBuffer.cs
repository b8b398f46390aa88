/*
 * Fixed-size circular byte buffer. Write appends at mWriteIndex and ReadBytes consumes from
 * mReadIndex, each splitting the copy in two when it crosses the end of the array. mLength tracks
 * how many bytes are stored and tells full from empty, since the two indexes are equal in both
 * cases.
 */
using System;

public class RingBuffer
{
    protected byte[] mBuffer;
    protected int mBuffSize, mReadIndex, mWriteIndex, mLength;

    private int savedReadIndex, savedBuffLength;

    public RingBuffer(int bufferLength)
    {
        mBuffSize = bufferLength;
        mReadIndex = 0;
        mWriteIndex = 0;
        mLength = 0;
        mBuffer = new byte[bufferLength];
    }

    public CommError.Type Write(byte[] data, int offset, int length)
    {
        // A write that does not fit entirely is rejected and nothing is copied.
        if (mBuffSize - mLength < length)
        {
            return CommError.Type.COMM_ERR_SHORT_BUF_FOR_WRITE;
        }

        int tailLength = mBuffSize - mWriteIndex;

        if (tailLength >= length)
        {
            Buffer.BlockCopy(data, offset, mBuffer, mWriteIndex, length);
            mWriteIndex += length;
        }
        else
        {
            // For example, with size 10, write index 8 and length 5: 2 bytes go to 8–9, 3 go to
            // 0–2, and the write index becomes 3.
            Buffer.BlockCopy(data, offset, mBuffer, mWriteIndex, tailLength);
            int copy2Len = length - tailLength;
            Buffer.BlockCopy(data, offset + tailLength, mBuffer, 0, copy2Len);
            mWriteIndex = copy2Len;
        }

        mLength += length;

        return CommError.Type.COMM_NO_ERROR;
    }

    public CommError.Type ReadBytes(ref byte[] _buffer, int offset, int count)
    {
        if (mLength < count)
        {
            return CommError.Type.COMM_ERR_SHORT_BUF_FOR_READ;
        }

        // With count above zero, equal indexes here mean the buffer is full, because mLength is at
        // least count. The else branch handles that case, including the wrap.
        if (mWriteIndex > mReadIndex)
        {
            Buffer.BlockCopy(mBuffer, mReadIndex, _buffer, offset, count);
            mReadIndex += count;
        }
        else
        {
            int tailLength = mBuffSize - mReadIndex;
            if (tailLength >= count)
            {
                Buffer.BlockCopy(mBuffer, mReadIndex, _buffer, offset, count);
                mReadIndex += count;
            }
            else
            {
                Buffer.BlockCopy(mBuffer, mReadIndex, _buffer, offset, tailLength);
                offset = offset + tailLength;
                int copy2Len = count - tailLength;
                Buffer.BlockCopy(mBuffer, 0, _buffer, offset, copy2Len);
                mReadIndex = copy2Len;
            }
        }

        mLength -= count;
        return CommError.Type.COMM_NO_ERROR;
    }

    private CommError.Type BeginRead()
    {
        // Records the current length and read index in savedBuffLength and savedReadIndex.
        savedBuffLength = mLength;
        savedReadIndex = mReadIndex;
        return CommError.Type.COMM_NO_ERROR;
    }
}
