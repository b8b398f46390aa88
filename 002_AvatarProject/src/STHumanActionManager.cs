/*
 * Wraps native face tracking, face feature, face attribute and avatar handles behind a singleton
 * that is created on first use, and loads each model through STDetectModelManager callbacks. The
 * constructor checks the license, builds the human-action handle and queues the avatar model.
 * InitAutoPitchFaceConfig later adds the feature and attribute handles and the pinch
 * configuration. Detection results land in the shared native buffer sTHumanPtr, which GetFeature,
 * DetecteAttributes, PinchFace and GetHumanAvatarHandle read back, so Detect or DetectFace must
 * run on the same frame first. Destroy releases every handle and drops the singleton so the next
 * access rebuilds it.
 */
using static STCommon;
using System;
using UnityEngine;

public class STHumanActionManager
{
    /// <summary>
    /// Set to true by RecreateHumanHandle just before it creates the handle, and cleared there only
    /// when its result check fails.
    /// </summary>
    public bool humanReady;
    /// <summary>
    /// Set to true before the avatar model callback has run, so it can read true until that
    /// callback reports a failed creation and clears it.
    /// </summary>
    public bool avatarReady;
    /// <summary>
    /// Only the constructor assigns this, from the license check, so it reflects nothing about the
    /// later handle or model steps.
    /// </summary>
    public int resultCode = (int)STCommon.ResultCode.ST_OK;  //0是正常的

    /// <summary>
    /// Cached mask for DetectFace, rebuilt there whenever the avatar bits from avatarDetectConfig
    /// change.
    /// </summary>
    private ulong detect_config;
    private IntPtr m_HumanActionHandle = IntPtr.Zero;
    /// <summary>
    /// Configuration of the live human-action handle. RecreateHumanHandle skips rebuilding when
    /// asked for this same value while a handle exists, and stores a new value only after a
    /// successful rebuild.
    /// </summary>
    private int m_HumanHandleConfig = 328128;
    private IntPtr m_AvatarHandle = IntPtr.Zero;
    private IntPtr m_FeatureHandle = IntPtr.Zero;  private IntPtr m_AttributeHandle = IntPtr.Zero;
    private IntPtr m_Attributes = STFaceAttributes.NewFaceAttrsPointer();
    /// <summary>
    /// One-slot pointer arrays for the native calls, which only ever get the first detected face;
    /// outputFeatures[0] and outputAttributes[0] receive native result pointers that GetFeature and
    /// PinchFace parse afterwards.
    /// </summary>
    private IntPtr[] inputFaces = new IntPtr[1];
    private IntPtr[] outputFeatures = new IntPtr[1];
    private IntPtr[] outputAttributes = new IntPtr[1];

    public bool isMale = true;
    /// <summary>
    /// GetExpression in GetHumanAvatarHandle writes the expression coefficients for the first face
    /// into this array on each frame that has a face.
    /// </summary>
    public float[] MExpressionArray = new float[54];
    private static STHumanActionManager ms_Instance = null;
    /// <summary>
    /// Face infos cached by GetHumanAvatarHandle on the last frame that had a face;
    /// GetFirstHumanMobile106 reads from here.
    /// </summary>
    private STMobileFaceInfo[] mFaceInfos = null;

    /// <summary>
    /// Reached only through Instance. If the license check fails it returns early, every handle
    /// stays zero, and later calls log an invalid handle and return false.
    /// </summary>
    private STHumanActionManager()
    {
        // 验证license
        STCommon.ResultCode licenseCheck = STMobileAuthentification.getActiveCode(STAssetsModelHelper.FROM_MODEL_ROOT_PATH);
        resultCode = (int)licenseCheck;
        if (licenseCheck != ResultCode.ST_OK)
        {
            DebugHelper.LogError("license check failed. " + licenseCheck);
            return;
        }

        // 创建 humanAction handle 并添加相应功能的model
        var result = ResultCode.ST_OK;
        // The handle field is still zero here, so RecreateHumanHandle cannot take its early-return
        // path and always builds with the default configuration.
        result = RecreateHumanHandle(m_HumanHandleConfig);
        if (ResultCode.ST_OK != result)
        {
            DebugHelper.LogError("create humanAction handle and add model failed: " + result);
        }

        // for sticker
        avatarReady = true;
        // 创建 avatar handle
        STDetectModelManager.GetInstance().AddModelAction(
            STAssetsModelHelper.getAvatarModelPath(),
            (modelBytes) =>
            {
                // Runs once the model manager delivers the bytes; on failure it clears
                // avatarReady, on success it enables the handle through SetAvatarMethod.
                result = STMobileAvatar.CreateInstanceFromBuffer(ref m_AvatarHandle, modelBytes, modelBytes.Length);
                if (ResultCode.ST_OK != result)
                {
                    avatarReady = false;
                    DebugHelper.LogError("sensetime -->load avatar core model error ,code is " + result + " path: " + STAssetsModelHelper.getAvatarModelPath());
                }
                else
                {
                    STMobileAvatar.SetAvatarMethod(m_AvatarHandle, true);
                    DebugHelper.Log("sensetime -->load avatar core model success!");
                }
            }
        );
        DebugHelper.Log("STHumanActionManager have Init ");
    }


    /**
     * @brief 创建脸部特征功能句柄
     * @return 返回创建结果
     */
    private STCommon.ResultCode CreateFaceFeauture()
    {
        // The returned value comes only from CreateInstance; the five submodel callbacks below
        // write their outcome to a separate local that is never returned.
        STCommon.ResultCode Ret = STCommon.ResultCode.ST_OK;
        Ret = STMobileFaceFeature.CreateInstance(null, ref m_FeatureHandle);

        if (STCommon.ResultCode.ST_OK == Ret)
        {
            // Shared by all five callbacks; a failed submodel is logged as a warning and does not
            // stop the other submodels from being added to the same handle.
            STCommon.ResultCode result = STCommon.ResultCode.ST_OK;

            STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceFeatureModel("Glass"),
                (modelBytes) =>
                {
                    result = STMobileFaceFeature.AddSubModelFromBuffer(m_FeatureHandle, modelBytes, (uint)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogWarning("add glass model failed." + result);
                    }
                    else
                    {
                        DebugHelper.Log("add Glass model Success.");
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceFeatureModel("SomethingGreat"),
                (modelBytes) =>
                {
                    result = STMobileFaceFeature.AddSubModelFromBuffer(m_FeatureHandle, modelBytes, (uint)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogWarning("add SomethingGreat model failed." + result);
                    }
                    else
                    {
                        DebugHelper.Log("add SomethingGreat model Success.");
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceFeatureModel("Hair_girl"),
                (modelBytes) =>
                {
                    result = STMobileFaceFeature.AddSubModelFromBuffer(m_FeatureHandle, modelBytes, (uint)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogWarning("add Hair_girl model failed." + result);
                    }
                    else
                    {
                        DebugHelper.Log("add Hair_girl model Success.");
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceFeatureModel("Hair_boy"),
                (modelBytes) =>
                {
                    result = STMobileFaceFeature.AddSubModelFromBuffer(m_FeatureHandle, modelBytes, (uint)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogWarning("add Hair_boy model failed." + result);
                    }
                    else
                    {
                        DebugHelper.Log("add Hair_boy model Success.");
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceFeatureModel("Eyelid"),
                 (modelBytes) =>
                 {
                     result = STMobileFaceFeature.AddSubModelFromBuffer(m_FeatureHandle, modelBytes, (uint)modelBytes.Length);
                     if (ResultCode.ST_OK != result)
                     {
                         DebugHelper.LogWarning("add Eyelid model failed." + result);
                     }
                     else
                     {
                         DebugHelper.Log("add Eyelid model Success.");
                     }
                 }
            );
        }
        else
        {
            // A failed creation leaves m_FeatureHandle at zero, which makes GetFeature return
            // false straight away.
            DebugHelper.LogError("Create face feature failed." + Ret);
        }

        return Ret;
    }

    /**
    * @brief 创建脸部属性功能句柄
    * @return 返回创建结果
    */
    private STCommon.ResultCode CreateFaceAttributes()
    {
        // The handle is created inside the load callback, so the returned value is whatever this
        // local holds when AddModelAction returns.
        var result = STCommon.ResultCode.ST_OK;

        STDetectModelManager.GetInstance().AddModelAction(STAssetsModelHelper.getFaceAttributeModel(),
            (modelBytes) =>
            {
                result = STMobileFaceAttribute.CreateInstanceFromBuffer(modelBytes, (uint)modelBytes.Length, ref m_AttributeHandle);
                if (ResultCode.ST_OK != result)
                {
                    DebugHelper.LogError("face attribute create failed: " + result);
                }
                else
                {
                    DebugHelper.Log("face attribute create success: ");
                }
            }
        );
        return result;
    }

    /**
     * @brief 加载捏脸配置文件
     * @return 是否加载成功
     */
#pragma warning disable
    private bool LoadAutoFacePinchConfig()
    {
        STCommon.ResultCode result = STCommon.ResultCode.ST_OK;
        // On Android the three files are fetched as bytes through the model manager and passed as
        // buffers with their lengths; on other platforms the native side reads the same three
        // files by path.
        if (Application.platform == RuntimePlatform.Android)
        {
            byte[] eye_bytes = STDetectModelManager.GetInstance().GetModelBytes(
                    STAssetsModelHelper.getFacePinchEyebrowDbPath());
            byte[] db1_bytes = STDetectModelManager.GetInstance().GetModelBytes(
                    STAssetsModelHelper.getFacePinchDatabasePath());
            byte[] db2_bytes = STDetectModelManager.GetInstance().GetModelBytes(
                    STAssetsModelHelper.getFacePinchStandard106Path());
            result = STMobileAvatar.LoadAutoPinchConfigFromBuffer(m_AvatarHandle,
                    STAssetsModelHelper.Use240FacePinchDb,
                    eye_bytes, eye_bytes.Length,
                    db1_bytes, db1_bytes.Length,
                    db2_bytes, db2_bytes.Length);
        }
        else
        {
            result = STMobileAvatar.LoadAutoPinchConfig(m_AvatarHandle,
                    STAssetsModelHelper.Use240FacePinchDb,
                    STAssetsModelHelper.getFacePinchEyebrowDbPath(),
                    STAssetsModelHelper.getFacePinchDatabasePath(), 
                    STAssetsModelHelper.getFacePinchStandard106Path()
            );
        }

        // A failure is only logged and the avatar handle stays usable for expression capture; the
        // boolean returned does not carry this result.
        if (STCommon.ResultCode.ST_OK != result)
        {
            DebugHelper.LogError("load auto pinch config failed, code: " + result);
        }
        else
        {
            DebugHelper.Log("load auto pinch config success!");
        }
        return true;
    }
#pragma warning restore

    ~STHumanActionManager()
    {
        // Runs at garbage collection. Handles already released through Destroy were reset to zero,
        // so this does not release them a second time.
        if (m_AvatarHandle != IntPtr.Zero)
        {
            STMobileAvatar.DestroyInstance(m_AvatarHandle);
        }
        if (m_HumanActionHandle != IntPtr.Zero)
        {
            STMobileHumanAction.DestroyInstance(m_HumanActionHandle);
        }
        if (m_FeatureHandle != IntPtr.Zero)
        {
            STMobileFaceFeature.Destroy(m_FeatureHandle);
        }
        if (m_AttributeHandle != IntPtr.Zero)
        {
            STMobileFaceAttribute.Destroy(m_AttributeHandle);
        }
    }

    /**
     * @brief 释放整个人体实例
     */
    private void NoMoreSTHumanActionManager()
    {
        // Each handle is zeroed right after release, so the finalizer and the zero checks in the
        // public methods treat it as gone.
        if (m_AvatarHandle != IntPtr.Zero)
        {
            STMobileAvatar.DestroyInstance(m_AvatarHandle);
            m_AvatarHandle = IntPtr.Zero;
        }
        if (m_HumanActionHandle != IntPtr.Zero)
        {
            STMobileHumanAction.DestroyInstance(m_HumanActionHandle);
            m_HumanActionHandle = IntPtr.Zero;
        }
        if (m_FeatureHandle != IntPtr.Zero)
        {
            STMobileFaceFeature.Destroy(m_FeatureHandle);
            m_FeatureHandle = IntPtr.Zero;
        }
        if (m_AttributeHandle != IntPtr.Zero)
        {
            STMobileFaceAttribute.Destroy(m_AttributeHandle);
            m_AttributeHandle = IntPtr.Zero;
        }
    }

    public static STHumanActionManager Instance
    {
        get
        {
            // The first access runs the whole constructor, including the license check and the
            // model queueing; after Destroy the next access builds a fresh manager.
            if (ms_Instance == null)
            {
                ms_Instance = new STHumanActionManager();
            }
            return ms_Instance;
        }
    }

    public static void Destroy()
    {
        if (ms_Instance != null)
        {
            ms_Instance.NoMoreSTHumanActionManager();
            // Clearing the static field makes the next Instance access construct a new manager
            // instead of returning the released one.
            ms_Instance = null;
        }
    }

    /**
     * @brief 添加 human handle, 可用来更改 handle 配置
     * @param handle_config 要添加的 model 配置
     * @return 返回创建结果
     */
    public STCommon.ResultCode RecreateHumanHandle(int handle_config)
    {
        // Example: the constructor calls this with 328128 while the handle is zero, so it builds;
        // calling again with 328128 afterwards returns ST_OK without touching the handle.
        if (m_HumanActionHandle != IntPtr.Zero && handle_config == m_HumanHandleConfig)
        {
            return STCommon.ResultCode.ST_OK;
        }

        // Pending model callbacks add submodels to m_HumanActionHandle, so they must finish before
        // that handle is destroyed and replaced.
        STDetectModelManager.GetInstance().WaitUntilAllDone();

        if (m_HumanActionHandle != IntPtr.Zero)
        {
            STMobileHumanAction.DestroyInstance(m_HumanActionHandle);
            m_HumanActionHandle = IntPtr.Zero;
        }

        var result = ResultCode.ST_OK;
        humanReady = true;
        STMobileHumanAction.CreateInstance(null, (UInt32)handle_config, ref m_HumanActionHandle);
        // Sets the face-limit parameter to 1, which matches the rest of the class, since it only
        // ever processes the first face.
        STMobileHumanAction.SetParam(m_HumanActionHandle, HumanActionType.ST_HUMAN_ACTION_PARAM_FACELIMIT, 1);
        if (ResultCode.ST_OK != result)
        {
            humanReady = false;
            DebugHelper.LogError("sensetime -->create humanAction instance error ,code is " + result + " path: " + STAssetsModelHelper.getBodyModel());
        }
        else
        {
            DebugHelper.Log("sensetime -->create human action instance success!");

            // The four submodel callbacks share result, and each failure is logged with the model
            // path; the last value written decides whether the new config is recorded below.
            STDetectModelManager.GetInstance().AddModelAction(
                STAssetsModelHelper.getFaceModel(),
                (modelBytes) =>
                {
                    result = STMobileHumanAction.AddSubModelFromBuffer(m_HumanActionHandle, modelBytes, (UInt32)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogError("sensetime -->add face model error ,code is " + result + " path: " + STAssetsModelHelper.getFaceModel());
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(
                STAssetsModelHelper.getIrisModel(),
                (modelBytes) =>
                {
                    result = STMobileHumanAction.AddSubModelFromBuffer(m_HumanActionHandle, modelBytes, (UInt32)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogError("sensetime -->add iris model error ,code is " + result + " path: " + STAssetsModelHelper.getIrisModel());
                    }
                }
            );

            STDetectModelManager.GetInstance().AddModelAction(
                STAssetsModelHelper.getFaceExtraModelPath(),
                (modelBytes) =>
                {
                    result = STMobileHumanAction.AddSubModelFromBuffer(m_HumanActionHandle, modelBytes, (UInt32)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogError("sensetime -->add face extra model error ,code is " + result + " path: " + STAssetsModelHelper.getFaceExtraModelPath());
                    }
                }            
            );

            STDetectModelManager.GetInstance().AddModelAction(
                STAssetsModelHelper.getAvatarHelpModelPath(),
                (modelBytes) =>
                {
                    result = STMobileHumanAction.AddSubModelFromBuffer(m_HumanActionHandle, modelBytes, (UInt32)modelBytes.Length);
                    if (ResultCode.ST_OK != result)
                    {
                        DebugHelper.LogError("sensetime -->add avartar help model error ,code is " + result + " path: " + STAssetsModelHelper.getAvatarHelpModelPath());
                    }
                }
            );

            // If any callback left a failure in result, m_HumanHandleConfig keeps its old value,
            // so a later call with the same config rebuilds instead of returning early.
            if (ResultCode.ST_OK == result)
            {
                m_HumanHandleConfig = (int)handle_config;
                DebugHelper.Log("create humanAction handle with config succeed: " + m_HumanHandleConfig);
            }
        }
        return result;
    }

    /**
     * @brief 人体检测
     * @return 检测是否成功
     */
    public bool Detect(byte[] image, STPixelFormat pixel_format, int image_width,
        int image_height, int image_stride, STRotateType orientation, ulong detect_config, IntPtr pHuman)
    {
        // Blocks until queued model loads finish, so detection never runs on a handle that is
        // still missing submodels.
        STDetectModelManager.GetInstance().WaitUntilAllDone();
        if (m_HumanActionHandle == IntPtr.Zero)
        {
            DebugHelper.LogError("humanAction handle is invalid");
            return false;
        }
        IntPtr pHumanPtr = pHuman;
        // A zero pHuman falls back to the shared buffer, which is where GetFeature,
        // DetecteAttributes and PinchFace look for faces.
        if (IntPtr.Zero == pHumanPtr)
        {
            pHumanPtr = sTHumanPtr;
        }
        var result = STMobileHumanAction.Detect(m_HumanActionHandle,
            image, pixel_format, image_width, image_height, image_stride,
            orientation, detect_config, pHumanPtr);

        // On failure the buffer keeps whatever the native call left in it; callers that read it
        // afterwards check face_count themselves.
        if (ResultCode.ST_OK != result)
        {
            DebugHelper.LogError("sensetime -->detect humanAction instance error ,code is " + (result));
            return false;
        }

        return true;
    }

    /**
     * @brief 特征点检测
     * 先调用Detect()人体检测，再进行捏脸检测
     */
    public bool GetFeature(byte[] image, STPixelFormat pixel_format, int image_width,
        int image_height, int image_stride, STRotateType orientation, bool isMale)
    {
        if (m_FeatureHandle == System.IntPtr.Zero)
        {
            DebugHelper.LogError("face feature handle invalid");
            return false;
        }
        ResultCode result = STCommon.ResultCode.ST_OK;
        // Reads the faces written by the most recent Detect into the shared buffer, so Detect must
        // run first on the same image.
        STHumanAction stHumanAction = STHumanAction.ParseIntptrToStruct(sTHumanPtr);

        // With no face, result stays ST_OK, so the method returns true and outputFeatures keeps
        // its value from an earlier call.
        if (stHumanAction.face_count > 0)
        {
            inputFaces[0] = stHumanAction.GetFaceInfosPtr()[0];
            STMobileFaceInfo face_struct = STMobileFaceInfo.ParseIntptrToStruct(inputFaces[0]);
            outputFeatures[0] = IntPtr.Zero;

            // One of two fixed masks is used: the second one is picked when the last attribute
            // result in outputAttributes[0] does not report male.
            ulong feature_config = 536870927ul;

            if (this.outputAttributes.Length != 0)
            {
                STFaceAttributes attrPrt = STFaceAttributes.ParseIntptrToStruct(this.outputAttributes[0]);
                if (!attrPrt.IsMale())
                {
                    feature_config = 536870919ul;
                }
            }

            STGender ptrGender = new STGender();

            // The gender passed to the native call comes from the isMale parameter, which is
            // separate from the attribute result that chose the mask above.
            if (isMale)
            {
                ptrGender = STGender.GENDER_MALE;
            }
            else
            {
                ptrGender = STGender.GENDER_FEMALE;
            }
            DebugHelper.Log("sensetime befor detect");
            STGender[] genderArr = new STGender[1];
            genderArr[0] = ptrGender;
            // The face count of 1 limits detection to the first face in p_faces, and the native
            // side writes the result pointer into outputFeatures[0].
            result = STMobileFaceFeature.DetectFeature(
                m_FeatureHandle,
                stHumanAction.p_faces,
                genderArr,
                1,
                image,
                pixel_format,
                image_width,
                image_height,
                image_stride,
                orientation,
                feature_config,
                outputFeatures
            );
            DebugHelper.Log("sensetime after detect");

            if (ResultCode.ST_OK != result)
            {
                DebugHelper.LogError("feature detect failed: " + result);
            }
            else
            {
                STFaceFeatures outputFeartures = STFaceFeatures.ParseIntptrToStruct(
                        outputFeatures[0]);
            }
        }

        return result == ResultCode.ST_OK;
    }


    /// <summary>
    /// Reads the faces from the shared buffer filled by Detect, runs attribute detection on the
    /// first one and leaves the native result pointer in outputAttributes[0]. It returns true when
    /// no face was found.
    /// </summary>
    public bool DetecteAttributes(byte[] image, STPixelFormat pixel_format, int image_width,
        int image_height, int image_stride, STRotateType orientation)
    {
        if (m_AttributeHandle == System.IntPtr.Zero)
        {
            DebugHelper.LogError("face attribute handle invalid");
            return false;
        }
        ResultCode result = STCommon.ResultCode.ST_OK;
        STHumanAction stHumanAction = STHumanAction.ParseIntptrToStruct(sTHumanPtr);

        if (stHumanAction.face_count > 0)
        {
            inputFaces[0] = stHumanAction.GetFaceInfosPtr()[0];
            var outAttr = this.outputAttributes[0];

            result = STMobileFaceAttribute.Detect(
                m_AttributeHandle,
                image,
                pixel_format,
                image_width,
                image_height,
                image_stride,
                stHumanAction.p_faces,
                1,
                outputAttributes
            );
            if (ResultCode.ST_OK != result)
            {
                DebugHelper.LogError("attributes detect failed: " + result);
            }
        }

        return result == ResultCode.ST_OK;
    }


    /*************************************捏脸接口*************************************************/
    /**
     * @brief 自动捏脸
     * 先进行特征点检测，再进行捏脸
     */
    public bool PinchFace(byte[] image, STPixelFormat pixel_format, int image_width,
        int image_height, int image_stride, STRotateType orientation, ref float[] tranforms,
        int bone_num, ref int[] features, out STFaceAttributes attr, out STFaceFeatures feas)
    {
        DebugHelper.Log(" STDetectModelManager----------------------WaitUntilAllDone");
        // Model loads queued by InitAutoPitchFaceConfig must be done before the feature, attribute
        // and avatar handles are used below.
        STDetectModelManager.GetInstance().WaitUntilAllDone();
        DebugHelper.Log(" Set Data To STFace Attribute----------------------");
        // Assigned before any return so that callers always get default structs when a step fails
        // or no face is found.
        attr = new STFaceAttributes();
        feas = new STFaceFeatures();

        if (m_AvatarHandle == IntPtr.Zero)
        {
            DebugHelper.LogError("avatar handle is invalid");
            return false;
        }

        // The avatar bits from avatarDetectConfig are combined with one extra fixed bit; the
        // avatar handle was checked above, so the avatar bits are present.
        ulong detectConfig = avatarDetectConfig() | 281474976710656ul;
        DebugHelper.Log("pinch config: " + detectConfig);
        // Up to 20 detection attempts on the same image, stopping at the first success with a
        // face; if all fail, the face-count check below reports that no face was detected.
        for (int i = 0; i < 20; i++)
        {
            bool result = Detect(image, pixel_format, image_width,
                    image_height, image_stride, orientation, detectConfig, sTHumanPtr);
            STHumanAction tmpHumanAction = STHumanAction.ParseIntptrToStruct(sTHumanPtr);
            if (result && tmpHumanAction.face_count > 0)
            {
                break;
            }
            DebugHelper.Log(String.Format("detecting [{0}]...", i));
        }

        STHumanAction stHumanAction = STHumanAction.ParseIntptrToStruct(sTHumanPtr);
        if (stHumanAction.face_count > 0)
        {
            // The native pointer to the first face goes to the pinch call, while the parsed copy
            // below is used only for the skin colour log.
            var face_struct_ptr = stHumanAction.GetFaceInfosPtr()[0];
            var face_struct = STHumanAction.ParseIntptrToStruct(sTHumanPtr).GetFaceInfos()[0];

            //获取是否男性状态
            var result = STCommon.ResultCode.ST_OK;

            if (result != ResultCode.ST_OK)
            {
                DebugHelper.LogError("auto pinch face failed: " + result);
                return false;
            }

            DebugHelper.Log(String.Format("face skin from face structure: [{0}, {1}, {2}]",
                face_struct.skin_diffuse[0], face_struct.skin_diffuse[1], face_struct.skin_diffuse[2]));
            // Defaults to male when attribute detection fails; when it succeeds, the result also
            // overwrites the public isMale field.
            var is_male = true;
            bool isMdetect = DetecteAttributes(image, pixel_format, image_width, image_height, image_stride, orientation);
            if (isMdetect)
            {
                STFaceAttributes attrPrt = STFaceAttributes.ParseIntptrToStruct(this.outputAttributes[0]);
                is_male = attrPrt.IsMale();
                this.isMale = is_male;
            }

            //adjust gender here
            bool isDetectFeature = GetFeature(image, pixel_format, image_width, image_height, image_stride, orientation, is_male);
            // feas and attr are filled only when feature detection succeeds; otherwise they keep
            // the defaults set at the top, but the pinch still runs.
            if (isDetectFeature)
            {
                feas = STFaceFeatures.ParseIntptrToStruct(outputFeatures[0]);
                attr = STFaceAttributes.ParseIntptrToStruct(this.outputAttributes[0]);

            }

            DebugHelper.Log("is male passing to AutoFacePinch: " + is_male);
            // The result is logged; once a face is found the method returns whether the native
            // call succeeded.
            result = STMobileAvatar.PinchFace(m_AvatarHandle, image_width, image_height,
                    orientation, face_struct_ptr, is_male, tranforms, bone_num, features, features.Length);
            DebugHelper.Log(result.ToString());
            return result == ResultCode.ST_OK;
        }
        else
        {
            DebugHelper.LogError(String.Format("no face detected in image, size: {0}X{1}, orientation: {2}",
                image_width, image_height, orientation));
            return false;
        }
    }

    //Avatar模块
    public IntPtr avatarHanle
    {
        get
        {
            return m_AvatarHandle;
        }
    }

    public ulong avatarDetectConfig()
    {
        // Gives 0 while no avatar handle exists, so the masks built from it in PinchFace and
        // DetectFace then carry no avatar bits.
        return m_AvatarHandle != IntPtr.Zero ? 16777233ul : (ulong)(0);
    }

    //HumanAction 模块
    private IntPtr sTHumanPtr = STHumanAction.NewHumanActionPointer();
    /// <summary>
    /// Exposes the shared native buffer that Detect fills by default, so callers can read the same
    /// results this class uses.
    /// </summary>
    public IntPtr humanActionPtr()
    {
        return sTHumanPtr;
    }

    public IntPtr HumanActionHandle
    {
        get
        {
            return m_HumanActionHandle;
        }
    }
    /// <summary>
    /// Set on the main-thread action only after onComplete has run, so inside onComplete it still
    /// reads false.
    /// </summary>
    public bool IsInitedAutoPFConfig { get; private set; } = false;
    /// <summary>
    /// Queues the pinch config load onto the main thread, then creates the feature and attribute
    /// handles right away; their submodels arrive later through model callbacks, and PinchFace
    /// waits for them.
    /// </summary>
    public void InitAutoPitchFaceConfig(Action onComplete)
    {
        STDetectModelManager.GetInstance().RunInMainThread(() =>
        {
            LoadAutoFacePinchConfig();
            onComplete?.Invoke();
            IsInitedAutoPFConfig = true;
        });

        if (CreateFaceFeauture() == ResultCode.ST_OK)
        {
            DebugHelper.Log("sensetime -->create feature success!");
        }
        else
        {
            DebugHelper.LogError("sensetime -->create feature failed!");
        }

        if (CreateFaceAttributes() == ResultCode.ST_OK)
        {
            DebugHelper.Log("sensetime -->create attr success!");
        }
        else
        {
            DebugHelper.LogError("sensetime -->create attr failed!");
        }

    }


    public STMobile106 GetFirstHumanMobile106()
    {
        // Returns an empty struct until GetHumanAvatarHandle has seen a face at least once.
        if (mFaceInfos == null || mFaceInfos.Length == 0)
        {
            return new STMobile106();
        }
        return mFaceInfos[0].face106;
    }
    private IntPtr m_FaceFeature = STFaceFeatures.NewFeaturePtr();
    //就是拿到上面的Human信息
    public void DetectFace(STPixelFormat pixel_format, int image_width, int image_height, int image_stride, STRotateType orientation)
    {
        // Recomputed whenever the avatar handle state changes the flags, so an avatar handle
        // created later is picked up.
        if (detect_config != (avatarDetectConfig() | 140737488355328ul))
        {
            detect_config = avatarDetectConfig() | 140737488355328ul;
        }
        // The image comes from the webcam buffer rather than a parameter. The boolean from Detect
        // is discarded, and GetHumanAvatarHandle checks the face count in the buffer instead.
        Detect(WebCamTools.Instance.ColorBytes.byteArray,
                    pixel_format, image_width, image_height, image_stride,
                    orientation, detect_config, sTHumanPtr);
    }
    //就是拿到上面的Avatar信息
    public bool GetHumanAvatarHandle(byte[] image, STPixelFormat pixel_format, int image_width,
        int image_height, int image_stride, STRotateType orientation)
    {
        STHumanAction stHumanAction = STHumanAction.ParseIntptrToStruct(sTHumanPtr);
        // When this frame has no face, mFaceInfos is not updated, so GetFirstHumanMobile106 keeps
        // returning the face from the last frame that had one.
        if (stHumanAction.face_count > 0)
        {
            var face_struct_ptr = stHumanAction.GetFaceInfosPtr()[0];
            mFaceInfos = STHumanAction.ParseIntptrToStruct(sTHumanPtr).GetFaceInfos();
            ResultCode result = STCommon.ResultCode.ST_OK;

            // Writes the expression coefficients for the first face into MExpressionArray; a
            // native failure is logged and reported as false.
            result = STMobileAvatar.GetExpression(m_AvatarHandle, image_width, image_height,
                    orientation, face_struct_ptr, MExpressionArray);
            if (result != ResultCode.ST_OK)
            {
                DebugHelper.LogError("GetHumanAvatarHandle: " + result);
                return false;
            }
            return true;

        }
        return false;
    }

    public void InitAvatarHandle()
    {

    }
}
