/*
 * Holds enums, constants and native entry points shared by the face pipeline, plus one helper that
 * computes row strides. ColorConvertType and ResultCode mirror numeric codes exchanged with the
 * native library through DllImport, so their values must stay exactly as written. The tracking
 * flags are bit masks that callers combine with |. getImageStride turns a pixel format and a width
 * into the bytes per row that the native image calls take as their stride argument.
 */
using System.Runtime.InteropServices;
using UnityEngine;


public class STCommon  {

    /// <summary>
    /// Each name reads as source then target format. The number is passed straight to the native
    /// conversion call, so reordering or renumbering these entries changes which conversion runs.
    /// </summary>
    public enum ColorConvertType
    {
        ST_BGRA_YUV420P = 0,
        ST_BGR_YUV420P = 1,
        ST_BGRA_NV12 = 2,
        ST_BGR_NV12 = 3,
        ST_BGRA_NV21 = 4,
        ST_BGR_NV21 = 5,
        ST_YUV420P_BGRA = 6,
        ST_YUV420P_BGR = 7,
        ST_NV12_BGRA = 8,
        ST_NV12_BGR = 9,
        ST_NV21_BGRA = 10,
        ST_NV21_BGR = 11,
        ST_BGRA_GRAY = 12,
        ST_BGR_BGRA = 13,
        ST_BGRA_BGR = 14,
        ST_YUV420P_GRAY = 15,
        ST_NV12_GRAY = 16,
        ST_NV21_GRAY = 17,
        ST_BGR_GRAY = 18,
        ST_GRAY_YUV420P = 19,
        ST_GRAY_NV12 = 20,
        ST_GRAY_NV21 = 21,
        ST_NV12_YUV420P = 22,
        ST_NV21_YUV420P = 23,
        ST_NV21_RGBA = 24,
        ST_BGR_RGBA = 25,
        ST_BGRA_RGBA = 26,
        ST_RGBA_BGRA = 27,
        ST_GRAY_BGR = 28,
        ST_GRAY_BGRA = 29,
        ST_NV12_RGBA = 30,
        ST_NV12_RGB = 31,
        ST_RGBA_NV12 = 32,
        ST_RGB_NV12 = 33,
        ST_RGBA_BGR = 34,
        ST_BGRA_RGB = 35,
        ST_RGBA_GRAY = 36,
        ST_RGB_GRAY = 37,
        ST_RGB_BGR = 38,
        ST_BGR_RGB = 39,
        ST_YUV420P_RGBA = 40,
        ST_RGBA_YUV420P = 41,
        ST_RGBA_NV21 = 42,
    };

    /// <summary>
    /// ST_OK is the only success value and every failure is negative. The sequence skips -10 to -12
    /// and -25, so compare codes by value and never infer one from its position.
    /// </summary>
    public enum ResultCode
    {

        ST_OK = 0, /// < 成功

        
        

        ST_E_INVALIDARG = -1, /// < 参数不合法

        ST_E_HANDLE = -2, /// < 句柄为空

        ST_E_OUTOFMEMORY = -3, /// < 申请内存失败

        ST_E_FAIL = -4, /// < 失败

        ST_E_DELNOTFOUND = -5, /// < 删除失败

        ST_E_INVALID_PIXEL_FORMAT = -6, /// < 不支持的图片格式

        ST_E_FILE_NOT_FOUND = -7, /// < 模型文件未找到

        ST_E_INVALID_FILE_FORMAT = -8, /// < 不合法的模型文件

        ST_E_FILE_EXPIRE = -9,  /// < 模型文件过期

        
        
        
        ST_E_INVALID_AUTH = -13, /// < 无效的授权文件

        
        ST_E_INVALID_APPID = -14, /// < 集成方APPID错误

        ST_E_AUTH_EXPIRE = -15, /// < 集成方APPID/密钥过期

        ST_E_UUID_MISMATCH = -16, /// < License升级，授权文件与device uuid不匹配

        ST_E_ONLINE_AUTH_CONNECT_FAIL = -17, /// < 在线授权，网络访问不通，连接授权服务器失败

        ST_E_ONLINE_AUTH_TIMEOUT = -18, /// < 在线授权，网络正常，等待授权服务器回应超时

        ST_E_ONLINE_AUTH_INVALID = -19, /// < 在线授权不合法

        ST_E_LICENSE_IS_NOT_ACTIVABLE = -20, /// < application id 未处于未激活状态

        ST_E_ACTIVE_FAIL = -21, /// < 网络访问不同，授权取回失败

        ST_E_ACTIVE_CODE_INVALID = -22, /// < 无效的激活码

        ST_E_NO_CAPABILITY = -23, /// < license 没有对应功能的权限

        ST_E_PLATFORM_NOTSUPPORTED = -24, /// < 该平台暂不支持

        ST_E_SUBMODEL_NOT_EXIST = -26, /// < license中没有对应的子模型

        ST_E_ONLINE_ACTIVATE_NO_NEED = -27, /// < application id 处于未激活状态

        ST_E_ONLINE_ACTIVATE_FAIL = -28, /// < 在线激活，网络访问正常，授权服务器激活失败

        ST_E_ONLINE_ACTIVATE_CODE_INVALID = -29, /// < 无效的在线激活码

        ST_E_ONLINE_ACTIVATE_CONNECT_FAIL = -30 /// < 在线激活，网络访问错误，连接激活服务器失败
    };

    public enum EProxyType
    {
        NONE = 0,
        EXPRESSTION = 1,
        ATTRITURE = 2,
    }

    #region DLL


    //resultImage needs to be created by user, its memory space is width*height*4 for RGBA or BGRA, width*height*1 for GRAY
    [DllImport(STConstance.DLL, EntryPoint = "st_mobile_color_convert", CallingConvention = CallingConvention.Cdecl)]
    public static extern ResultCode ColorConvert(byte[] inputImage, byte[] outputImage, int width, int height, ColorConvertType type);

    //resultImage needs to be created by user
    [DllImport(STConstance.DLL, EntryPoint = "st_mobile_image_rotate", CallingConvention = CallingConvention.Cdecl)]
    public static extern ResultCode ImageRotate(byte[] inputImage, byte[] outputImage, int width, int height,
        int imageStride,// outputWidth* byte/per
        STPixelFormat format, STRotateType rotation);

    /// <summary>
    /// Both threshold setters return void, so there is no result code to check after calling them.
    /// </summary>
    [DllImport(STConstance.DLL, EntryPoint = "st_mobile_set_smooth_threshold", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetSmoothThreshold(float threshold);

    [DllImport(STConstance.DLL, EntryPoint = "st_mobile_set_headpose_threshold", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetHeadposeThreshold(float threshold);

    
    # endregion

    #region facebeauty
    /// <summary>
    /// These match the 320x240 frame size that ProxyContext hard-codes in its detection calls.
    /// </summary>
    public const int preViewWidth = 320;
    public const int preViewHeight = 240;
    public const int ST_MOBILE_HUMAN_ACTION_MAX_FACE_COUNT = 10;       // 最大支持10张脸检测 

    // human action detect config, 位置参数请使用 | (或) 来同时指定一个或多个参数

    public const int ST_MOBILE_TRACKING_MULTI_THREAD = 0x00000000;          // 多线程
    /// <summary>
    /// Flags combine with |; for example, SINGLE_THREAD | ENABLE_FACE_ACTION gives 0x00010020.
    /// MULTI_THREAD is 0, so it only means the single-thread bit is absent and adds nothing when
    /// OR-ed in.
    /// </summary>
    public const int ST_MOBILE_TRACKING_SINGLE_THREAD = 0x00010000;       // 单线程
    public const int ST_MOBILE_TRACKING_ENABLE_DEBOUNCE = 0x00000010;       // 手势防抖开关
    public const int ST_MOBILE_TRACKING_ENABLE_FACE_ACTION = 0x00000020;   // 是否进行脸部行为检测
    #endregion

    /// <summary>
    /// Returns bytes per row for packed formats and the luma-plane row for planar YUV formats. A
    /// width of 320 gives 1280 for RGBA/BGRA, 960 for RGB/BGR, and 320 for YUV420P, NV12 and NV21.
    /// Any other format returns 0.
    /// </summary>
    public static int getImageStride(STPixelFormat pixel_format,int outputWidth)
    {
        int tImageStride = 0;
        switch (pixel_format)
        {
            case STPixelFormat.ST_PIX_FMT_BGRA8888:
            case STPixelFormat.ST_PIX_FMT_RGBA8888:
                tImageStride = 4 * outputWidth;
                break;
            case STPixelFormat.ST_PIX_FMT_BGR888:
            case STPixelFormat.ST_PIX_FMT_RGB888:
                tImageStride = 3 * outputWidth;
                break;
            case STPixelFormat.ST_PIX_FMT_YUV420P:
            case STPixelFormat.ST_PIX_FMT_NV12:
            case STPixelFormat.ST_PIX_FMT_NV21:
                tImageStride = 1 * outputWidth;
                break;
        }
        return tImageStride;
    }
}
