/*
 * Read-only Stream over an existing byte array, so protobuf can deserialize a message body without
 * copying it into a new stream. SetBuffer points the same instance at a new array and valid
 * length, resets the position and opens the stream, or closes it when given null. Read, ReadByte
 * and Seek behave like a memory stream limited to the first len bytes. The write members only log
 * a message.
 */
using System;
using System.IO;
using UnityEngine;

public class PBReadStream : Stream
{
    // Holds the byte[] that we are actually reading from.
    private byte[] _buffer;
    // Is this stream open or closed?
    private bool _isOpen;
    // Number of valid bytes in _buffer.
    private int _length;
    // Index into _buffer that corresponds to the start of the stream. Always 0 here.
    // Note this does NOT include _position.
    private int _origin;
    // User-visible position in the stream.
    private int _position;
    // The largest size that we are willing to handle in a single
    // array.  This must not be larger than Int32.MaxValue.
    private const Int32 MemStreamMaxLength = Int32.MaxValue;

    /// <summary>
    /// The reading limit is len, not buff.Length, so a larger reused array can hold a shorter
    /// message.
    /// </summary>
    public void SetBuffer(byte[] buff, int len)
    {
        _buffer = buff;
        if (buff != null)
        {
            _length = len;
            _origin = 0;
            _isOpen = true;
            _position = 0;
        }
        else
        {
            _length = 0;
            _origin = 0;
            _isOpen = false;
            _position = 0;
        }
    }

    public override bool CanRead
    {
        get { return _isOpen; }
    }

    public override bool CanSeek
    {
        get { return _isOpen; }
    }

    public override bool CanWrite
    {
        get { return _isOpen; }
    }

    public override Int64 Length
    {
        get
        {
            if (!_isOpen)
                return 0;
            return _length - _origin;
        }
    }

    public override Int64 Position
    {
        get
        {
            if (!_isOpen)
                return 0;
            return _position - _origin;
        }
        // Out-of-range values are ignored instead of throwing, and a closed stream leaves the
        // position unchanged.
        set
        {
            if (!_isOpen)
                return;
            if (value < 0)
                return;
            if (value > MemStreamMaxLength)
                return;
            _position = _origin + (Int32)value;
        }
    }

    public override void Flush() { } // Does nothing on this everywhere

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (!_isOpen)
        {
            return 0;
        }

        if (buffer == null)
        {
            return 0;
        }

        if (offset < 0)
        {
            return 0;
        }

        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException("count", "ArgumentOutOfRange_NeedNonNegNum");
        }
        if (buffer.Length - offset < count)
        {
            throw new System.ArgumentException("Argument_InvalidOffLen");
        }

        // Copies the smaller of count and the bytes left. At or past the end this is zero or
        // negative, and 0 is returned, which readers treat as the end of the stream.
        Int32 n = _length - _position;
        if (n > count)
            n = count;
        if (n <= 0)
            return 0;

        // Use a local copy to avoid races
        byte[] byteArray = _buffer;
        if (byteArray == null)
        {
            return 0;
        }

        // Runs of up to 8 bytes are copied by a backwards loop, longer runs by Buffer.BlockCopy.
        // For example, with position 10 and 3 bytes, indexes 12, 11 and 10 are copied in that
        // order.
        if (n <= 8)
        {
            int byteCount = n;
            while (--byteCount >= 0)
                buffer[offset + byteCount] = byteArray[_position + byteCount];
        }
        else
            Buffer.BlockCopy(byteArray, _position, buffer, offset, n);
        _position += n;

        return n;
    }


    public override int ReadByte()
    {
        if (!_isOpen)
        {
            return -1;
        }

        // Use a local copy to avoid races
        byte[] byteArray = _buffer;
        if (byteArray == null)
        {
            return -1;
        }

        // Returns -1 at the end, the Stream convention for no more data.
        if (_position >= _length)
            return -1;

        return byteArray[_position++];
    }

    /// <summary>
    /// Returns the new position, or -1 when the stream is closed. Positions past the end are
    /// allowed, and reads from there return nothing.
    /// </summary>
    public override Int64 Seek(Int64 offset, SeekOrigin loc)
    {
        if (!_isOpen)
        {
            return -1;
        }

        // Offsets above Int32.MaxValue throw, because positions are stored as int.
        if (offset > MemStreamMaxLength)
            throw new ArgumentOutOfRangeException("offset", "ArgumentOutOfRange_MemStreamLength");
        switch (loc)
        {
            case SeekOrigin.Begin:
                if (offset < 0)
                    throw new IOException("IO.IO_SeekBeforeBegin");
                _position = _origin + (int)offset;
                break;
            case SeekOrigin.Current:
                if (offset + _position < _origin)
                    throw new IOException("IO.IO_SeekBeforeBegin");
                _position += (Int32)offset;
                break;
            case SeekOrigin.End:
                if (_length + offset < _origin)
                    throw new IOException("IO.IO_SeekBeforeBegin");
                // Seeking from End counts from the valid length. For example, length 20 with
                // offset -5 gives position 15.
                _position = _length + (Int32)offset;
                break;
            default:
                throw new ArgumentException("Argument_InvalidSeekOrigin");
        }

        return _position;
    }

    public override void SetLength(Int64 value)
    {
        Debug.Log("to do");
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        Debug.Log("to do");
    }

    public override void WriteByte(byte value)
    {
        Debug.Log("to do");
    }

}
