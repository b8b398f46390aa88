/// <summary>
/// Long bit flags sharing the high bit 0x20000000; each low bit picks one feature detection, and
/// flags combine by bitwise OR.
/// </summary>
public class FaceFeatureConstant
{
    public const long ST_ATTR_FF_DETECT_HAIRSTYLE = 0x20000001;

    public const long  ST_ATTR_FF_DETECT_GLASS = 0x20000002;

    public const long ST_ATTR_FF_DETECT_EYELID = 0x20000004;

    public const long ST_ATTR_FF_DETECT_MUSTACHE = 0x20000008;

    /// <summary>
    /// Low bits 1|2|4|8 give 0xF, so this selects all four detections above.
    /// </summary>
    public const long ST_ATTR_FF_DETECT_ALL = 0x2000000F;

    /// <summary>
    /// Low bits 1|2|4 give 7, so this selects hairstyle, glass and eyelid but not mustache.
    /// </summary>
    public const long ST_ATTR_FF_DETECT_GIRL = 0x20000007;
}
