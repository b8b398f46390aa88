// Stand-in for the SenseTime SDK's C# binding types (st_mobile): enums, feature structs, image and frame holders.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public enum STGender
{
    GENDER_MALE = 0,
    GENDER_FEMALE = 1,
}

public enum HumanActionType
{
    ST_HUMAN_ACTION_PARAM_FACELIMIT = 0,
}

public enum STServerType
{
    ST_SERVER_DEFAULT = 0,
}

public struct STFaceFeatureHairBoy
{
    public int type;
}

public struct STFaceFeatureHairGirl
{
    public int length;
    public int fringe;
    public int buckle;
}

public struct STHairType
{
    public STFaceFeatureHairBoy boyHair;
    public STFaceFeatureHairGirl girlHair;
}

public struct STFaceFeatureGlass
{
    public int type;
    public int thickness;
    public int shape;
    public int frame;
}

public struct STFaceFeatureEyelid
{
    public int type;
}

public struct STFaceFeatureMustache
{
    public int position_middle;
    public int position_bottom_side;
    public int position_bottom;
}

[StructLayout(LayoutKind.Sequential)]
public struct STImage
{
    public IntPtr data;
    public STPixelFormat pixel_format;
    public int width;
    public int height;
    public int stride;
    public double time_stamp;
}

// One pixel buffer seen either as Color32[] or as the RGBA bytes handed to the SDK.
[StructLayout(LayoutKind.Explicit)]
public struct Color32Array
{
    [FieldOffset(0)]
    public byte[] byteArray;

    [FieldOffset(0)]
    public Color32[] colors;
}

// A camera frame and how it must be turned before detection (a value type: a field of it needs no construction).
public struct CapturedFrame
{
    public WebCamTexture m_CapturedFrameRef;
    public bool m_ShouldFlipUpDown;
    public bool m_ShouldFlipLeftRight;
    public STRotateOrientation m_ToBeRotateType;
}
