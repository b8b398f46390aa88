/*
 * Drives an avatar rig from face-tracking results held in an AvatarDrivenData value. BeginDriven
 * is the per-frame entry point: it initialises the rig once, then, by the flags the data carries,
 * applies expression blend shapes, head rotation, damped body rotation and a depth position solved
 * from seven face landmarks. Every step takes the data and hands it back, so callers must keep the
 * returned value. Scratch point arrays and the last eye value for each side live in fields and
 * carry across frames, so they are shared by every avatar driven through the same instance.
 */
using System;
using AvatarProject;
using DG.Tweening;
using UnityEngine;

//驱动
public class Driven
{
    //小人原地Rotate
    float maxRotHeadY = 62f;
    /// <summary>
    /// Limit in degrees for the body's Y turn; the head's limit above is used the same way in
    /// UpdateHeadPos.
    /// </summary>
    float maxRotBodyY = 2f;

    //摄像头数据
    float[] align_pos = new float[3];
    /// <summary>
    /// These arrays receive the head pose solved by CalcHeadPose; UpdateDepth and calcul read only
    /// align_pos[2].
    /// </summary>
    float[] align_dir = new float[3];

    private GameObject placeObj;
    private Quaternion tempHeadRot;//debug
    private float tempYaw;
    private float headRotValue;

    private const float depthValue = 1.5f;
    /// <summary>
    /// Range state for calcul, which maps align_pos[2] inside [minDepth, maxDepth] to an offset of
    /// up to ±depthValue around middleDepth.
    /// </summary>
    private float maxDepth;
    private float minDepth;
    private float middleDepth;
    private float len;
    private float maxV;
    private float minV = 3;
    private float tempDepth;

    /// <summary>
    /// Last eye-closure value per side, shared by SetEyeBlendShape and InterpExpEyeBones to average
    /// across two frames.
    /// </summary>
    private float mLeftLastExp = 0f;
    private float mRightLastExp = 0f;

    //202 改106等价
    private readonly int[] key_indices = {43, 49, 0, 32, 45, 73, 76};

    /// <summary>
    /// key_indices must match avatarKeyPointIndex in InitAlignKeypoints entry for entry, because
    /// CalcKeyPoints pairs imgPts[i] with alignObjPoints[i]. These buffers are allocated lazily at
    /// that length and reused every frame.
    /// </summary>
    private Vector2[] imgPts;
    private float[] img_key_pts;
    private float[] obj_key_pts;
    /// <summary>
    /// Position the avatar takes while its mesh is baked for the alignment points.
    /// </summary>
    private Vector3 avatarAlignPos = new Vector3(0f, -1.59f, 0f);

    /// <summary>
    /// Locates the head joint, eye, head-bone and spine transforms by name, records their rest
    /// state, bakes the alignment points, then reactivates the avatar that InitAlignKeypoints
    /// deactivated. Clearing isNeedInitDriven stops BeginDriven from repeating this.
    /// </summary>
    public AvatarDrivenData InitDriven(AvatarDrivenData mData)
    {
        mData.headJoint = mData.avatarTrs.FindChildWithName("head_all_p_N");
        mData.leftEyeState = InitEyePinchState("eye_s_L", "eye_02_p_L", "eye_04_p_L", mData.headJoint);
        mData.rightEyeState = InitEyePinchState("eye_s_R", "eye_02_p_R", "eye_04_p_R", mData.headJoint);
        mData.headData = InitObjRot("Bip001_Head", mData.avatarTrs);
        mData.bodyData = InitObjRot("Bip001_Spine", mData.avatarTrs);
        mData = InitAlignKeypoints(mData);

        mData.avatarTrs.gameObject.SetActive(true);
        mData.isNeedInitDriven = false;
        DebugHelper.Log("InitDriven complete ===================");

        return mData;
    }

    /// <summary>
    /// Undoes SetPlaceObj; does nothing when no holder object exists.
    /// </summary>
    public void UninitDriven(AvatarDrivenData mData)
    {
        RemovePlaceObj(mData);
    }

    void SetPlaceObj(AvatarDrivenData mData)
    {
        // The holder is made only once; later calls return early, even when a different avatar is
        // passed.
        if (placeObj != null) //已安置
        {
            return;
        }

        placeObj = new GameObject();
        placeObj.name = "DrivenObj";
        placeObj.transform.localPosition = Vector3.zero;
        mData.avatarTrs.SetParent(placeObj.transform);
    }

    void RemovePlaceObj(AvatarDrivenData mData)
    {
        if (placeObj != null)
        {
            // The avatar is moved to the holder's parent before the holder is destroyed, so it is
            // not destroyed along with it.
            mData.avatarTrs.SetParent(placeObj.transform.parent);
            GameObject.Destroy(placeObj);
            placeObj = null;
        }
    }

    /// <summary>
    /// Stages run in a fixed order (expression, head, body, depth), and each is skipped unless its
    /// DrivenType flag is set.
    /// </summary>
    public AvatarDrivenData BeginDriven(AvatarDrivenData data)
    {
        if (data.isNeedInitDriven)
        {
            //不是我的小人时需要重设
            data = InitDriven(data);
        }

        if (data.CheckDrivenType(DrivenType.Expression))
        {
            data = UpdateSensetimeExpression(data);
        }

        if (data.CheckDrivenType(DrivenType.Head))
        {
            data = UpdateHeadPos(data);
        }

        if (data.CheckDrivenType(DrivenType.Body))
        {
            data = UpdateBodyPos(data);
        }

        if (data.CheckDrivenType(DrivenType.DepthField))
        {
            data = UpdateDepth(data);
        }

        return data;
    }

    public AvatarDrivenData UpdateHeadPos(AvatarDrivenData mData)
    {
        tempHeadRot = mData.headData.obj.localRotation;

        // Angles within ±0.1 on all three axes count as no tracking, and the stored rest rotation
        // is used instead.
        bool isUpdate = Math.Abs(mData.roll) > 0.1f || Math.Abs(mData.yaw) > 0.1f || Math.Abs(mData.pitch) > 0.1f;

        if (mData.headData.obj != null)
        {
            var eulerAngles = Vector3.zero;
            Quaternion headData = Quaternion.identity;
            // This local tempYaw hides the field of the same name, so the field is not written
            // here.
            float tempYaw = 0.0f;
            if (isUpdate)
            {
                eulerAngles = Vector3.zero;
                eulerAngles.x = mData.yaw * -1f;
                // Roll is offset by 90 and clamped to ±maxRotHeadY. For example, roll -30 gives 60
                // and a Y angle of -60, while roll 0 gives 90, which is clamped to 62 and gives
                // -62.
                tempYaw = mData.roll + 90f;
                tempYaw = Mathf.Abs(tempYaw) > maxRotHeadY ? tempYaw > 0 ? maxRotHeadY : -maxRotHeadY : mData.roll + 90f;
                eulerAngles.y = tempYaw * -1f;
                // The rest Z of the head bone is added to pitch before the sign flip.
                eulerAngles.z = (mData.pitch + mData.headData.objRot.z) * -1f;
            }
            else
            {
                eulerAngles = mData.headData.objRot;
            }

            
            headData = Quaternion.Euler(eulerAngles);
            mData.headData.obj.localRotation = headData;
        }

        return mData;
    }

    public AvatarDrivenData UpdateBodyPos(AvatarDrivenData mData)
    {
        bool isUpdate = Math.Abs(mData.roll) > 0.1f || Math.Abs(mData.yaw) > 0.1f || Math.Abs(mData.pitch) > 0.1f;

        Vector3 curBodyData = mData.bodyData.obj.localRotation.eulerAngles;
        if (mData.bodyData.obj != null)
        {
            var eulerAngles = Vector3.zero;
            Quaternion bodyData = Quaternion.identity;
            float tempYaw = 0.0f;
            if (isUpdate)
            {
                // The current Euler angles run 0 to 360, so angles above 180 are folded to negative.
                eulerAngles.x = (mData.yaw + (curBodyData.x > 180f ? curBodyData.x - 360 : curBodyData.x) - 10f) *
                                0.8f * -1f;
                // The Y target is half of roll plus current Y plus 90, clamped to ±maxRotBodyY.
                // For example, roll -80 with current Y 0 gives 5, which is clamped to 2, so the Y
                // angle is -2.
                tempYaw = (mData.roll + (curBodyData.y > 180f ? curBodyData.y - 360 : curBodyData.y) + 90f) * 0.5f;
                tempYaw = Mathf.Abs(tempYaw) > maxRotBodyY ? tempYaw > 0 ? maxRotBodyY : -maxRotBodyY : tempYaw;
                eulerAngles.y = tempYaw * -1f;
                eulerAngles.z = curBodyData.z;
                bodyData = Quaternion.Euler(eulerAngles);
            }
            else
            {
                bodyData = Quaternion.Euler(mData.bodyData.objRot);
            }

            // Slerping halfway toward the target on each call eases the spine in over several
            // frames instead of snapping, and it eases back to rest the same way when tracking
            // drops.
            mData.bodyData.obj.localRotation =
                Quaternion.Slerp(mData.bodyData.obj.localRotation, bodyData, 0.5f);
        }

        return mData;
    }


    public AvatarDrivenData UpdateDepth(AvatarDrivenData mData)
    {
        // These three steps must run in this order: rotation refills imgPts from the raw
        // landmarks, CalcImagePoints scales them in place into screen pixels, and CalcKeyPoints
        // flattens them. Refilling first on each frame keeps the scaling from compounding.
        RotateAllKeyPoint(mData);
        CalcImagePoints(mData.CameraW, mData.CameraH, mData.m_Rotate);
        CalcKeyPoints(mData);
        // The camera size is replaced by the screen size after the points are built, so the solver
        // gets the size of the space the points were scaled into. MySelfDriven writes the camera
        // size back on each frame that has a face.
        mData.CameraW = Screen.width;
        mData.CameraH = Screen.height;
        STCommon.ResultCode result = STMobileAvatar.CalcHeadPose(STHumanActionManager.Instance.avatarHanle,
            mData.CameraW, mData.CameraH, 54,
            imgPts.Length, img_key_pts, obj_key_pts, align_pos, align_dir);

        if (result == STCommon.ResultCode.ST_OK)
        {
            // Only depth is used: the avatar stays at X and Y zero and is placed at the solved Z
            // minus one.
            var pos = new Vector3(0, 0, align_pos[2] - 1f);
            mData.avatarTrs.localPosition = pos;
        }
        else
        {
            DebugHelper.LogError("calculate head pose failed, code: " + result);
        }

        return mData;
    }

    /// <summary>
    /// While tempDepth is 0, the range is reset to [maxV, minV], which with maxV at 0 and minV at 3
    /// gives a middle of 1.5 and a half-length of 1.5. For example, depth 2.25 gives 0.75 / 1.5 ×
    /// 1.5 = +0.75 and depth 0.75 gives -0.75. Depths outside the range leave the avatar where it
    /// is.
    /// </summary>
    private void calcul(AvatarDrivenData mData)
    {
        float depth = align_pos[2];

        DebugHelper.Log("depth: " + depth + "   " + tempDepth);

        if (tempDepth == 0)
        {
            minDepth = maxV;
            maxDepth = minV;

            middleDepth = Mathf.Abs(maxDepth - minDepth) / 2f + minDepth;
            DebugHelper.Log("middleDepth: " + middleDepth);
            len = Mathf.Abs(maxDepth - middleDepth);
        }


        if (depth >= minDepth && depth <= maxDepth)
        {
            float value = Mathf.Abs(depth - middleDepth);
            DebugHelper.Log("value: " + value);

            depth = align_pos[2] >= middleDepth ? value / len * depthValue : (value / len) * -1.5f;
            DebugHelper.Log("after depth: " + depth);
            var newPos = new Vector3(mData.avatarTrs.localPosition.x, mData.avatarTrs.localPosition.y,
                mData.avatarPos.z + depth);
            mData.avatarTrs.localPosition = newPos;

            tempDepth = depth;
        }
    }

    // sensetime
    private AvatarDrivenData UpdateSensetimeExpression(AvatarDrivenData mData)
    {
        mData = ClampExpressionValue(mData);
        mData = SetBlendShapeValue(mData);
        return mData;
    }

    /// <summary>
    /// Works in place on m_Expressions. Index 34 is scaled by 0.4 and then also falls under the
    /// 21–41 clamp to 0.45. Mouth values 18–20 at or below 0.2 become 0 and the rest cap at 0.8, so
    /// 0.15 gives 0 and 0.9 gives 0.8. Indices 42–46 are halved.
    /// </summary>
    private AvatarDrivenData ClampExpressionValue(AvatarDrivenData mData)
    {
        //眉毛

        mData.m_Expressions[34] *= 0.4f;

        //闭眼

        for (int i = 42; i < 47; i++)
        {
            mData.m_Expressions[i] *= 0.5f;
        }

        //嘴巴

        for (int i = 18; i < 21; i++)
        {
            float exp = mData.m_Expressions[i];
            exp = exp > 0.2f ? exp : 0;
            exp = Mathf.Clamp(exp, 0.0f, 0.8f);
            mData.m_Expressions[i] = exp;
        }

        //其他

        for (int i = 21; i < 42; i++)
        {
            float exp = mData.m_Expressions[i];
            exp = Mathf.Clamp(exp, 0.0f, 0.45f);
            mData.m_Expressions[i] = exp;
        }

        return mData;
    }

    /// <summary>
    /// Writes blend shapes from 14 upward, stopping at the smaller of the expression count and the
    /// mesh's blend-shape count. Each weight is the value × 100 minus a dead zone of 10, so 0.45
    /// gives 35 and anything up to 0.1 gives 0.
    /// </summary>
    private AvatarDrivenData SetBlendShapeValue(AvatarDrivenData mData)
    {
        for (int i = 14;
            i < STMobileAvatar.ExpressionCount && i < mData.skinMeshRenderer.sharedMesh.blendShapeCount;
            i++)
        {
            float value = mData.m_Expressions[i];
            value *= 100;
            value = value - 10f > 0 ? value - 10f : 0;
            mData.skinMeshRenderer.SetBlendShapeWeight(i, value);
        }

        //眼睛
        mData = SetEyeBlendShape(mData, 7, false);
        // Both eyes read expression 0, so they close together; blend shape 7 uses the left side's
        // history and blend shape 0 the right side's.
        mData = SetEyeBlendShape(mData, 0, true);

        return mData;
    }

    /// <summary>
    /// Clamps expression 0 below at 0 and snaps values over 0.85 to 1, then averages with that
    /// side's last value. The weight (exp × 100) is written, and the history updated, only when the
    /// new value or that average reaches 0.15; otherwise both stay as they were. For example, last
    /// 0.4 and new 0 average 0.2, so the weight and the history both drop to 0.
    /// </summary>
    private AvatarDrivenData SetEyeBlendShape(AvatarDrivenData mData, int blendshapeIndex, bool isright)
    {
        //方便调参数字
        float exp = mData.m_Expressions[0];
        exp = exp < 0f ? 0f : exp;
        exp = exp > 0.85f ? 1 : exp;
        float lastExp = isright ? mRightLastExp : mLeftLastExp;
        float isExp = (exp + lastExp) / 2;
        if (exp >= 0.15f || isExp >= 0.15f)
        {
            if (isright) mRightLastExp = exp; else mLeftLastExp = exp;
            mData.skinMeshRenderer.SetBlendShapeWeight(blendshapeIndex, Mathf.Lerp(0, 100, exp));
        }
        else
        {
            exp = isExp;
            exp = (0.15f - exp) / 0.15f;
        }

        return mData;
    }

    /// <summary>
    /// Averages exp with the side's last value, floors it to a multiple of 0.05 and snaps anything
    /// over 0.6 to 1, then moves eye bone 02 that far along OffsetDir in head space. For example,
    /// 0.5 and 0.37 average 0.435, which floors to 43, drops to 40 and gives 0.4. The new exp then
    /// becomes that side's last value.
    /// </summary>
    private EyePinchState InterpExpEyeBones(EyePinchState state, float exp, bool isLeft, Transform headJoint)
    {
        DebugHelper.Log("InterpExpEyeBones" + exp);
        float lastExp = isLeft ? mLeftLastExp : mRightLastExp;
        float value = (exp + lastExp) / 2;
        value = Mathf.Floor(value * 100f);
        value -= value % 5f;
        value *= 0.01f;
        value = value > 0.6f ? 1 : value;
        state.EyeBone02.position = headJoint.TransformPoint(state.OriginPos02 + state.OffsetDir * value);
        mLeftLastExp = isLeft ? exp : mLeftLastExp;
        mRightLastExp = !isLeft ? exp : mRightLastExp;
        return state;
    }

    EyePinchState InitEyePinchState(string name, string eyeName02, string eyeName04, Transform headJoint)
    {
        var eye = headJoint.FindChildWithName(name);
        return SetEyeState(eye, eyeName02, eyeName04, headJoint);
    }

    /// <summary>
    /// Expects the eye transform to have name02 under child 1 and name04 under child 3. OffsetDir
    /// runs from bone 02 to bone 04 in head space, so an interpolation value of 1 puts bone 02
    /// where bone 04 sat at setup.
    /// </summary>
    EyePinchState SetEyeState(Transform eye, string name02, string name04, Transform headJoint)
    {
        var ret = new EyePinchState();
        ret.EyeBone02 = eye.GetChild(1).Find(name02);
        var eyeBone04 = eye.GetChild(3).Find(name04);
        ret.OriginPos02 = headJoint.InverseTransformPoint(ret.EyeBone02.position);
        var target04 = headJoint.InverseTransformPoint(eyeBone04.position);
        ret.OffsetDir = target04 - ret.OriginPos02;
        return ret;
    }

    /// <summary>
    /// Keeps the bone and its rest local Euler angles, which the head, body and reset code restore
    /// when tracking is lost.
    /// </summary>
    private AvatarRotData InitObjRot(string name, Transform avatarTrs)
    {
        var ret = new AvatarRotData();
        ret.obj = avatarTrs.FindChildWithName(name);
        ret.objRot = ret.obj.localEulerAngles;
        return ret;
    }

    void RotateAllKeyPoint(AvatarDrivenData mData)
    {
        if (imgPts == null)
        {
            imgPts = new Vector2[key_indices.Length];
        }

        for (int i = 0; i < key_indices.Length; ++i)
        {
            RotateKeypoint(mData.CameraW, mData.CameraH, mData.m_Rotate,
                mData.points_array[key_indices[i]], ref imgPts[i]);
        }
    }

    /// <summary>
    /// Maps a landmark from the unrotated camera image into the rotated frame, and unknown rotation
    /// values pass through unchanged. For a 640×480 image, ROTATE_90 sends (100, 50) to (480 - 50,
    /// 100) = (430, 100).
    /// </summary>
    void RotateKeypoint(int width, int height, STRotateType rotate, in STPoint pt, ref Vector2 rtPt)
    {
        switch (rotate)
        {
            case STRotateType.ST_CLOCKWISE_ROTATE_0:
                rtPt.x = pt.x;
                rtPt.y = pt.y;
                break;
            case STRotateType.ST_CLOCKWISE_ROTATE_90:
                rtPt.x = height - pt.y;
                rtPt.y = pt.x;
                break;
            case STRotateType.ST_CLOCKWISE_ROTATE_180:
                rtPt.x = width - pt.x;
                rtPt.y = height - pt.y;
                break;
            case STRotateType.ST_CLOCKWISE_ROTATE_270:
                rtPt.x = pt.y;
                rtPt.y = width - pt.x;
                break;

            default:
                rtPt.x = pt.x;
                rtPt.y = pt.y;
                break;
        }
    }

    /// <summary>
    /// Swaps width and height for 90 and 270 so the aspect matches the rotated points, then scales
    /// the image to fill the screen height and centres it horizontally; the vertical offset is
    /// always 0. For example, a 480×640 rotated image on a 1080×1920 screen gives a ratio of 3 and
    /// an X offset of -180, so (100, 100) becomes (120, 300).
    /// </summary>
    void CalcImagePoints(int width, int height, STRotateType rotate)
    {
        if (STRotateType.ST_CLOCKWISE_ROTATE_90 == rotate || STRotateType.ST_CLOCKWISE_ROTATE_270 == rotate)
        {
            int t = width;
            width = height;
            height = t;
        }

        float imgAspect = (float) width / height;
        float equalH = Screen.height;
        float equalW = equalH * imgAspect;

        float ratio = equalW / width;

        float newy = (Screen.height - equalH) * 0.5f;
        float newx = (Screen.width - equalW) * 0.5f;
        for (int i = 0; i < imgPts.Length; i++)
        {
            imgPts[i].x = imgPts[i].x * ratio + newx;
            imgPts[i].y = imgPts[i].y * ratio + newy;
        }
    }

    /// <summary>
    /// Poses the avatar at avatarAlignPos with no rotation, bakes the skinned mesh, stores seven
    /// world-space vertex positions as the model points for CalcHeadPose, then places the avatar at
    /// its display pose. The points are copied out, so later moves of the avatar do not change
    /// them. The avatar is left inactive here, and InitDriven turns it back on.
    /// </summary>
    AvatarDrivenData InitAlignKeypoints(AvatarDrivenData mData)
    {
        mData.avatarTrs.localPosition = Vector3.zero;
        mData.avatarTrs.localRotation = Quaternion.identity;
        if (null != mData.avatarTrs)
        {
            //先矫正位置避免求值包围盒不对
            mData.avatarTrs.localPosition = avatarAlignPos;
            mData.avatarTrs.gameObject.SetActive(false);
        }
        if (mData.skinMeshRenderer != null)
        {
            Mesh mesh = new Mesh();
            mData.skinMeshRenderer.BakeMesh(mesh);
            Vector3[] vertice = mesh.vertices;
            //右眼外侧、右眼内侧、左眼外侧、左眼内侧 202的启动设置: 43、49、0、32 
            // 嘴巴左右、鼻尖 right 45 left 73 center 76 √
            var avatarKeyPointIndex = new int[] {2333, 3352, 2250, 3269, 1745, 2482, 1747}; //对应 AlignPoint.cs 顺序
            mData.alignObjPoints = new Vector3[avatarKeyPointIndex.Length];
            for (int i = 0; i < avatarKeyPointIndex.Length; i++)
            {
                // The vertex indices are 1-based, hence the -1; the baked mesh needs at least 3352
                // vertices or this read throws.
                mData.alignObjPoints[i] = mData.skinMeshRenderer.transform.TransformPoint(vertice[avatarKeyPointIndex[i]-1]);
            }

            // The temporary mesh made for baking is destroyed once the points are read.
            GameObject.Destroy(mesh);
            mesh = null;
        }

        //重设小人
        if (null != mData.avatarTrs)
        {
            mData.avatarTrs.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
            mData.avatarTrs.localScale = Vector3.one;
            mData.avatarTrs.localPosition = new Vector3(0, -2.24f, 0);
        }

        return mData;
    }

    void CalcKeyPoints(AvatarDrivenData mData)
    {
        if (img_key_pts == null)
        {
            img_key_pts = new float[key_indices.Length * 2];
        }

        if (obj_key_pts == null)
        {
            obj_key_pts = new float[key_indices.Length * 3];
        }

        for (int i = 0; i < imgPts.Length; ++i)
        {
            img_key_pts[i * 2] = imgPts[i].x;
            // Y is measured from the opposite screen edge, as Screen.height - y.
            img_key_pts[i * 2 + 1] = Screen.height - imgPts[i].y;

            obj_key_pts[i * 3] = mData.alignObjPoints[i].x;
            obj_key_pts[i * 3 + 1] = mData.alignObjPoints[i].y;
            obj_key_pts[i * 3 + 2] = mData.alignObjPoints[i].z;
        }
    }
}
