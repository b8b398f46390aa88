/// <summary>
/// A calendar date packed in 32 bits: year in the high 16 bits, then month, then day in the low
/// byte (2024-05-06 is 0x07E80506).
/// </summary>
public class CommDate
{
    public ushort year;
    public byte month;
    public byte day;

    public CommDate()
    {
    }

    public CommDate(uint date)
    {
        parse(date);
    }

    public CommError.Type parse(uint date)
    {
        ushort y = (ushort)(date >> 16);
        byte m = (byte)((date >> 8) & 0xFF);
        byte d = (byte)(date & 0xFF);
        if (m < 1 || m > 12 || d < 1 || d > 31)
        {
            return CommError.Type.COMM_ERR_INVALID_DATE;
        }
        year = y;
        month = m;
        day = d;
        return CommError.Type.COMM_NO_ERROR;
    }

    public void toDate(out uint date)
    {
        date = ((uint)year << 16) | ((uint)month << 8) | day;
    }

    public bool isValid()
    {
        return month >= 1 && month <= 12 && day >= 1 && day <= System.DateTime.DaysInMonth(System.Math.Max((int)year, 1), month);
    }
}
