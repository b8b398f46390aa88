/// <summary>
/// Shared enums and plain structs for mustache position, pixel format, rotation, quaternion, time
/// and attribute index; every enum but the attribute index numbers implicitly from zero.
/// </summary>
public enum STMustachePosMid
{
    MUSTACHE_MIDDLE_NONE,
    MUSTACHE_MIDDLE_DISCONTINUE,
    MUSTACHE_MIDDLE_THIN,
    MUSTACHE_MIDDLE_THICK
}

public enum STPixelFormat
{
    ST_PIX_FMT_GRAY8,
    ST_PIX_FMT_YUV420P,
    ST_PIX_FMT_NV12,
    ST_PIX_FMT_NV21,
    ST_PIX_FMT_BGRA8888,
    ST_PIX_FMT_BGR888,
    ST_PIX_FMT_RGBA8888,
    ST_PIX_FMT_RGB888
}

/// <summary>
/// The fields run w, x, y, z, unlike UnityEngine.Quaternion's x, y, z, w, so convert by field name,
/// not by position.
/// </summary>
public struct STQuaternion
{
    public float w;
    public float x;
    public float y;
    public float z;
}

public enum STRotateOrientation
{
    kClockwise0,
    kClockwise90,
    kClockwise180,
    kClockwise270
}

public enum STRotateType
{
    ST_CLOCKWISE_ROTATE_0,
    ST_CLOCKWISE_ROTATE_90,
    ST_CLOCKWISE_ROTATE_180,
    ST_CLOCKWISE_ROTATE_270
}

public struct STTime
{
    private long tv_sec;
    private long tv_usec;
}

/// <summary>
/// The named attributes run from 0 to 22, while ST_ATTR_LENGTH is set to 32, so it does not equal
/// their count (23).
/// </summary>
public enum st_attribute_index
{
    ST_ATTR_AGE,
    ST_ATTR_GENDER_MALE,
    ST_ATTR_ATTRACTIVE,
    ST_ATTR_EYEGLASS,
    ST_ATTR_SUNGLASS,
    ST_ATTR_SMILE,
    ST_ATTR_MASK,
    ST_ATTR_EYE_OPEN,
    ST_ATTR_MOUTH_OPEN,
    ST_ATTR_BEARD,
    ST_ATTR_RACE_YELLOW,
    ST_ATTR_RACE_BLACK,
    ST_ATTR_RACE_WHITE,
    ST_ATTR_EMOTION_ANGRY,
    ST_ATTR_EMOTION_CALM,
    ST_ATTR_EMOTION_CONFUSED,
    ST_ATTR_EMOTION_DISGUST,
    ST_ATTR_EMOTION_HAPPY,
    ST_ATTR_EMOTION_SAD,
    ST_ATTR_EMOTION_SCARED,
    ST_ATTR_EMOTION_SURPRISED,
    ST_ATTR_EMOTION_SQUINT,
    ST_ATTR_EMOTION_SCREAM,
    ST_ATTR_LENGTH = 32
}
