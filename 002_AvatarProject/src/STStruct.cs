/*
 * Mirrors the native tracking result structures (human action, faces, bodies, hands, attributes
 * and face mesh) so that blocks filled by a native library can be read from Unity code. The usual
 * flow is that a caller allocates a block with one of the New…Pointer or AllocPointer helpers,
 * native code fills it, ParseIntptrToStruct copies it into a managed struct, and the Get… methods
 * then walk the arrays that the struct points to. Each walk starts at an IntPtr, reads one element
 * with Marshal.PtrToStructure, and advances the address by Marshal.SizeOf of the element type,
 * once for each entry given by the paired count field. The copied structs still hold raw native
 * addresses, so the getters can only read while the native memory behind those addresses is alive.
 * The field order in every struct sets the sequential layout that marshaling uses, so reordering a
 * field changes what every parse reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Holds the native mesh buffers as pointer-and-count pairs. Each get method copies one buffer into
/// a managed list, and a zero pointer or a non-positive count gives an empty list.
/// </summary>
public struct STFace3dMesh
{
    // 只有position的vertex坐标
    public IntPtr vertexs;
    public int num_vertex;

    // normal
    public IntPtr normal_array;
    public int normal_num;

    // 只有position的tex_coord坐标
    public IntPtr tex_coord_array;
    public int tex_coord_num;


    // face 索引 3个一组 组成一个三角形
    public IntPtr face_array;
    /// <summary>
    /// Holds texture-coordinate indices that parallel face_array, with three per triangle, which
    /// getTexIndexArray reads.
    /// </summary>
    public IntPtr tex_index_array;

    public int face_num; //三角形个数

    /// <summary>
    /// Returns a block from AllocHGlobal whose contents are not cleared, so it must be filled
    /// before it is parsed. The caller owns it and releases it with Marshal.FreeHGlobal.
    /// </summary>
    public static IntPtr NewFace3dMeshPointer()
    {
        var count = Marshal.SizeOf(typeof(STFace3dMesh));
        var ptr = Marshal.AllocHGlobal(count);
        return ptr;
    }
    
    public static STFace3dMesh ParseIntptrToStruct(IntPtr src)
    {
        // Copies the struct fields only, so the pointers inside still refer to native buffers,
        // which the get methods read later.
        return Marshal.PtrToStructure<STFace3dMesh>(src);
    }

    /// <summary>
    /// Reads face_num * 3 consecutive 32-bit ints starting at face_array. Returns an empty list when
    /// the pointer is zero or face_num is not positive.
    /// </summary>
    public List<int> getFaceArray()
    {
        List <int> indices =new List<int>();
        if (face_array != IntPtr.Zero && face_num > 0)
        {
            // Walks the buffer through a 64-bit address. For face_num = 2 it reads six ints at
            // byte offsets 0, 4, 8, 12, 16 and 20.
            long addr = face_array.ToInt64();
            int sizeOfInt = Marshal.SizeOf(typeof(int)); //4
            for (int i = 0; i < face_num * 3; ++i)
            {
                int index = Marshal.PtrToStructure<int>(new IntPtr(addr));
                indices.Add(index);
                addr += sizeOfInt;
            }
        }

        return indices;
    }


    /// <summary>
    /// Reads the same count (face_num * 3) as getFaceArray, so both lists have equal length for one
    /// mesh.
    /// </summary>
    public List <int> getTexIndexArray()
    {
        List <int> texIndices =new List<int>();
        if (tex_index_array != IntPtr.Zero && face_num > 0)
        {
            long address = tex_index_array.ToInt64();
            int sizeOfInt = Marshal.SizeOf(typeof(int)); //4
            for (int i = 0; i < face_num * 3; ++i)
            {
                int index = Marshal.PtrToStructure<int>(new IntPtr(address));
                texIndices.Add(index);
                address += sizeOfInt;
            }
        }

        return texIndices;
    }

    public List<Vector2> getTexCoords()
    {
        List<Vector2> texCoords = new List<Vector2>();
        // tex_coord_num counts points, not floats, so each iteration uses one two-float STPoint.
        if (tex_coord_array != IntPtr.Zero && tex_coord_num > 0)
        {
            long addr = tex_coord_array.ToInt64();
            // STPoint holds two floats, so the stride is 8 bytes. The third coordinate sits at
            // offset 16.
            int sizeOfPoint = Marshal.SizeOf(typeof(STPoint));
            for (int i = 0; i < tex_coord_num; ++i)
            {
                STPoint pt = Marshal.PtrToStructure<STPoint>(new IntPtr(addr));
                texCoords.Add(new Vector2(pt.x, pt.y));
                addr += sizeOfPoint;
            }
        }

        return texCoords;
    }

    public List<Vector3> getVertexs()
    {
        List<Vector3> vertexList = new List<Vector3>();
        // num_vertex is the number of three-float points, so the buffer spans num_vertex times
        // Marshal.SizeOf(STPoint3D) bytes.
        if (vertexs != IntPtr.Zero && num_vertex > 0)
        {
            long addr = vertexs.ToInt64();
            int sizeOfPoint3d = Marshal.SizeOf(typeof(STPoint3D));
            for (int i = 0; i < num_vertex; ++i)
            {
                STPoint3D pt = Marshal.PtrToStructure<STPoint3D>(new IntPtr(addr));
                // Negates x and z and keeps y, which equals a 180-degree turn about the Y axis.
                // For example, native (1, 2, 3) becomes (-1, 2, -3).
                vertexList.Add(new Vector3(-pt.x, pt.y, -pt.z));
                addr += sizeOfPoint3d;
            }
        }

        return vertexList;
    }

    public List<Vector3> getNormal()
    {
        List<Vector3> normalList = new List<Vector3>();
        if (normal_array != IntPtr.Zero && normal_num > 0)
        {
            long addr = normal_array.ToInt64();
            int sizeOfPoint3d = Marshal.SizeOf(typeof(STPoint3D));
            for (int i = 0; i < normal_num; ++i)
            {
                STPoint3D pt = Marshal.PtrToStructure<STPoint3D>(new IntPtr(addr));
                // Copies the components exactly as stored, with no sign change applied.
                normalList.Add(new Vector3(pt.x, pt.y, pt.z));
                addr += sizeOfPoint3d;
            }
        }

        return normalList;
    }

};

/// <summary>
/// The two fixed arrays are marshaled inline as three floats each, so the struct occupies six
/// consecutive floats in native memory.
/// </summary>
public struct STFace3dPose
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
    public float[] orientation;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
    public float[] position;

    /// <summary>
    /// As with the mesh pointer, the block is not cleared, and releasing it is up to the caller.
    /// </summary>
    public static IntPtr NewFace3dPosePointer()
    {
        var count = Marshal.SizeOf(typeof(STFace3dPose));
        var ptr = Marshal.AllocHGlobal(count);
        return ptr;
    }
}

/// <summary>
/// One attribute entry. The category and label are fixed 32-element buffers embedded in the struct,
/// and IsMale turns them into strings with st.utils.cstr2string.
/// </summary>
public struct STAttribute
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public char[] category;
    
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public char[] label;
    
    public float score;

    public static STAttribute ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STAttribute>(src);
    }
    
    public static IntPtr NewAttrPtr()
    {
        // The block is cleared after allocation, so an unfilled attribute parses as empty text and
        // a zero score.
        int attrSize = Marshal.SizeOf(typeof(STAttribute));
        IntPtr attrPtr = Marshal.AllocHGlobal(attrSize);
        STStructUtil.ZeroStructPointer(attrPtr, attrSize);
        return attrPtr;
    }
}


/// <summary>
/// Points to a contiguous native array of attr_count STAttribute entries. The element stride is
/// Marshal.SizeOf(STAttribute), which includes both inline buffers.
/// </summary>
public struct STFaceAttributes
{
    public IntPtr p_Attrs;
    public int attr_count;


    public static STFaceAttributes ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STFaceAttributes>(src);
    }

    /// <summary>
    /// Copies every entry into managed structs. It returns null when attr_count is zero or
    /// negative, and it does not test p_Attrs.
    /// </summary>
    public STAttribute[] GetAttrInfos()
    {
        var faceAttrs = this;
        if (faceAttrs.attr_count > 0)
        {
            long attrAddress = faceAttrs.p_Attrs.ToInt64();
            var sizeOfAttr = Marshal.SizeOf(typeof(STAttribute));
            var attrInfos = new STAttribute[faceAttrs.attr_count];
            for (int j=0; j<faceAttrs.attr_count; ++j)
            {
                IntPtr ptr = new IntPtr(attrAddress);
                attrInfos[j] = STAttribute.ParseIntptrToStruct(ptr);
                attrAddress += sizeOfAttr;
            }
            
            return attrInfos;
        }

        return null;
    }
    
    /// <summary>
    /// Returns the address of each entry instead of a copy, and entry j lies at p_Attrs plus j
    /// times the attribute size. It returns null on a non-positive count, the same as GetAttrInfos.
    /// </summary>
    public  IntPtr[] GetAttrsPtr()
    {
        STFaceAttributes faceAttrs = this;
        if (faceAttrs.attr_count > 0)
        {
            long attrAddress = faceAttrs.p_Attrs.ToInt64();
            var sizeOfAttr = Marshal.SizeOf(typeof(STAttribute));
            var attrPtr = new IntPtr[faceAttrs.attr_count];
            for (var j=0; j<faceAttrs.attr_count; ++j)
            {
                attrPtr[j] = new IntPtr(attrAddress);
                attrAddress += sizeOfAttr;
            }

            return attrPtr;
        }

        return null;
    }
    
    public static IntPtr NewFaceAttrsPointer()
    {
        int faceAttSize = Marshal.SizeOf(typeof(STFaceAttributes));
        IntPtr faceAttrsPtr = Marshal.AllocHGlobal(faceAttSize);
        // The block is cleared, so a struct parsed before native code writes to it reads a zero
        // pointer and a zero count, and GetAttrInfos then returns null.
        STStructUtil.ZeroStructPointer(faceAttrsPtr, faceAttSize);
        return faceAttrsPtr;
    }
    
    /// <summary>
    /// Takes the first attribute whose category is "gender" as the answer. Any label other than
    /// "female" counts as male. When there are no attributes or none has that category, it logs an
    /// error and returns false.
    /// </summary>
    public bool IsMale()
    {
        var attrs = GetAttrInfos();
        if (attrs != null)
        {
            foreach(var attr in attrs)
            {
                var category = st.utils.cstr2string(attr.category);
                if (category == "gender")
                {
                    var label = st.utils.cstr2string(attr.label);
                    DebugHelper.Log("IsMale label: "+ label);
                    // Any other label, including an empty one, returns true here.
                    return label != "female";
                }
            }
        }
        DebugHelper.LogError("gender category not found in Attribute set");
        return false;
    }
}


/// <summary>
/// Four feature fields laid out back to back in the order declared. The block size is the sum of
/// their marshaled sizes.
/// </summary>
public struct STFaceFeatures
{
    public STHairType hair;
    public STFaceFeatureGlass glass;
    public STFaceFeatureEyelid eyelid;
    public STFaceFeatureMustache mustache;
    
    public static STFaceFeatures ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STFaceFeatures>(src);
    }
    
    public static IntPtr NewFeaturePtr()
    {
        int faceFeatureSize = Marshal.SizeOf(typeof(STFaceFeatures));
        IntPtr faceFeaturePtr = Marshal.AllocHGlobal(faceFeatureSize);
        // Cleared after allocation, like the other zeroing allocators.
        STStructUtil.ZeroStructPointer(faceFeaturePtr, faceFeatureSize);
        return faceFeaturePtr;
    }
}


/// <summary>
/// The top-level detection result. Each pointer and count pair refers to a native array that
/// GetFaceInfos, GetBodyInfos and GetHandInfos walk, while p_background and p_hair each point to
/// one image structure.
/// </summary>
public struct STHumanAction
{
    /* face attribution  --------------------------------------------------
    * contours
    * points_array.length = 106
    106--------------------------------------------------
      0      1      2      3      4      5      6               left cheek
               7      8      9      10     11     12     13    chin
                                     14             15     16
      32     33     34     35     36      37    38     39      left eyebrow (0, 33)
        40    41     42      43   44     45      46      47    right eyebrow(1, 34)
     48      49     51     52      55     56      59     60     left eye
         50       53                                   57       left eye center (53 or 49) the same as left eyeball center
               54                                    58         left eye pupil (54 or 58)  the same as left eyeball center
     61      62     64     65      68     69     72       73      right eye
         63       66                                      70      right eye center(63 or 66) the same as right eyeball center
                67                                        71       left eye pupil (67 or 71)  the same as left eyeball center
                                     75
            76    77     78     79     80     81     82            nose(46 - 81 - 76) Nose height can be computed by those three points
                                85   86    87
      88   89   90    91    92   93    94    95    96    97    98    mouth
                        99   100  101   102
     103     104    105                 34                        mouth center (34 50% mouth(84) and nose(51))


    * face mesh
    STFace3dMesh

    * face pose
    STFace3dPose

    * face attribute
    STFaceAttributes

    * face rect
    STRect rect;
    float score;

    STMobile106
    * face head pose --------------------------------------------------
      -90 <= pitch <= 90
      -90 <= yaw <= 90
      -90 <= roll <= 90

    * additional face explanation,
    * including confidence in the corresponding item of st_mobile_106_t structure body
    float yaw;
    float pitch;
    float roll;

    * face unique ID identified for tracking --------------------------------------------------

    int ID;

    */
    
    public IntPtr p_faces;

    public int face_count;      // 人脸个数


    public IntPtr p_hands;      // 手的信
    public int hand_count;      // 手的个数

    // 背景信息 手背景纹理抠图结果， 用户使用背景分割功能设置的需要获取的背景信息
    public IntPtr p_background; 
    public float background_score;    //背景可信度

    public IntPtr p_bodys;    // body 信息
    
    public int body_count;    // body 数量

    public float camera_motion_score;       // 相机运动指数, 用于光线跟踪渲染

    public IntPtr p_hair;    //头发分割 st_image_t 类型
    public float hair_score;    //质量系数

    // 美发多类别分割，st_image_t
    public IntPtr p_multi_segment;
    private float multi_segment_score; //质量系数

    public static STHumanAction ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STHumanAction>(src);
    }

    /// <summary>
    /// Returns the index of a face that belongs to body bodyIndex, or -1 when no body or face
    /// qualifies. Body key points 0 and 1 set a threshold, and faces are then tested in array
    /// order.
    /// </summary>
    public int GetClosestBodyFaceIndex(int bodyIndex = 0)
    {
        int targetIndex = -1;
        var humAction = this;
        // Checking body_count > bodyIndex keeps bodyInfos[bodyIndex] in range. With no faces, the
        // method returns -1 without reading any arrays.
        if (humAction.body_count > 0 && humAction.body_count > bodyIndex && humAction.face_count > 0)
        {
            float mostClosetFaceIndex = -1;
            var bodyInfos = GetBodyInfos();
            var skeletonBodyInfo = bodyInfos[bodyIndex];
            var keyPoints = skeletonBodyInfo.GetKeyPoints();
            var pointA = new Vector2(keyPoints[0].x, keyPoints[0].y);
            var pointB = new Vector2(keyPoints[1].x, keyPoints[1].y);

            // Uses the distance between key points 0 and 1 as a width. If they sit at (100, 200)
            // and (160, 200), the width is 60.
            var shoulderWidth = Vector2.Distance(pointA, pointB);
            //we assume that the body and the face we are looking for must be concentric, and there must be no angular deviation, 
            //so the face we are looking for is less than 1/3 the shoulder width away from the shoulder center point
            shoulderWidth *= 0.3333f;

            var faceInfos = humAction.GetFaceInfos();
            for (var j = 0; j < faceInfos.Length; ++j)
            {
                var points = faceInfos[j].face106.points_array;
                // Faces without a full 106-point array are skipped, because index 16 is read only
                // when the array has all 106 points.
                if (points != null && points.Length == 106)
                {
                    var point16 = new Vector2(points[16].x, points[16].y);
                    var distance = Vector2.Distance(point16, pointB);
                    // Continuing the example, if face point 16 is at (170, 210), its distance to
                    // key point 1 is about 14.1, which is within 20, so this face index is chosen.
                    if (distance <= shoulderWidth)
                    {
                        mostClosetFaceIndex = j;
                        // Stops at the first face within range, so the result is the first match
                        // in array order, not the one with the smallest distance.
                        break;
                    }
                }
            }

            // Stays at -1 when no face passed the distance test.
            targetIndex = (int)mostClosetFaceIndex;
        }

        return targetIndex;
    }

    /// <summary>
    /// Builds a copy of each native body entry. It returns null when body_count is not positive, so
    /// GetClosestBodyFaceIndex calls it only after checking body_count.
    /// </summary>
    public STMobileBodyInfo[] GetBodyInfos()
    {
        var humAction = this;
        if (humAction.body_count > 0)
        {
            var bodyAddress = humAction.p_bodys.ToInt64();
            var bodyInfoSize = Marshal.SizeOf(typeof(STMobileBodyInfo));
            var bodyInfos = new STMobileBodyInfo[humAction.body_count];
            for (int i = 0; i < humAction.body_count; ++i)
            {
                bodyInfos[i] = STMobileBodyInfo.ParseIntptrToStruct(new IntPtr(bodyAddress));
                bodyAddress += bodyInfoSize;
            }

            return bodyInfos;
        }

        return null;
    }

    /// <summary>
    /// Copies the face entries with a stride of Marshal.SizeOf(STMobileFaceInfo), which includes
    /// the inline 106-point arrays. It returns null for a non-positive face_count.
    /// </summary>
    public STMobileFaceInfo[] GetFaceInfos()
    {
        var humAction = this;
        if (humAction.face_count > 0)
        {
            var faceAddress = humAction.p_faces.ToInt64();
            var faceInfoSize = Marshal.SizeOf(typeof(STMobileFaceInfo));
            var faceInfos = new STMobileFaceInfo[humAction.face_count];
            for (var i = 0; i < humAction.face_count; ++i)
            {
                faceInfos[i] = STMobileFaceInfo.ParseIntptrToStruct(new IntPtr(faceAddress));
                faceAddress += faceInfoSize;
            }

            return faceInfos;
        }

        return null;
    }

    /// <summary>
    /// Returns the address of each face entry instead of copying it. The stride and null rule match
    /// GetFaceInfos.
    /// </summary>
    public  IntPtr[] GetFaceInfosPtr()
    {
        STHumanAction humAction = this;
        if (humAction.face_count > 0)
        {
            long faceAddress = humAction.p_faces.ToInt64();
            var faceInfoSize = Marshal.SizeOf(typeof(STMobileFaceInfo));
            var faceInfosPtr = new IntPtr[humAction.face_count];
            for (int i = 0; i < humAction.face_count; ++i)
            {
                faceInfosPtr[i] = new IntPtr(faceAddress);
                faceAddress += faceInfoSize;
            }

            return faceInfosPtr;
        }

        return null;
    }

    /// <summary>
    /// Reads hand entries the same way as faces and bodies, and returns null when hand_count is not
    /// positive.
    /// </summary>
    public STMobileHandInfo[] GetHandInfos()
    {
        STHumanAction humAction = this;
        if (humAction.hand_count > 0)
        {
            var handAddress = humAction.p_hands.ToInt64();
            var handInfoSize = Marshal.SizeOf(typeof(STMobileHandInfo));
            var handInfos = new STMobileHandInfo[humAction.hand_count];
            for (int i = 0; i < humAction.hand_count; ++i)
            {
                handInfos[i] = STMobileHandInfo.ParseIntptrToStruct(new IntPtr(handAddress));
                handAddress += handInfoSize;
            }

            return handInfos;
        }

        return null;
    }

    public STImage GetBackgroundImage()
    {
        // Parses the image structure at p_background. The pointer is passed on without a zero
        // check.
        return GetSTImage(p_background);
    }

    public STImage GetHairImage()
    {
        return GetSTImage(p_hair);
    }
    
    public static IntPtr NewHumanActionPointer()
    {
        // The cleared block parses as a result with all counts at zero, so every array getter
        // returns null until native code fills it.
        int humanActionSize = Marshal.SizeOf(typeof(STHumanAction));
        IntPtr humanActionPtr = Marshal.AllocHGlobal(humanActionSize);
        STStructUtil.ZeroStructPointer(humanActionPtr, humanActionSize);
        return humanActionPtr;
    }

    /// <summary>
    /// Frees the block and, through the ref parameter, resets the caller's variable to IntPtr.Zero,
    /// so the old address is not kept in that variable.
    /// </summary>
    public static void DeleteHumanActionPointer(ref IntPtr pHumanAction)
    {
        Marshal.FreeHGlobal(pHumanAction);
        pHumanAction = IntPtr.Zero;
    }

    /// <summary>
    /// Shared by the background and hair getters. It copies one STImage from the given address.
    /// </summary>
    public static STImage GetSTImage(IntPtr src)
    {
        return Marshal.PtrToStructure<STImage>(src);
    }
};

/**
 * @struct
 * @brief 脸部信息类型
 * @since v4.5.1
 */
public struct STMobile106
{
    /**---------------------------------------------------
    * contours
    * points_array.length = 106
    contour:106

          0      1      2      3      4      5      6               left cheek
                   7      8      9      10     11     12     13     chin
                                         14              15    16

    left eyebrow:33~38,40~43 (0, 33)               right eyebrow:39,44~47 (1, 34)
      32     33     34     35     36      37     38     39      left eyebrow (0, 33)
        40    41     42      43   44     45      46      47    right eyebrow(1, 34)

    left eye:48~51,53~60,104,105               right eye:52,61~66,71~73,101,102
         48   49      51    52      55     56      59     60     left eye
             50   53                                    57       left eye center (53 or 49) the same as left eyeball center
                   54                                    58         left eye pupil (54 or 58)  the same as left eyeball center
        61      62     64     65      68     69     72       73      right eye
            63       66                                     70      right eye center(63 or 66) the same as right eyeball center
                  67                                        71       left eye pupil (67 or 71)  the same as left eyeball center

    nose:78~83,43,46                                     75
                                             75
                78     79     80     81     82

            76     77            80  81      82
                    85   86    87

    mouth: 90~95,49~89,51,107                        mouth center (34 or 50% mouth(84) and nose(51))
     88   89   90    91    92   93    94    95    96    97    98    mouth
                             99   100  101   102
                     103     104    105                 34
    ---------------------------------------------------*/

    // 位置矩形
    public STRect rect;

    // 位置可信度
    public float score;

    // 起始脸部106点信息
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 106)]
    public STPoint[] points_array;

    // 脸部点可见度
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 106)]
    public float[] visibility_array;
    /**---------------------------------------------------
    脸部姿态
     High/Low -90~90 NO/Head     -90~90 No/Bending
                Pitch                  Yaw                      Roll
            -----> X               -----> X             -------> X
            |                       |                    |
            |                       |                    |
            ↓ -------Y              ↓ -------Y           ↓-------Y
            Z up                    Z up                 Z up
    ---------------------------------------------------*/

    // 脸部位置水平俯仰  抬头低头 -90~90
    public float yaw; //头部yaw方向上的角度估计值
    // 脸部位置水平转角  摇头
    public float pitch; //检测到的人脸的pitch角
    // 脸部位置倾斜角   歪头
    public float roll; //检测到的人脸的roll角,用于确认人脸是否直立

    //眼睛注视距离
    public float eye_dist;

    //id
    public int ID;

    
    public static STMobile106 ParseIntptrToStruct(IntPtr src)
    {
        // Copies the fixed arrays as well, so the returned points_array and visibility_array are
        // managed arrays of 106 entries.
        return Marshal.PtrToStructure<STMobile106>(src);
    }
    
    /// <summary>
    /// Scales every landmark down by 100 and sets z to 0. For example, the pixel point (250, 480)
    /// becomes (2.5, 4.8, 0).
    /// </summary>
    public List<Vector3> GetFacePointsV3List()
    {
        List<Vector3> vectors = new List<Vector3>();
        foreach (var point in this.points_array)
        {
            vectors.Add(new Vector3(point.x / 100, point.y / 100, 0));
        }
        return vectors;
    }
};

//body basic information
public struct  STMobileBodyAvatar
{
    /// <summary>
    /// Points to body_quat_count native quaternions laid out back to back.
    /// </summary>
    public IntPtr p_body_quat_array;
    
    public int body_quat_count; 

    /// <summary>
    /// Returns the raw native quaternions, or null when the count is not positive. The pointer is
    /// not checked against zero.
    /// </summary>
    public STQuaternion[] GetBodyQuatArray()
    {
        var p_body_ctr = p_body_quat_array;
        var body_ctr = body_quat_count;
        if (body_ctr > 0)
        {
            long body_address = p_body_ctr.ToInt64();
            var sizeOfPoint = Marshal.SizeOf(typeof(STQuaternion));
            var body_quat_array = new STQuaternion[body_ctr];
            for (int i = 0; i < body_ctr; ++i)
            {
                body_quat_array[i] = Marshal.PtrToStructure<STQuaternion>(new IntPtr(body_address));
                body_address += sizeOfPoint;
            }

            return body_quat_array;
        }

        return null;
    }


    /// <summary>
    /// Same walk as GetBodyQuatArray, but each element is copied into a Unity Quaternion component
    /// for component in x, y, z, w order, with no axis change.
    /// </summary>
    public Quaternion[] GetBodyUnityQuatList()
    {
        var p_body_ctr = p_body_quat_array;
        var body_ctr = body_quat_count;
        if (body_ctr > 0)
        {
            long body_address = p_body_ctr.ToInt64();
            var sizeOfPoint = Marshal.SizeOf(typeof(STQuaternion));
            var body_quat_array_unity = new Quaternion[body_ctr];
            for (int i = 0; i < body_ctr; ++i)
            {
                STQuaternion body_quat = Marshal.PtrToStructure<STQuaternion>(new IntPtr(body_address));
                body_quat_array_unity[i] = new Quaternion(body_quat.x, body_quat.y, body_quat.z, body_quat.w);
                body_address += sizeOfPoint;
            }

            return body_quat_array_unity;
        }

        return null;
    }
    
    /// <summary>
    /// A zero address gives a default struct with a zero pointer and a zero count, so both
    /// quaternion getters on it return null instead of reading memory.
    /// </summary>
    public static STMobileBodyAvatar ParseIntptrToStruct(IntPtr src)
    {
        if (src == IntPtr.Zero)
        {
            DebugHelper.Log("sensetime -->bodyavatar src intptr is null");
            return new STMobileBodyAvatar();
        }
        
        return Marshal.PtrToStructure<STMobileBodyAvatar>(src);
    }

    public static STMobileBodyAvatar[] ParseIntptrToStructs(IntPtr src, int count)
    {
        // Returns null unless there is at least one entry and the base address is non-zero.
        if (count > 0 && src != IntPtr.Zero)
        {
            var address = src.ToInt64();
            var structSize = Marshal.SizeOf(typeof(STMobileBodyAvatar));
            var structs = new STMobileBodyAvatar[count];
            for (int i = 0; i < count; ++i)
            {
                // Each element goes through the single-struct parser, so the zero-pointer rule
                // applies per element, although the addresses here are never zero once the base is
                // non-zero.
                structs[i] = ParseIntptrToStruct(new IntPtr(address));
                address += structSize;
            }

            return structs;
        }

        return null;
    }

    public static IntPtr NewBodyAvatarPointer()
    {
        // Not cleared after allocation, and the caller releases it with Marshal.FreeHGlobal.
        var size = Marshal.SizeOf(typeof(STMobileBodyAvatar));
        var ptr = Marshal.AllocHGlobal(size);
        return ptr;
    }
}


/// <summary>
/// One tracked body. The key points, their scores, the contour points and the 3D key points live in
/// separate native arrays, each sized by its own count field.
/// </summary>
public struct STMobileBodyInfo
{
    /**
    skeleton information for a certain object
    body_points_array
        index name:
                0-12
                0 nose
                1 left_eyes
                2 right_eyes
                3 left_ear
                4 right_ear
                5 left_shoulder
                6 right_shoulder
                7 left_palm
                8 right_palm
                9 left_crotch
                10 right_crotch
                11 left_knee
                12 right_knee
                13 left_ankle 文跟
                14 right_ankle
                15 neck

     skeleton_3d_keypoints:
                0 root
                1 hip_right
                2 knee_right
                3 ankle_right
                4 spine
                
                5 hip_left
                6 knee_left
                7 ankle_left
                8 chest
                
                9 neck
                10 head
                11 head_top
                12 left_shoulder
                13 left_elbow
                
                14 left_wrist
                15 left_palm
                16 right_shoulder
                17 right_elbow
                18 right_wrist
                
                19 right_palm
    */
    public int id;                      // track id of skeleton
    public IntPtr p_key_points;                // 骨骼点集合     点的存储格式 {x0, y0, x1, y1, x2,y2,...}, 坐标从0开始
    public IntPtr p_key_points_score;          // 骨骼点坐标置信度
    public int key_points_count;        // 骨骼点个数

    public IntPtr p_contour_points;            // 骨骼轮廓点集合 存储结构参照上述骨骼点描述, 分割功能不支持
    public IntPtr p_contour_points_score;      // 骨骼轮廓点坐标置信度
    public IntPtr p_key_points_3d;             // 骨骼3dkeypoints, 若要使用需联系我们
    
    public int key_points_3d_count;     // 3d骨骼点个数
    public int contour_points_count;    // 轮廓点个数

    public ulong body_action;	        // 检测出的body action类型 st_mobile_body_action.h st_mobile_human_action.h
    public float body_action_score;     // 动作检测分数

    /// 根据C结构体指针获取骨骼点相关数据

    public static STMobileBodyInfo ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STMobileBodyInfo>(src);
    }

    
    #region key points

    public float[] GetKeyPointsScore()
    {
        // Stays null when key_points_count is zero or negative, so callers must handle a null
        // result.
        float[] keyPointScore = null;
        if (key_points_count > 0)
        {
            keyPointScore = new float[key_points_count];

            // Reads one float per key point, so the scores line up index for index with
            // GetKeyPoints.
            long arrAddr = p_key_points_score.ToInt64();
            int sizeOfFloat = Marshal.SizeOf(typeof(float)); //4
            for (int i = 0; i < key_points_count; ++i)
            {
                keyPointScore[i] = Marshal.PtrToStructure<float>(new IntPtr(arrAddr));
                arrAddr += sizeOfFloat;
            }
        }

        return keyPointScore;
    }
    
    public STPoint[] GetKeyPoints()
    {
        // Shares the face helper, which returns null only when the count is exactly 0.
        return STMobileFaceInfo.GetPoints(p_key_points, key_points_count);
    }

    public STPoint3D[] GetSkeletonKeyPoint3d()
    {
        return STMobileFaceInfo.GetPoints3D(p_key_points_3d, key_points_3d_count);
    }

    public Vector3[] GetSkeletonKeyPoint3dVectors()
    {
        // Converts straight to Vector3 with no sign change, so the values stay in native axes,
        // unlike getVertexs.
        return STMobileFaceInfo.GetPoints3DVectors(p_key_points_3d, key_points_3d_count);
    }
    #endregion

    #region contour points

    public STPoint[] GetContourPoints()
    {
        // Reads contour_points_count two-float points, using the same rules as the key points.
        return STMobileFaceInfo.GetPoints(p_contour_points, contour_points_count);
    }

    //获取身体左手的点
    public Vector2 GetLeftHandPoint()
    {
        // Falls back to the zero vector when there are no key points or fewer than 14 of them.
        // Otherwise it returns key point 7 as a 2D position.
        var pts = this.GetKeyPoints();
        Vector2 handPoint = new Vector2();
        if (null != pts && pts.Length >= 14)
        {
            //左手掌
            var leftPoint = pts[7];
            handPoint.x = leftPoint.x;
            handPoint.y = leftPoint.y;
        }

        return handPoint;
    }
    
    //获取身体右手的点
    public Vector2 GetRightHandPoint()
    {
        // Same guard as GetLeftHandPoint, but it returns key point 8.
        var pts = this.GetKeyPoints();
        Vector2 handPoint = new Vector2();
        if (null != pts && pts.Length >= 14)
        {
            //右手掌
            var rightPoint = pts[8];
            handPoint.x = rightPoint.x;
            handPoint.y = rightPoint.y;
        }

        return handPoint;
    }
    #endregion
};

/// <summary>
/// One tracked face. face106 is embedded by value rather than through a pointer, so this struct's
/// size includes 106 points, 106 visibilities, the rect and the pose floats.
/// </summary>
public struct STMobileFaceInfo
{
    public STMobile106 face106;                    // 脸部信息

    public IntPtr p_extra_face_points;                   // 脸部额外信息 暂时不使用，保留
    public int extra_face_points_count;           // 脸部额外信息个数  暂时不使用，保留

    public IntPtr p_tongue_points;                     // 舌头信息 暂时不使用，保留
    public IntPtr p_tongue_points_score;               // 点可见度 暂时不使用，保留
    public int tongue_points_count;               // 脸部额外信息个数,暂时不使用，保留

    /// <summary>
    /// Points to eyeball_center_points_count two-float points, which GetEyeballCenterPoints reads.
    /// </summary>
    public IntPtr p_eyeball_center; // st_point_t 类型, 眼球中心点个数, 当前为2
    public int eyeball_center_points_count;           // 眼球中心点个数 只支持2个
    public IntPtr p_eyeball_contour; // st_point_t 类型, 眼球轮廓点个数 当前为32
    public int eyeball_contour_points_count;          // 眼球轮廓点个数 支持32个
    public float left_eyeball_score; // 左眼球中心置信度
    public float right_eyeball_score;	// 右眼球中心置信度

    public IntPtr p_gaze_direction; // vec为float[3], 0(左眼)和1(右眼) ，分别对应眼球中心点数组的序号
    public IntPtr p_gaze_score; // vec为float[2], 0(左眼)和1(右眼)，置信度
    public ulong face_action;     // 暂时不使用，保留

    /// <summary>
    /// Nine floats stored inline, in three-by-three matrix order.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
    public float[] affine_mat;                   // 人脸变换矩阵,处方检测专用变量暂时保留，无实际意义 3*3

    public IntPtr p_avatar_help_info;                  //  face in degree, left&up is positive.
    
    public int avatar_help_info_length;           // avatar_help_info_length 只对 ST_MOBILE_DETECT_AVATAR 其作用
    /// <summary>
    /// Three inline bytes, so the skin colour copies with the struct and needs no extra pointer
    /// read.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
    public byte[] skin_diffuse;		// r, g, b

    public static STMobileFaceInfo ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STMobileFaceInfo>(src);
    }
    
    /// <summary>
    /// Each point getter passes one pointer and count pair to GetPoints, so all of them share its
    /// null and stride rules.
    /// </summary>
    public STPoint[] GetExtraFacePoints()
    {
        var faceInfo = this;
        return GetPoints(faceInfo.p_extra_face_points, faceInfo.extra_face_points_count);
    }

    public STPoint[] GetEyeballCenterPoints()
    {
        var faceInfo = this;
        return GetPoints(faceInfo.p_eyeball_center, faceInfo.eyeball_center_points_count);
    }

    public STPoint[] GetEyeballContorPoints()
    {
        var faceInfo = this;
        return GetPoints(faceInfo.p_eyeball_contour, faceInfo.eyeball_contour_points_count);
    }

    public STPoint[] GetTonguePoints()
    {
        var faceInfo = this;
        return GetPoints(faceInfo.p_tongue_points, faceInfo.tongue_points_count);
    }

    /// 获取脸部点集
    public static STPoint[] GetPoints(IntPtr pointArrayPtr, int arraySize)
    {
        // Returns null only for a count of exactly 0. The pointer is not tested, so a non-zero
        // count must come with a valid address.
        if (arraySize == 0) return null;
        
        STPoint[] points = new STPoint[arraySize];
        long firstPointAddr = pointArrayPtr.ToInt64();
        // Each STPoint advances the address by two floats, for example the third point sits 16
        // bytes past the first.
        var sizeOfPoint = Marshal.SizeOf(typeof(STPoint));        
        for (int i = 0; i < arraySize; ++i)
        {
            points[i] = Marshal.PtrToStructure<STPoint>(new IntPtr(firstPointAddr));
            firstPointAddr += sizeOfPoint;
        }
        return points;
    }

    /// <summary>
    /// The 3D version of GetPoints. Its stride is Marshal.SizeOf(STPoint3D), which is three floats.
    /// </summary>
    public static STPoint3D[] GetPoints3D(IntPtr pointArrayPtr, int arraySize)
    {
        if (arraySize == 0) return null;
        
        STPoint3D[] points = new STPoint3D[arraySize];
        long firstPointAddr = pointArrayPtr.ToInt64();
        var sizeOfPoint3d = Marshal.SizeOf(typeof(STPoint3D));        
        for (int i = 0; i < arraySize; ++i)
        {
            points[i] = Marshal.PtrToStructure<STPoint3D>(new IntPtr(firstPointAddr));
            firstPointAddr += sizeOfPoint3d;
        }
        return points;
    }

    /// <summary>
    /// Writes directly into a Vector3 array, so callers get Unity vectors without a separate
    /// STPoint3D array. Each read still creates one temporary STPoint3D object, because that type
    /// is a class.
    /// </summary>
    public static Vector3[] GetPoints3DVectors(IntPtr pointArrayPtr, int arraySize)
    {
        if (arraySize == 0) return null;
        
        Vector3[] points = new Vector3[arraySize];
        long firstPointAddr = pointArrayPtr.ToInt64();
        var sizeOfPoint3d = Marshal.SizeOf(typeof(STPoint3D));        
        for (int i = 0; i < arraySize; ++i)
        {
            STPoint3D point = Marshal.PtrToStructure<STPoint3D>(new IntPtr(firstPointAddr));
            points[i].x = point.x;
            points[i].y = point.y;
            points[i].z = point.z;
            firstPointAddr += sizeOfPoint3d;
        }
        return points;
    }
};

//手信息结构体 包含手掌跟踪结果
public struct  STMobileHandInfo
{
    /**
      手指编号 hand_key_points_index
          0-20  左右手一致
           0   手腕                     （ 手心外 单手： 0-4（大妈指） 5-8（食指） 9-12（中指）13-16（无名指） 17-20 小拇指 4 8 12 16 20 指尖点
           1   大拇指根部
           2   大拇指第一关节
           3   大拇指第二关节
           4   大拇指指尖
           5   食指根部                ）
           6   食指第一关节
           7   食指第二关节
           8   食指指尖
           9   中指根部
           10  中指第一关节
           11  中指第二关节
           12  中指指尖
           13  无名指根部
           14  无名指第一关节
           15  无名指第二关节
           16   无名指指尖
           17   小拇指根部
           18   小拇指第一关节
           19   小拇指第二关节
           20   小拇指指尖
    */
    public int id;                      // 手ID
    /// <summary>
    /// The hand bounding box, in the same integer rect layout used by the faces.
    /// </summary>
    public STRect rect;	                // 手矩形区域
    /// <summary>
    /// Read by the three handedness checks below, where 0 means unknown, 1 means left and 2 means
    /// right.
    /// </summary>
    public  int left_right;             // 左右手 0 未知, 1 左手, 2 右手
    public  IntPtr p_key_points;              // STPoint对象指针 ID号改为21, 坐标从0开始
    public  int key_points_count;             // 手部关键点个数 当前为21, 坐标从0开始
    public  ulong hand_action;   	    // 手势类型
    public  float score;                // 手可信度

    /// <summary>
    /// A skeleton point array sized by skeleton_keypoints_count, which GetSkeletonKeyPoints reads.
    /// </summary>
    public IntPtr p_skeleton_keypoints;    // 骨骼点
    public  int skeleton_keypoints_count;     // 骨骼点个数

    public IntPtr p_skeleton_3d_keypoints;         // 当前版本暂时不支持
    public int skeleton_3d_keypoints_count;           // 当前版本暂时不支持

    public static STMobileHandInfo ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STMobileHandInfo>(src);
    }
    
    // 是左右手还是不知道
    public bool isUnKnow()
    {
        // Only 0 counts as unknown. A value outside 0 to 2 makes all three checks return false.
        return left_right == 0;
    }
    // 是否是左手
    public bool IsLeftHand()
    {
        return left_right == 1;
    }
    // 是否是右手
    public bool IsRightHand()
    {
        return left_right == 2;
    }

    // 获取手部关键点集
    public STPoint[] GetKeyPoints()
    {
        // Reads key_points_count two-float points through the shared face helper.
        return STMobileFaceInfo.GetPoints(p_key_points, key_points_count);
    }
    // 获取骨骼关键点集
    public STPoint[] GetSkeletonKeyPoints()
    {
        return STMobileFaceInfo.GetPoints(p_skeleton_keypoints, skeleton_keypoints_count);
    }
    // 获取3D骨骼关键点集
    public STPoint3D[] GetSkeletonKeyPoint3d()
    {
        return STMobileFaceInfo.GetPoints3D(p_skeleton_3d_keypoints, skeleton_3d_keypoints_count);
    }
};

// point
public struct STPoint
{
    /// <summary>
    /// Two floats in sequence. This layout is the element stride for every point array read in this
    /// file.
    /// </summary>
    public float x;
    public float y;

    public STPoint(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
    
    public string toString()
    {
        return "(x = " + x + "y = " + y + ")";
    }
};

/// <summary>
/// Declared as a class, so it needs the explicit Sequential layout, because classes default to
/// automatic layout, which PtrToStructure cannot map. Each read allocates a new object.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class STPoint3D
{
    public float x;
    public float y;
    public float z;
};

/// <summary>
/// Integer edges stored in left, top, right, bottom order, with y growing downward when top is less
/// than bottom.
/// </summary>
public struct STRect
{
    public int left;
    public int top;
    public int right;
    public int bottom;

    public STRect(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }
    /// <summary>
    /// Chains to this() so that every field is assigned before Reset runs, as required for a struct
    /// constructor.
    /// </summary>
    public STRect(STPoint point) : this()
    {
        Reset(point);
    }

    /// <summary>
    /// Collapses the rect to the single point, truncating toward zero. For example, (3.7, 5.2)
    /// gives left = right = 3 and top = bottom = 5.
    /// </summary>
    public void Reset(STPoint point)
    {
        left = right = (int)point.x;
        top = bottom = (int)point.y;
    }

    public static STRect make()
    {
        // An empty rect at the origin. Any rect grown from it with EncapsulatePoint always
        // includes (0, 0), which is why Reset is used to start from a real point.
        return new STRect(0, 0, 0, 0);
    }
    public STRect getRect()
    {
        // Returns a copy of the struct, since STRect is a value type.
        return this;
    }
    public void Copy(STRect rhs) {
        left = rhs.left;
        right = rhs.right;
        top = rhs.top;
        bottom = rhs.bottom;
    }
    /// <summary>
    /// Grows the rect to include the point, truncating each edge to an int. Starting from [3,5,3,5]
    /// and adding (10.9, 1.5) gives left 3, right 10, top 1, bottom 5.
    /// </summary>
    public void EncapsulatePoint(STPoint point)
    {
        left = (int)Mathf.Min(left, point.x);
        right = (int)Mathf.Max(right, point.x);
        top = (int)Mathf.Min(top, point.y);
        bottom = (int)Mathf.Max(bottom, point.y);
    }
    public string toString()
    {
        return string.Format("[{0},{1},{2},{3}]", left, top, right, bottom);
    }

    /// <summary>
    /// Copies the four ints from native memory.
    /// </summary>
    public static STRect ParseIntptrToStruct(IntPtr src)
    {
        return Marshal.PtrToStructure<STRect>(src);
    }

    public static IntPtr AllocPointer()
    {
        int facestructsize = Marshal.SizeOf(typeof(STRect));
        IntPtr facePtr = Marshal.AllocHGlobal(facestructsize);
        // Clears the block, so parsing it before native code writes to it yields [0,0,0,0].
        STStructUtil.ZeroStructPointer(facePtr, facestructsize);
        return facePtr;
    }
};

public class STStructUtil
{
    /// <summary>
    /// Writes size zero bytes one at a time starting at src. A size of 0 writes nothing, and the
    /// caller must pass a block at least size bytes long.
    /// </summary>
    public static void ZeroStructPointer(IntPtr src, int size)
    {
        for (int i = 0; i < size; i++)
        {
            Marshal.WriteByte(src, i, 0);
        }
    }
}
