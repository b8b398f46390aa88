/*
 * Takes avatar screenshots in sequence and publishes the saved ones. A public entry point calls
 * ResetShot, queues ScreenShotInfo entries through the Set*Info builders, then calls StartShot,
 * which clones MainAvatar and has TimerManager call ShotActionByDelay. From there a chain repeats
 * per entry: LoadAction loads the clip, LoadActionCallback poses the clone, the MakeTexture
 * coroutine aims PoseCamera and renders, and ShotComplete either loads the next clip or finishes.
 * RAM shots go to AnimScreenShot one at a time; other shots stay in mTex, are written to disk and
 * uploaded through chained OSS pushes that end in one HTTP post. The chain shares mShotInfoList,
 * curShotIndex, mTex, uid, posUrl and tenPosUrl, so only one run should be in flight at a time.
 */
using AvatarProject;
using CyviRio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Text;

/// <summary>
/// Queues shots as ScreenShotInfo entries, takes them one at a time on a clone of the main avatar,
/// then writes non-RAM shots to disk, uploads them and posts the links. Shots only start after a
/// DressOverEvent for the "Player" tag has arrived while no game is running.
/// </summary>
public class ScreenShotManager:IManager
{
    /// <summary>
    /// One queued capture. The builders below fill it through SetBaseInfo's object initializer
    /// rather than this constructor, so antiAliasing stays 0 unless a builder sets it.
    /// </summary>
    public struct ScreenShotInfo
    {
        public string actionName;
        /// <summary>
        /// Passed to AnimComponent.PlayActionByFrame; the Head, HalfBody and Pos builders use -1 by
        /// default, and SpecialPos takes the number after '&amp;' in TenPosList.
        /// </summary>
        public int actionFrame;
        /// <summary>
        /// MakeTexture passes picHeight before picWidth to AvatarTexture.GetTextureWithNotEffect.
        /// </summary>
        public int picWidth;
        public int picHeight;
        public int antiAliasing;
        public ScreenShotType shotType;
        public SaveType saveType;
        public ScreenShotInfo(string name,int frame,int width,int height,ScreenShotType type,SaveType saveType,int antiAliasing = 2)
        {
            this.actionName = name;
            this.actionFrame = frame;
            this.picWidth = width;
            this.picHeight = height;
            this.shotType = type;
            this.saveType = saveType;
            this.antiAliasing = antiAliasing;
        }
    }
    #region 截图存储类型
    /// <summary>
    /// None acts as "use the builder's default": Head, HalfBody and SpecialPos become DiskAndSever,
    /// Pos becomes RAM. Any value other than RAM is written to disk and uploaded alike.
    /// </summary>
    public enum SaveType
    { 
        None,
        //只存于RAM中
        RAM,
        //只保存到Disk上
        Disk,
        //保存到Disk和云端
        DiskAndSever
    }
    #endregion

    #region 截图类型
    /// <summary>
    /// Picks the camera preset in MakeTexture and the output file in SaveTextureToSever.
    /// </summary>
    public enum ScreenShotType
    {
        //头像
        Head,
        //半身照
        HalfBody,
        //全身pos
        Pos,
        // 特殊动作pos图
        SpecialPos
    }
    #endregion

    #region 截图变量
    /// <summary>
    /// Given only to HalfBody and SpecialPos entries; Head and Pos entries keep 0.
    /// </summary>
    private readonly int HighAntiAliasing = 1;
    const int DefaultSize = 512;
    const int HalfBodyTexHeight = 2048;
    const int HalfBodyTexWidth = 1024;
    const int DefaultIconPosSize = 256;
    const int DefaultTenPosSize = 2048;
    /// <summary>
    /// Each entry is "clipName&amp;frame"; SetShotTenPosInfo splits on '&amp;' and int.Parse's the
    /// second part, so this entry yields frame 1 of clip FBX-A0000-1.
    /// </summary>
    private string[] TenPosList = new string[] { "FBX-A0000-1&1" };
    /// <summary>
    /// Prefix of the special pose file (pos1.png) and, with "1" appended, its OSS folder name.
    /// </summary>
    private readonly string TenPosName = "pos";
    private const string DefaultActionName = "FBX-A0000-1";

    /// <summary>
    /// Replaced with a fresh Instantiate of MainAvatar on every successful StartShot.
    /// </summary>
    private GameObject mAvatarClone;
    public GameObject AvatarClone => mAvatarClone;
    private AnimComponent anim;
    private AnimScreenShot mScreenShotTex;
    public AnimScreenShot ScreenShotTex => mScreenShotTex;

    private bool mIsNeedShot;
    /// <summary>
    /// Set only by DressOver and required by StartShot; once true it stays true for this instance.
    /// </summary>
    private bool mIsPlayerDressOver;
    /// <summary>
    /// Called after each RAM shot is handed to AnimScreenShot.
    /// </summary>
    private Action mPerCallback;
    /// <summary>
    /// Called only after the final server post completes; an upload failure skips it.
    /// </summary>
    private Action mCallback;
    /// <summary>
    /// Index of the entry being captured; MakeTexture increments it before ShotComplete, so
    /// ShotComplete sees the next index.
    /// </summary>
    private int curShotIndex = 0;
    private string curActionName;
    /// <summary>
    /// The clone's AnimComponent, fetched on the first LoadActionCallback; InitNewRuntimeCtrl runs
    /// only at that time.
    /// </summary>
    private AnimComponent animCom;
    /// <summary>
    /// Sized to the whole queue by SetShotAction; only non-RAM slots are filled, RAM slots stay
    /// null.
    /// </summary>
    private Texture2D[] mTex;
    /// <summary>
    /// Holds the latest RAM shot; each RAM shot overwrites it after it has been handed to
    /// AnimScreenShot.
    /// </summary>
    private Texture2D mOneTex;
    private List<ScreenShotInfo> mShotInfoList;
    #endregion

    #region 初始化
    /// <summary>
    /// Clears the AvatarCreater context of the TempAvatar animator before destroying the clone.
    /// </summary>
    public void Dispose()
    {
        DebugHelper.Log("ScreenShotManager Dispose");
        if (anim != null)
            AvatarManager.Manager<AvatarCreater>().ClearContext(anim.gameObject);
        if (mAvatarClone != null)
        {
            CommonTools.DestoryObject(mAvatarClone);
            mAvatarClone = null;
        }
    }

    #region 克隆
    void CreateAvatarClone()
    {
        // Same local position and Y rotation of -180 that StartShot applies to its clone.
        AvatarManager.Manager<AvatarCreater>().TempAvatar(ref mAvatarClone, ref anim,
            new Vector3(0f, -0.84f, 2f), null, new Vector3(0f, -180f, 0f), null);

        mAvatarClone.gameObject.name = "avatarClone";
    }

    public void ShowAvataClone(bool isShow, bool isNeedUpdate = true)
    {
        mAvatarClone.CustomSetActive(isShow);
    }

    /// <summary>关闭克隆人的LOD</summary>
    void CloseCloneAutoLod()
    {
        AutomaticLOD[] lods = mAvatarClone.GetComponentsInChildren<AutomaticLOD>();
        if (lods == null)
        {
            DebugHelper.Log("autoLod is null");
            return;
        }
        // Disables every AutomaticLOD component under the clone so none of them act while the
        // shots are taken.
        for (int i = 0; i < lods.Length; i++)
        {
            lods[i].enabled = false;
        }
    }
    #endregion

    #region 初始化截图管理器
    void InitScreenShotTex()
    {
        if (mScreenShotTex == null)
        {
            mScreenShotTex = new AnimScreenShot();
        }
    }

    /// <summary>
    /// Subscribes DressOver; Clear removes that listener, so Init must run again before a later
    /// DressOverEvent can be seen.
    /// </summary>
    public void Init()
    {
        DebugHelper.Log("ScreenShot Init");
        mIsNeedShot = false;
        EventManager.instance.AddListener(new EventManager.EventDelegate<DressOverEvent>(DressOver));
        InitScreenShotTex();
        InitList();
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    /// <summary>
    /// Empties AnimScreenShot's textures, destroys the clone, then runs Clear.
    /// </summary>
    public void Reset()
    {
        mScreenShotTex.ClearActionTex();
        CommonTools.DestoryObject(mAvatarClone);
        Clear();
    }
    #endregion
    #endregion

    #region 截图功能
    /// <summary>
    /// Tells RequestSever whether to send the "photos" field; set false by the head-only and
    /// head-plus-pose chains, true just before the special pose upload.
    /// </summary>
    bool mIsNeedTenPos;
    /// <summary>
    /// Queue order is SpecialPos (index 0), Head (1), HalfBody (2), all DiskAndSever. Index 0
    /// matters: SaveTextureToSever names it pos1.png, the file PushTenPos uploads, and the
    /// SpecialPos entry selects the full upload chain.
    /// </summary>
    public void ShotAll(bool isNeedUpdate, Action action = null, bool isSetAvatarClonePos = false)
    {
        ResetShot();
        SetShotTenPosInfo();
        SetShotHeadInfo();
        SetShotHalfBodyInfo(DefaultActionName);
        // isSetAvatarClonePos decides whether the clone is moved to (0, -0.84, 2); the final
        // callback runs after the server post.
        StartShot(isNeedUpdate, action, null,isSetAvatarClonePos);
    }

    /// <summary>
    /// 为bigthing炸弹人截图
    /// </summary>
    /// <param name="isNeedUpdate">是否需要扒换装</param>
    /// <param name="perAction">每个动作截图完成之后的委托</param>
    public void ShotDefaultForFanstic(bool isNeedUpdate, Action perAction)
    {
        ResetShot();
        // Only when PlayerPrefs has FirstInstall equal to 0 are Head (index 0) and HalfBody (index
        // 1) queued ahead of the pose icons; without them every entry is RAM and nothing is
        // uploaded.
        if (SaveDataHelper.HasKey("FirstInstall", AvatarProject.ESaveType.PlayerPrefs) && SaveDataHelper.GetInt("FirstInstall", 0, AvatarProject.ESaveType.PlayerPrefs) == 0)
        {
            SetShotHeadInfo();
            SetShotHalfBodyInfo(DefaultActionName);
        }
        if (mScreenShotTex != null)
        {
            // Existing AnimScreenShot textures are cleared before the new icons are added.
            mScreenShotTex.CheckActionTex();
            mScreenShotTex.ClearActionTex();
        }
        ShotRegionAction(isNeedUpdate, perAction);
    }

    /// <summary>
    /// Pose icons only, with no avatar update flag; perAction fires once per icon.
    /// </summary>
    public void ShotRegionForFanstic(Action perAction, int begin = 0, int end = 29)
    {
        ResetShot();
        ShotRegionAction(false, perAction, begin, end);
    }

    private void ShotRegionAction(bool isNeedUpdate, Action perAction, int begin = 0,int end = 29)
    {
        DebugHelper.Log("ShotRegionAction:" + begin + "   " + end);
        // Range is inclusive: defaults 0 and 29 queue up to 30 icons. Each index must exist in
        // Actions; null entries are skipped.
        for (int i = begin; i <= end; i++)
        {
            if (DressDataMgr.Instance.ActionSO.ActionTypes[0].Actions[i] != null)
            {
                SetIconPosInfo(DressDataMgr.Instance.ActionSO.ActionTypes[0].Actions[i].FBXName);
            }
        }
        // No final callback here; callers learn of progress only through perAction.
        StartShot(isNeedUpdate, null, perAction);
    }

    /// <summary>
    /// Drops the queue, unsubscribes DressOver, destroys the RAM texture and frees mTex.
    /// </summary>
    public void Clear()
    {
        ClearShotList();
        mShotInfoList = null;
        EventManager.instance.RemoveListener(new EventManager.EventDelegate<DressOverEvent>(DressOver));
        if (mOneTex != null)
        {
            UnityEngine.Object.Destroy(mOneTex);
            mOneTex = null;
        }

        ClearData();
    }
    #endregion


    #region 截图具体操作
    #region 设置截图List
    void InitList()
    {
        if (mShotInfoList == null)
            mShotInfoList = new List<ScreenShotInfo>();
    }

    /// <summary>
    /// 设置截图参数中
    /// </summary>
    ScreenShotInfo SetBaseInfo(int width, int height, SaveType type)
    {
        // Recreates the list if Clear set it to null, so builders work after a Clear.
        InitList();
        ScreenShotInfo info = new ScreenShotInfo()
        {
            picWidth = width,
            picHeight = height,
            saveType = type
        };
        return info;
    }
    /// <summary>
    /// 设置不同动作的参数
    /// </summary>
    void SetAndAddShotInfo(ScreenShotInfo info, string acionName, int frame, ScreenShotType type)
    {
        // info is a struct passed by value; these writes edit the local copy that is then added.
        info.actionName = acionName;
        info.actionFrame = frame;
        info.shotType = type;
        mShotInfoList.Add(info);
    }
    /// <summary>
    /// 设置头像动作和动作截取的帧
    /// </summary>
    void SetShotHeadInfo(int width = 0, int height = 0, SaveType type = SaveType.None)
    {
        // Zero means default, e.g. SetShotHeadInfo() queues a 512x512 DiskAndSever shot at frame
        // -1.
        width = width == 0 ? DefaultSize : width;
        height = height == 0 ? DefaultSize : height;
        type = type == SaveType.None ? SaveType.DiskAndSever : type;

        ScreenShotInfo info = SetBaseInfo(width, height, type);
        SetAndAddShotInfo(info, DefaultActionName, -1, ScreenShotType.Head);
    }

    void SetShotHalfBodyInfo(string actionName, int frame = -1, int width = 0, int height = 0, SaveType type = SaveType.None)
    {
        // Defaults to 1024 wide by 2048 high.
        width = width == 0 ? HalfBodyTexWidth : width;
        height = height == 0 ? HalfBodyTexHeight : height;
        type = type == SaveType.None ? SaveType.DiskAndSever : type;

        ScreenShotInfo info = SetBaseInfo(width, height, type);
        info.antiAliasing = HighAntiAliasing;
        SetAndAddShotInfo(info, string.IsNullOrEmpty(actionName) ? DefaultActionName : actionName, frame, ScreenShotType.HalfBody);
    }

    void SetShotTenPosInfo(int width = 0, int height = 0, SaveType type = SaveType.None)
    {
        width = width == 0 ? DefaultTenPosSize : width;
        height = height == 0 ? DefaultTenPosSize : height;
        type = type == SaveType.None ? SaveType.DiskAndSever : type;
        // The integer Random.Range excludes its upper bound, so with one entry the index is always
        // 0.
        int randomIndex = UnityEngine.Random.Range(0, TenPosList.Length);

        ScreenShotInfo info = SetBaseInfo(width, height, type);
        info.antiAliasing = HighAntiAliasing;
        // Every entry needs an '&' followed by an integer, or the log's actionInfo[1] or int.Parse
        // throws.
        string[] actionInfo = TenPosList[randomIndex].Split('&');
        DebugHelper.Log("TenPos curActionName:" + actionInfo[0] + "  " + actionInfo[1] + "  randomIndex:" + randomIndex);
        SetAndAddShotInfo(info, actionInfo[0], int.Parse(actionInfo[1]), ScreenShotType.SpecialPos);
    }

    void SetIconPosInfo(string actionName, int width = 0, int height = 0, SaveType type = SaveType.None)
    {
        // Icons default to 256x256 and RAM, so they skip disk and upload.
        width = width == 0 ? DefaultIconPosSize : width;
        height = height == 0 ? DefaultIconPosSize : height;
        type = type == SaveType.None ? SaveType.RAM : type;

        ScreenShotInfo info = SetBaseInfo(width, height, type);
        if (string.IsNullOrEmpty(actionName))
        {
            DebugHelper.Log("SetIconPosInfo acionName is null");
            actionName = DefaultActionName;
        }
        SetAndAddShotInfo(info, actionName, -1, ScreenShotType.Pos);
    }
    #endregion

    #region 截图相关
    /// <summary>
    /// Ignores events while GameManager.CurState is not None, with no avatar, or for avatars not
    /// tagged Player.
    /// </summary>
    void DressOver(DressOverEvent e)
    {
        if (GameManager.CurState != CyviRio.EStateType.None)
            return;
        if (e.AvatarObj == null)
            return;
        if (e.AvatarObj.CompareTag("Player"))
        {
            mIsPlayerDressOver = true;
        }
    }

    /// <summary>
    /// Called through TimerManager after StartShot registers it with AddFramer. Moves the clone to
    /// the ScreenShot layer, turns off its dynamic bones and LOD, shows it, then starts the capture
    /// chain.
    /// </summary>
    void ShotActionByDelay(int seq)
    {
        MMGame_Math.SetLayer(mAvatarClone, LayerMask.NameToLayer("ScreenShot"), false);
        AvatarManager.Manager<AvatarCreater>().AvatarBoneController.SetAvatarDynamicBone(mAvatarClone, false, false);
        CloseCloneAutoLod();
        if (!mAvatarClone.activeSelf)
        {
            ShowAvataClone(true, true);
        }
        SetShotAction();
    }

    void ClearShotList()
    {
        if (mShotInfoList != null)
            mShotInfoList.Clear();
    }
    /// <summary>
    /// Must run before the builders, since they only append to the queue.
    /// </summary>
    void ResetShot()
    {
        DebugHelper.Log("=====ResetShot");
        ClearShotList();
        mCallback = null;
        mPerCallback = null;
        mIsNeedShot = true;
    }
    /// <summary>
    /// If MainAvatar is missing or the player is not dressed, it only logs: the queue and callbacks
    /// stay set but no shot runs.
    /// </summary>
    void StartShot(bool isNeedUpdateAvatar, Action callback = null, Action perCallback = null,bool isSetAvatarClonePos =false)
    {
        mCallback = callback;
        mPerCallback = perCallback;
        DebugHelper.Log("StartShot:" + isNeedUpdateAvatar);
        if (AvatarManager.Manager<AvatarCreater>().MainAvatar != null && mIsPlayerDressOver)
        {
            if (mAvatarClone != null)
            {
                CommonTools.DestoryObject(mAvatarClone);
                mAvatarClone = null;
            }
            mAvatarClone = GameObject.Instantiate(AvatarManager.Manager<AvatarCreater>().MainAvatar);
            mAvatarClone.gameObject.name = "avatarClone";
            if (isSetAvatarClonePos)
            {
                mAvatarClone.transform.localPosition = new Vector3(0f, -0.84f, 2f);
            }
            mAvatarClone.transform.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
            // Removing the pending timer first keeps repeated StartShot calls from scheduling two
            // capture runs.
            AvatarManager.Manager<TimerManager>().RemoveTimer(ShotActionByDelay);
            AvatarManager.Manager<TimerManager>().AddFramer(2, 1, ShotActionByDelay);
            return;
        }
        DebugHelper.Log("主角未初始化或者主角未穿好衣服，无法截图");
    }

    private void ShotIconPos(string actionName)
    {
        SetIconPosInfo(actionName);
    }

    /// <summary>
    /// Precondition: at least one queued entry, since LoadAction reads index 0. E.g. 32 entries
    /// give 32 mTex slots even if 30 are RAM.
    /// </summary>
    private void SetShotAction()
    {
        mIsNeedShot = false;
        curActionName = "";
        curShotIndex = 0;
        mTex = new Texture2D[mShotInfoList.Count];//保存整个list大小
        LoadAction();
    }

    /// <summary>
    /// 加载动作
    /// </summary>
    void LoadAction()
    {
        // The entry's actionName is the asset name of the AnimationClip; loading is async and
        // LoadActionCallback continues the chain.
        curActionName = mShotInfoList[curShotIndex].actionName;
        AvatarManager.Manager<ResourcesManager>().LoadAsset<AnimationClip>(curActionName, LoadActionCallback, ELoadType.Async, false, "App", EResMode.ENoIns);
    }

    /// <summary>
    /// If the clone is gone it returns early and the chain stops, so neither callback runs.
    /// </summary>
    private void LoadActionCallback(UnityEngine.Object obj, string abName)
    {
        DebugHelper.Log("LoadActionCallback abName:" + abName);
        if (animCom == null)
        {
            if (mAvatarClone == null)
            {
                DebugHelper.Log("AvatarClone is null 提前初始化克隆人");
                return;
            }
            animCom = mAvatarClone.GetComponent<AnimComponent>();
            animCom.InitNewRuntimeCtrl();
        }
        if (mShotInfoList != null && curShotIndex < mShotInfoList.Count)
        {
            animCom.PlayActionByFrame(obj, abName, mShotInfoList[curShotIndex].actionFrame);
        }
        SetCameraPosAndMakeTex();
    }

    /// <summary>
    /// 设置截图摄像机位置和截图
    /// </summary>
    private void SetCameraPosAndMakeTex()
    {
        // PoseCamera is parented to the clone facing against its forward; later shots skip this
        // once a child named PoseCaptureCamera exists.
        if (mAvatarClone.transform.Find("PoseCaptureCamera") == null)
        {
            CommonTools.PoseCamera.transform.rotation = Quaternion.LookRotation(-mAvatarClone.transform.forward, Vector3.up);
            CommonTools.PoseCamera.transform.SetParent(mAvatarClone.transform);
        }
        Coroutines.Run(MakeTexture());
    }

    /// <summary>
    /// 设置截图Position图摄像机参数
    /// </summary>
    private void SetPosCamera()
    {
        // Each preset is a field of view, an offset from the head bone and local Euler angles for
        // SetCamera.
        SetCamera(45.0f, new Vector3(0.0f, -0.4f, 2.6f), new Vector3(0.0f, -180f, 0.0f));
    }

    /// <summary>
    /// 设置截图头像摄像机参数
    /// </summary>
    private void SetHeadCamera()
    {
        SetCamera(24.8f, new Vector3(0f, 0.4f, 1.63f), new Vector3(8.22f, -179.644f, 0.117f));
    }

    /// <summary>
    /// 设置截图半身摄像机参数
    /// </summary>
    private void SetHalfPosCamera()
    {
        SetCamera(38.1f, new Vector3(-0.092f, 0.4f, 1.95f), new Vector3(3.617f, 177.546f, -1.892f));
    }

    /// <summary>
    ///设置透明展示空间Pos图摄像机参数
    /// </summary>
    private void SetSpecialPosCamera()
    {
        SetCamera(40.5f, new Vector3(0f, 0.1f, 1.569f), new Vector3(1.83f, 180f, 0f));
    }

    private void SetCamera(float fov,Vector3 camPos,Vector3 camRoation)
    {
        // The clone needs a Bip001_Head bone or bone.position throws. The head's clone-local
        // position plus the offset gives the camera's local position, e.g. head at (0, 1.5, 0)
        // with the head preset gives (0, 1.9, 1.63).
        Transform bone = mAvatarClone.transform.FindChildWithName("Bip001_Head");
        Vector3 boundCenter = mAvatarClone.transform.InverseTransformPoint(bone.position);
        Camera camera = CommonTools.PoseCamera;
        camera.orthographic = false;
        camPos = new Vector3(boundCenter.x + camPos.x, boundCenter.y + camPos.y, boundCenter.z + camPos.z);
        // Each camera property is written only when it differs from the preset.
        if (camera.fieldOfView != fov)
            camera.fieldOfView = fov;
        if (camera.transform.localPosition != camPos)
            camera.transform.localPosition = camPos;
        if (camera.transform.localEulerAngles != camRoation)
            camera.transform.localEulerAngles = camRoation;
    }

    /// <summary>
    /// 截图并准备保存
    /// </summary>
    IEnumerator MakeTexture()
    {
        DebugHelper.Log("===========================MakeTexture");
        if (curShotIndex >= mShotInfoList.Count)
        {
            DebugHelper.Log("curShotIndex too long to mShotInfoList: " + curShotIndex + "  count:" + mShotInfoList.Count);
            yield break;
        }
        // Waits until Unity has finished rendering the frame before aiming the camera and
        // capturing.
        yield return new WaitForEndOfFrame();
        switch (mShotInfoList[curShotIndex].shotType)
        {
            case ScreenShotType.Head:
                SetHeadCamera();
                break;
            case ScreenShotType.HalfBody:
                SetHalfPosCamera();
                break;
            case ScreenShotType.Pos:
                SetPosCamera();
                break;
            case ScreenShotType.SpecialPos:
                SetSpecialPosCamera();
                break;
            default:
                break;
        }

        Texture2D tex = AvatarTexture.GetTextureWithNotEffect(mAvatarClone.transform, CommonTools.PoseCamera,
            mShotInfoList[curShotIndex].picHeight, mShotInfoList[curShotIndex].picWidth, 2);

        // RAM shots overwrite mOneTex and leave their mTex slot null.
        if (mShotInfoList[curShotIndex].saveType == SaveType.RAM)
        {
            mOneTex = tex;
        }
        else
        {
            mTex[curShotIndex] = tex;
        }

        // Must come before ShotComplete, which uses the new value to choose between finishing and
        // loading the next clip.
        curShotIndex++;
        ShotComplete();
    }
    #region 截图完成，保存图片
    /// <summary>
    /// 截图完成
    /// </summary>
    void ShotComplete()
    {
        // Reached after the last entry; only here is the final shot's RAM texture handled, because
        // the later branch is skipped.
        if (curShotIndex >= mShotInfoList.Count)
        {
            ShowAvataClone(false);
            DebugHelper.Log("ShotComplete");

            if (mShotInfoList[curShotIndex - 1].saveType == SaveType.RAM)
            {
                SaveTexture(mOneTex);
                if (mPerCallback != null)
                    mPerCallback();
            }
            // RAM shots have no file to save or upload.
            if (mShotInfoList.Exists(info => info.saveType != SaveType.RAM))
                SaveTextureToSever();
            return;
        }
        // curShotIndex was already increased, so this is the shot just taken.
        int preIndex = curShotIndex > 0 ? curShotIndex - 1 : 0;
        if (mShotInfoList[preIndex].saveType == SaveType.RAM)
        {
            DebugHelper.Log("saveType is RAM");
            SaveTexture(mOneTex);
            if (mPerCallback != null)
                mPerCallback();
        }
        // Continues the chain with the entry at curShotIndex.
        LoadAction();
    }

    void SaveTexture(Texture2D tex)
    {
        mScreenShotTex.AddAciontTex(tex);
    }

    /// <summary>
    /// 截图后保存文件
    /// </summary>
    void SaveTextureToSever()
    {
        // One uid per save, so every upload in this run shares the same file name.
        SetUid();
        DebugHelper.Log("mTex: " + mTex.Length);
        // Empties the pose folder first, so stale pos files from earlier runs are gone.
        PFDataManager.ClearDirFile(AssetsDataPath.PoseTexesLocalPath);

        if (mTex != null && mTex.Length != 0)
        {
            // Loops over the queue but reads mTex, so the two must have the same length; RAM
            // entries have no texture here and are skipped.
            for (int i = 0; i < mShotInfoList.Count; i++)
            {
                if (mShotInfoList[i].saveType == SaveType.RAM)
                    continue;
                if (mShotInfoList[i].shotType == ScreenShotType.SpecialPos || mShotInfoList[i].shotType == ScreenShotType.Pos)
                {
                    // File number is queue index plus one; only a special pose at index 0 produces
                    // pos1.png, the file PushTenPos reads.
                    string path = string.Format("{0}{1}{2}.png", AssetsDataPath.PoseTexesLocalPath, TenPosName, i + 1);
                    PFDataManager.WriteConfigToFile(mTex[i].EncodeToPNG(), path, AssetsDataPath.PoseTexesLocalPath);
                }
                else if (mShotInfoList[i].shotType == ScreenShotType.Head)
                {
                    // Every Head entry writes the same path, so the last one wins.
                    PFDataManager.WriteBytesToFile(mTex[i].EncodeToPNG(), AssetsDataPath.HeadTexLocalPath);
                }
                else if (mShotInfoList[i].shotType == ScreenShotType.HalfBody)
                {
                    // This file is what PushPos uploads as the full photo.
                    PFDataManager.WriteBytesToFile(mTex[i].EncodeToPNG(), AssetsDataPath.PoseTexLocalPath);
                }
            }
        }

        // Without the special pose (the pose icons' first-install head and half body) there is no
        // pos1.png: only the head and the still pose go up.
        if (mShotInfoList.Exists(info => info.shotType == ScreenShotType.SpecialPos))
            UploadAllToSever();
        else
            UploadHeadAndPosToSever();
    }

    /// <summary>
    /// MD5 name for the uploaded files, set by SetUid.
    /// </summary>
    string uid;
    void SetUid()
    {
        // The user id string followed by DateTime.Now's string is hashed with MD5 over
        // Encoding.Default bytes, so the name changes with every save.
        uid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
        uid = uid + System.DateTime.Now;
        uid = MD5Code.GetMD5HashFromData(Encoding.Default.GetBytes(uid));
    }
    /// <summary>
    /// 上传到服务器
    /// </summary>
    void UploadAllToSever()
    {
        //设置头像和次元照
        PushHead(UploadPosToSever);
    }

    /// <summary>
    /// 上传头像和静止状态次元照
    /// </summary>
    void UploadHeadAndPosToSever()
    {
        // Keeps RequestSever from sending photos even if tenPosUrl holds a link from an earlier
        // run; chain is head, then pose, then request.
        mIsNeedTenPos = false;
        PushHead(UploadPosByNotTenPosToSever);
    }

    /// <summary>
    /// 上传头像
    /// </summary>
    void UploadHeadToSever()
    {
        // Head-only chain: head upload, then the request.
        mIsNeedTenPos = false;
        PushHead(RequestSever);
    }

    void UploadPosByNotTenPosToSever()
    {
        PushPos(RequestSever);
    }

    /// <summary>
    /// Full chain continues: pose, then special pose, then the request.
    /// </summary>
    void UploadPosToSever()
    {
        PushPos(UploadTenPosToSever);
    }

    void UploadTenPosToSever()
    {
        // Set just before the special pose push so RequestSever sends photos once tenPosUrl is
        // set.
        mIsNeedTenPos = true;
        PushTenPos(RequestSever);
    }

    /// <summary>
    /// Uploads HeadTexLocalPath into HeadImages; success stores the URL in UserInfo.icon, which
    /// RequestSever sends as "icon". Failure goes to PushFail and ends the chain.
    /// </summary>
    void PushHead(System.Action callback = null)
    {
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "HeadImages", uid + ".png", AssetsDataPath.HeadTexLocalPath, (bool success, string url) =>
        {
            if (success)
            {
                DebugHelper.Log("Push HEAD to Oss Succes" + url);
                MonoSingleton<AvatarManager>.instance.UserInfo.icon = url;
                if (callback != null)
                    callback();
            }
            else
            {
                DebugHelper.Log("Push HEAD to Oss Failed");
                PushFail();
            }
        });
    }
    /// <summary>
    /// Kept between runs; RequestSever sends it as fullPhoto, or UserInfo.figure when it is empty.
    /// </summary>
    string posUrl;
    /// <summary>
    /// Uploads the HalfBody file into PoseImages; failure ends the chain through PushFail.
    /// </summary>
    void PushPos(System.Action callback = null)
    {
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, "PoseImages", uid + ".png", AssetsDataPath.PoseTexLocalPath, (bool success, string url) =>
        {
            if (success)
            {
                DebugHelper.Log("Push POSE to Oss Succes");

                posUrl = url;
                if (callback != null)
                    callback();
            }
            else
            {
                DebugHelper.LogError("Push POSE to Oss Failed");
                PushFail();
            }
        });
    }

    /// <summary>
    /// Kept between runs; sent as photos only when mIsNeedTenPos is true.
    /// </summary>
    string tenPosUrl;
    void PushTenPos(System.Action callback = null)
    {
        // Always index 1, matching the pos1.png written for a special pose at queue index 0.
        string tenPosPath = string.Format("{0}{1}{2}.png", AssetsDataPath.PoseTexesLocalPath, TenPosName, 1);
        AvatarManager.Manager<OssManager>().PushFileAsync(OssManager.EFileType.image, string.Format("{0}1", TenPosName), uid + ".png", tenPosPath, (bool success, string url) =>
        {
            if (success)
            {
                DebugHelper.Log("Push TENPOSE to Oss Success ");
                tenPosUrl = url;
                if (callback != null)
                    callback();
            }
            else
            {
                DebugHelper.LogError("Push TENPOSE to Oss Failed");
                PushFail();
            }
        });
    }

    /// <summary>
    /// 请求服务器
    /// </summary>
    void RequestSever()
    {
        // Each key is added once, so Dictionary.Add cannot hit a duplicate. "pose" is always idle;
        // photos is added only after a special pose upload.
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        pairs.Add("pose", "idle");
        pairs.Add("icon", MonoSingleton<AvatarManager>.instance.UserInfo.icon);
        pairs.Add("figure", MonoSingleton<AvatarManager>.instance.UserInfo.figure);
        pairs.Add("portrait", MonoSingleton<AvatarManager>.instance.UserInfo.portrait);
        string fullPhoto = "";
        if (string.IsNullOrEmpty(posUrl))
            fullPhoto = MonoSingleton<AvatarManager>.instance.UserInfo.figure;
        else
            fullPhoto = posUrl;

        pairs.Add("fullPhoto", fullPhoto);
        if (mIsNeedTenPos && !string.IsNullOrEmpty(tenPosUrl))
        {
            pairs.Add("photos", tenPosUrl);
        }

        // The response text is not read; the user info is refreshed, textures freed and the final
        // callback called.
        MonoSingleton<HttpClient>.instance.ReqPostHttp("/user/pose/edit", pairs, (str) =>
        {
            CallNative.Instance.RefreshUserInfo();
            ClearData();
            if (mCallback != null)
                mCallback();
        });
    }


    /// <summary>
    /// Shows the retry tip, frees textures and hides the loading screen; mCallback is not called.
    /// </summary>
    private void PushFail()
    {
        Tips.Ins.Show("保存失败，请重新保存");
        ClearData();
        AvatarManager.Manager<LoadingManager>().Hide();
    }

    /// <summary>
    /// Destroys each slot and nulls mTex, so a second call does nothing; it must not run before
    /// SaveTextureToSever reads mTex.
    /// </summary>
    void ClearData()
    {
        if (mTex != null)
        {
            for (int i = 0; i < mTex.Length; i++)
            {
                UnityEngine.Object.Destroy(mTex[i]);
                mTex[i] = null;
            }
            mTex = null;
        }
    }
    #endregion
    #endregion
    #endregion
}
