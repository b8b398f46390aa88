/*
 * Names the face-shaping handles of the avatar, groups them by facial region, and holds the bone
 * config asset path and the point counts for each region. Every handle name is a const whose text
 * equals its identifier, and the region arrays are built from those consts. The counts match the
 * arrays as written: face 17, eyebrow 9, eye 13, nose 9 and mouth 17, which add up to TotalCount
 * 65. The six spec_ handles make up SpecialHandles, and each one also appears in one region array.
 * Adding or removing a handle therefore means updating its region array, that region's count and
 * TotalCount together.
 */
using UnityEngine;

namespace AvatarProject
{
	 /// <summary>
    /// 捏脸系统常量类
    /// </summary>
    public static class PitchFaceConst
    {

        /// <summary>
        /// 比例因子
        /// </summary>
        public const int DragScaleFactory = 50;
        /// <summary>
        /// 捏脸点个数
        /// </summary>
        public const int TotalCount = 65;
        /// <summary>
        /// 鼻子点个数
        /// </summary>
        public const int NoseDataCount = 9;
        /// <summary>
        /// 嘴巴点个数
        /// </summary>
        public const int MouthDataCount = 17;
        /// <summary>
        /// 眉毛点个数
        /// </summary>
        public const int EyebrowDataCount = 9;
        /// <summary>
        /// 眼睛点个数
        /// </summary>
        public const int EyeDataCount = 13;
        /// <summary>
        ///  脸部点个数
        /// </summary>
        public const int FaceDataCount = 17;

        /// <summary>
        /// 捏脸特殊捏点
        /// </summary>
        public static string[] SpecialHandles = new string[]
        {
            spec_eye_p_L,
            spec_eye_p_N,
            spec_eye_p_R,
            spec_mouse_p_R,
            spec_nose_up_p_N,
            spec_eyebrow_p_N,
        };

        public const string AvatarFBXName = "skin";

        /// <summary>
        /// Ends with a slash so that sub-paths join directly.
        /// </summary>
        public const string PITCHFACEROOT = "Assets/Art/PitchFace/";

        public const string SPEC = "/";
        /// <summary>
        /// Resolves at compile time to "Assets/Art/PitchFace/ConfigFiles/JsonData.json".
        /// </summary>
        public const string BoneJsonData = PITCHFACEROOT + "ConfigFiles/JsonData.json";

        /// <summary>
        /// The text of each handle is the same as its identifier, so renaming one without the other
        /// changes the string that lookups by name receive.
        /// </summary>
        public const string head_up_N = "head_up_N";    //捏点-头部-上额
        public const string head_all_p_N = "head_all_p_N";  //捏点-头部-整体
        public const string head_up_p_N = "head_up_p_N";    //捏点-头部-上脸

        public const string Cheek_p_L = "Cheek_p_L";    //捏点-脸颊-中-左
        public const string Cheek_p_R = "Cheek_p_R";    //捏点-脸颊-中-右

        public const string Cheek_01_p_L = "Cheek_01_p_L";  //捏点-脸颊-下-左
        public const string Cheek_01_p_R = "Cheek_01_p_R";  //捏点-脸颊-下-右

        public const string Cheek_02_p_L = "Cheek_02_p_L";  //捏点-脸颊-上-左
        public const string Cheek_02_p_R = "Cheek_02_p_R";  //捏点-脸颊-上-右

        public const string Cheek_03_p_L = "Cheek_03_p_L";  //捏点-脸颊-前-左
        public const string Cheek_03_p_R = "Cheek_03_p_R";  //捏点-脸颊-前-右

        public const string jaw_p_N = "jaw_p_N";    //捏点-下颌-整体
        public const string jaw_01_p_L = "jaw_01_p_L";  //捏点-下颌-前-左
        public const string jaw_01_p_R = "jaw_01_p_R";  //捏点-下颌-前-右

        public const string jaw_02_p_L = "jaw_02_p_L";  //捏点-下颌-后-左
        public const string jaw_02_p_R = "jaw_02_p_R";  //捏点-下颌-后-右
        public const string jaw_03_p_N = "jaw_03_p_N";  //捏点-下颌-下巴

        /// <summary>
        /// The right eye is declared before the left here, but EyePartBones lists left before
        /// right; only the order in the arrays affects code that iterates them.
        /// </summary>
        public const string eye_p_R = "eye_p_R";    //捏点-眼睛-变形/位置-右
        public const string eye_p_L = "eye_p_L";    //捏点-眼睛-变形/位置-左

        public const string eye_01_p_L = "eye_01_p_L";  //捏点-眼睛-内-向前-左
        public const string eye_02_p_L = "eye_02_p_L";  //捏点-眼睛-内-向后-左
        public const string eye_03_p_L = "eye_03_p_L";  //捏点-眼睛-上/下-左
        public const string eye_04_p_L = "eye_04_p_L";  //捏点-眼睛-外-宽度-左

        public const string eye_01_p_R = "eye_01_p_R";  //捏点-眼睛-内-向前-右
        public const string eye_02_p_R = "eye_02_p_R";  //捏点-眼睛-内-向后-右
        public const string eye_03_p_R = "eye_03_p_R";  //捏点-眼睛-上/下-右
        public const string eye_04_p_R = "eye_04_p_R";  //捏点-眼睛-外-宽度-右

        public const string nose_d_02_p_N = "nose_d_02_p_N";    //捏点-鼻子-鼻尖-底
        public const string nose_01_p_L = "nose_01_p_L";    //捏点-鼻子-鼻翼-左
        public const string nose_01_p_R = "nose_01_p_R";    //捏点-鼻子-鼻翼-右
        public const string nose_d_01_p_N = "nose_d_01_p_N";    //捏点-鼻子-鼻子-下
        /// <summary>
        /// Not the same handle as nose_up_N below or spec_nose_up_p_N; all three are separate
        /// entries in NosePartBones.
        /// </summary>
        public const string nose_up_p_N = "nose_up_p_N";    //捏点-鼻子-鼻子-上
        public const string nose_p_N = "nose_p_N";  //捏点-鼻子-鼻子-整体
        public const string nose_up_N = "nose_up_N";        //捏点-鼻子-鼻根
        public const string nose_d_p_N = "nose_d_p_N";  //捏点-鼻子-鼻翼

        public const string mouth_01_p_L = "mouth_01_p_L";  //捏点-嘴部-嘴角-左
        public const string mouth_01_p_R = "mouth_01_p_R";  //捏点-嘴部-嘴角-右
        public const string mouth_low_03_p_N = "mouth_low_03_p_N";  //捏点-嘴部-下唇-厚
        public const string mouth_low_03_p_L = "mouth_low_03_p_L";  //捏点-嘴部-下唇-厚左
        public const string mouth_low_03_p_R = "mouth_low_03_p_R";  //捏点-嘴部-下唇-厚右

        public const string mouth_m_02_p_N = "mouth_m_02_p_N";  //捏点-嘴部-嘴中-正立体感
        public const string mouth_m_02_p_L = "mouth_m_02_p_L";  //捏点-嘴部-嘴中-正立体感左
        public const string mouth_m_02_p_R = "mouth_m_02_p_R";  //捏点-嘴部-嘴中-正立体感右

        public const string mouth_up_01_p_N = "mouth_up_01_p_N";            //捏点-嘴部-上唇-厚
        public const string mouth_up_01_p_L = "mouth_up_01_p_L";            //捏点-嘴部-上唇-厚左
        public const string mouth_up_01_p_R = "mouth_up_01_p_R";            //捏点-嘴部-上唇-厚右
        public const string mouth_p_N = "mouth_p_N";    //捏点-嘴部-整体高度
        public const string mouth_low_p_N = "mouth_low_p_N";    //捏点-嘴部-下部高度
        public const string mouth_m_p_N = "mouth_m_p_N";    //捏点-嘴部-中部高度
        public const string mouth_up_N = "mouth_up_N";      //捏点-嘴部-上部高度
        public const string mouth_up_p_N = "mouth_up_p_N";  //捏点-嘴部-整体宽度
        public const string eyebrow_01_p_L = "eyebrow_01_p_L";  //捏点-眉毛-前-左
        public const string eyebrow_02_p_L = "eyebrow_02_p_L";  //捏点-眉毛-后-左
        public const string eyebrow_03_p_L = "eyebrow_03_p_L";  //捏点-眉毛-形变-左
        public const string eyebrow_01_p_R = "eyebrow_01_p_R";  //捏点-眉毛-前-右
        public const string eyebrow_02_p_R = "eyebrow_02_p_R";  //捏点-眉毛-后-右
        public const string eyebrow_03_p_R = "eyebrow_03_p_R";  //捏点-眉毛-形变-右
        public const string eyebrow_p_L = "eyebrow_p_L";       //捏点-眉毛-整体移动或变形-左
        public const string eyebrow_p_R = "eyebrow_p_R";       //捏点-眉毛-整体移动或变形-右

        //特殊捏点
        public const string spec_mouse_p_R = "spec_mouse_p_R";          //捏点-嘴部-微笑幅度
        /// <summary>
        /// The six spec_ constants are exactly the entries of SpecialHandles. The array can name
        /// them before they are declared because consts are resolved at compile time.
        /// </summary>
        public const string spec_eye_p_R = "spec_eye_p_R";              //捏点-眼睛-镜像-右
        public const string spec_eye_p_N = "spec_eye_p_N";              //捏点-眼睛-镜像-nn(两眼同时变化)
        public const string spec_eye_p_L = "spec_eye_p_L";              //捏点-眼睛-镜像-左
        public const string spec_eyebrow_p_N = "spec_eyebrow_p_N";      //捏点-眉毛-镜像
        public const string spec_nose_up_p_N = "spec_nose_up_p_N";      //捏点-鼻子-高度镜像

        /// <summary>
        /// 17 entries, matching FaceDataCount: 3 head, 8 cheek and 6 jaw handles. The array is
        /// public and mutable, so any caller can replace its elements.
        /// </summary>
        public static string[] FacePartBones = new string[]
        {
            head_up_N,
            head_all_p_N,
            head_up_p_N,

            Cheek_p_L,
            Cheek_p_R,

            Cheek_01_p_L,
            Cheek_01_p_R,

            Cheek_02_p_L,
            Cheek_02_p_R,

            Cheek_03_p_L,
            Cheek_03_p_R,

            jaw_p_N,
            jaw_01_p_L,
            jaw_01_p_R,

            jaw_02_p_L,
            jaw_02_p_R,

            jaw_03_p_N,
        };

        /// <summary>
        /// 9 entries, matching EyebrowDataCount: four left/right pairs followed by the one special
        /// handle.
        /// </summary>
        public static string[] EyebrowPartBones = new string[]
        {
            eyebrow_01_p_L,
            eyebrow_01_p_R,

            eyebrow_02_p_L,
            eyebrow_02_p_R,

            eyebrow_03_p_L,
            eyebrow_03_p_R,

            eyebrow_p_L,
            eyebrow_p_R,
            spec_eyebrow_p_N
        };

        /// <summary>
        /// 13 entries, matching EyeDataCount: five left/right pairs followed by the three special
        /// eye handles in L, N, R order.
        /// </summary>
        public static string[] EyePartBones = new string[]
        {
            eye_01_p_L,
            eye_01_p_R,

            eye_02_p_L,
            eye_02_p_R,

            eye_03_p_L,
            eye_03_p_R,

            eye_04_p_L,
            eye_04_p_R,

            eye_p_L,
            eye_p_R,

            spec_eye_p_L,
            spec_eye_p_N,
            spec_eye_p_R,
        };

        /// <summary>
        /// 9 entries, matching NoseDataCount, with the special nose handle last.
        /// </summary>
        public static string[] NosePartBones = new string[]
        {
            nose_01_p_L,
            nose_01_p_R,

            nose_d_01_p_N,
            nose_d_02_p_N,
            nose_d_p_N,

            nose_p_N,

            nose_up_N,
            nose_up_p_N,
            spec_nose_up_p_N
        };

        /// <summary>
        /// 17 entries, matching MouthDataCount, with the special mouth handle last. No name appears
        /// in more than one region array, so the five arrays together hold 65 distinct handles.
        /// </summary>
        public static string[] MouthPartBones = new string[]
        {
            mouth_01_p_L,
            mouth_01_p_R,

            mouth_low_03_p_N,
            mouth_low_03_p_L,
            mouth_low_03_p_R,

            mouth_low_p_N,

            mouth_m_02_p_N,
            mouth_m_02_p_L,
            mouth_m_02_p_R,

            mouth_m_p_N,

            mouth_p_N,

            mouth_up_01_p_N,
            mouth_up_01_p_L,
            mouth_up_01_p_R,

            mouth_up_N,
            mouth_up_p_N,

            spec_mouse_p_R
        };
    }
}
