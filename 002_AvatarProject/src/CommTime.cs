/// <summary>
/// A time of day packed in 32 bits: hour, minute and second in the top three bytes and the
/// hundredths of a second in the low byte.
/// </summary>
public class CommTime
{
    public byte hour;
    public byte minute;
    public byte second;
    public byte centisecond;

    public CommTime()
    {
    }

    public CommTime(uint time)
    {
        parse(time);
    }

    public CommError.Type parse(uint time)
    {
        byte h = (byte)(time >> 24);
        byte m = (byte)((time >> 16) & 0xFF);
        byte s = (byte)((time >> 8) & 0xFF);
        byte c = (byte)(time & 0xFF);
        if (h > 23 || m > 59 || s > 59 || c > 99)
        {
            return CommError.Type.COMM_ERR_INVALID_TIME;
        }
        hour = h;
        minute = m;
        second = s;
        centisecond = c;
        return CommError.Type.COMM_NO_ERROR;
    }

    public void toTime(out uint time)
    {
        time = ((uint)hour << 24) | ((uint)minute << 16) | ((uint)second << 8) | centisecond;
    }

    public bool isValid()
    {
        return hour <= 23 && minute <= 59 && second <= 59 && centisecond <= 99;
    }
}
