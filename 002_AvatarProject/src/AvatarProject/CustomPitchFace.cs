using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace AvatarProject
{
    public class CustomPitchFaceParam : SceneParam
    {
        /// <summary>
        /// True when the screen opens the fine-tuning (slider) mode, false for the set-up open.
        /// </summary>
        public bool isOpen;
    }

    /// <summary>
    /// The fine-tuning mode of the face-pinch screen (a virtual scene over it): for the chosen face
    /// part it asks the pitch-face manager for the part's handle points (PF_ShowPointerEvent), shows
    /// their sliders in the part's list (sliders raise PF_DragPointerEvent) and the points on the
    /// face from its HandlePointPool (a touch drag on one is recorded for undo), and keeps every
    /// slider value, by "bone#function", for the face file (SaveSliderInfo). The avatar is shown in
    /// the screen's role holder.
    /// </summary>
    public class CustomPitchFace : VirtualScene
    {
        public GameObject mAvatar;
        public RenderImage mRenderImage;
        public PF_ShowPointerEvent mShowPointArg = new PF_ShowPointerEvent();

        private GLoader mBG;
        private GGraph mRoleHolder;
        private float mMenuTweenVal;
        private ContextList mCurList;
        private string mCurItemName;
        private bool mIsInCustom;
        private EShowType mShowType = EShowType.Front;
        private PF_SetPointsEvent mCurPoints;
        private HandlePointPool mPointPool;

        // "bone#FX" -> slider value, over every part shown or read from the face file.
        private readonly Dictionary<string, float> mSliderValues = new Dictionary<string, float>();
        // The handle points of the parts shown; the pinch keeps their slider values up to date.
        private readonly Dictionary<string, BoneHandlePoint> mShownPoints = new Dictionary<string, BoneHandlePoint>();

        public bool IsInCustom => mIsInCustom;

        public void InitCustomPitchFace(GLoader bg, GGraph roleHolder, float menuTweenVal)
        {
            mBG = bg;
            mRoleHolder = roleHolder;
            mMenuTweenVal = menuTweenVal;
            mPointPool = new HandlePointPool(AvatarManager.instance.mMainCamera, null);
        }

        public override void Open(SceneParam sceneParam = null)
        {
            base.Open(sceneParam);
            var param = sceneParam as CustomPitchFaceParam;
            if (param != null && param.isOpen)
            {
                EventManager.instance.Raise(new EnterCustomPF());
            }
        }

        /// <summary>
        /// The avatar being pinched: it is shown in the role holder, and the slider values saved
        /// in the local face file are taken as the starting values.
        /// </summary>
        public void SetCustomPitchFace(GameObject avatar)
        {
            mAvatar = avatar;
            if (mRenderImage == null && mRoleHolder != null)
            {
                mRenderImage = new RenderImage(mRoleHolder, true);
            }
            if (mRenderImage != null && avatar != null)
            {
                mRenderImage.StartRender(avatar.transform);
            }
            ReadSliderInfo();
        }

        private void ReadSliderInfo()
        {
            mSliderValues.Clear();
            var bytes = PFDataManager.ReadBytesFromFile(AssetsDataPath.STBoneBytesData);
            if (bytes == null || bytes.Length == 0)
                return;
            PFSenseTimeJsonData data;
            try
            {
                data = PFDataManager.ReadProtoBufferData(bytes);
            }
            catch (Exception e)
            {
                DebugHelper.LogWarning("CustomPitchFace: bad face file " + e.Message);
                return;
            }
            foreach (var point in data.HandlePointInfoes)
            {
                foreach (var info in point.Info)
                {
                    mSliderValues[point.BoneName + "#" + info.FuncType] = info.Value;
                }
            }
        }

        /// <summary>
        /// The list page of the face part now shown (the sliders go in it); an empty page asks the
        /// server for the part's presets, which the screen's back-data handler shows with their
        /// thumbnails, as for the other pages.
        /// </summary>
        public void SetCurContextList(ContextList list, string itemName)
        {
            mCurList = list;
            mCurItemName = itemName;
            if (list == null || string.IsNullOrEmpty(itemName))
                return;
            Enum.TryParse(itemName.ToUpper(), out SERVERMATTYPE key);
            AvatarManager.Manager<BackDataMgr>().MaterialListReq(MODULETYPE.DRESS, key);
        }

        /// <summary>
        /// Enters fine-tuning for a face part: asks for its handle points; ShowSliderPointers gets
        /// them.
        /// </summary>
        public void OnCustomPitch(EModuleDataType dataType)
        {
            mIsInCustom = true;
            mShowPointArg.DataType = dataType;
            EventManager.instance.Raise(mShowPointArg);
        }

        /// <summary>
        /// The part's handle points and slider values arrived: the sliders and the points are shown.
        /// </summary>
        public void ShowSliderPointers(PF_SetPointsEvent args)
        {
            mCurPoints = args;
            if (args != null && args.PointInfo != null)
            {
                foreach (var pair in args.PointInfo)
                    mShownPoints[pair.Key] = pair.Value;
            }
            if (args == null || args.list == null)
                return;
            for (int i = 0; i < args.list.Count; i++)
            {
                mSliderValues[args.list[i].Key] = args.list[i].Value;
            }
            if (mCurList != null)
            {
                mCurList.RenderSliderList(args.PointInfo, args.list);
            }
            var bones = AvatarManager.Manager<SceneManager>().GetPanel<FaceChangeScene>().MPFMgr.MAvatarFaceBuilder.GetAvatarBoneData();
            mPointPool.RecycleAll();
            var points = mPointPool.Get(args.PointInfo.Count);
            int n = 0;
            foreach (var pair in args.PointInfo)
            {
                points[n].Bone = bones[pair.Key];
                points[n].CommonData = pair.Value;
                points[n].DataType = mShowPointArg.DataType;
                points[n++].UpdatePos();
            }
        }

        /// <summary>
        /// After an undo or reset the shown part's points are asked for again.
        /// </summary>
        public void UpdatePointPos(AvatarEvent e)
        {
            if (mIsInCustom)
            {
                EventManager.instance.Raise(mShowPointArg);
            }
        }

        public void ViewChangeCallBack(EShowType showType)
        {
            mShowType = showType;
            UpdatePointPos(null);
        }

        public void ExitCustomPitchFace(bool isExitScene)
        {
            KeepCurSliderData();
            mIsInCustom = false;
            mCurPoints = null;
            mPointPool.RecycleAll();
            if (mCurList != null)
            {
                mCurList.RenderSliderList(null, null);
            }
        }

        private void KeepCurSliderData()
        {
            var data = mCurList == null ? null : mCurList.GetCurSliderData();
            if (data == null)
                return;
            foreach (var pair in data)
            {
                mSliderValues[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The slider values for the face file, one entry per handle point.
        /// </summary>
        public List<HandlePointInfo> SaveSliderInfo()
        {
            KeepCurSliderData();
            foreach (var pair in mShownPoints)
            {
                KeepPointValue(pair.Key, pair.Value, EHandlePointFuncType.FX, pair.Value.FXVal);
                KeepPointValue(pair.Key, pair.Value, EHandlePointFuncType.FY, pair.Value.FYVal);
                KeepPointValue(pair.Key, pair.Value, EHandlePointFuncType.SX, pair.Value.SXVal);
                KeepPointValue(pair.Key, pair.Value, EHandlePointFuncType.SY, pair.Value.SYVal);
            }
            var byBone = new Dictionary<string, HandlePointInfo>();
            var result = new List<HandlePointInfo>();
            foreach (var pair in mSliderValues)
            {
                var parts = pair.Key.Split('#');
                if (parts.Length != 2)
                    continue;
                HandlePointInfo info;
                if (!byBone.TryGetValue(parts[0], out info))
                {
                    info = new HandlePointInfo {BoneName = parts[0]};
                    byBone.Add(parts[0], info);
                    result.Add(info);
                }
                info.Info.Add(new PointInfo {FuncType = parts[1], Value = pair.Value});
            }
            return result;
        }

        private void KeepPointValue(string boneName, BoneHandlePoint point, EHandlePointFuncType type, float value)
        {
            if (!string.IsNullOrEmpty(point.GetFuncName(type)))
                mSliderValues[boneName + "#" + type] = value;
        }

        public void update()
        {
            mPointPool.Update();
        }

        /// <summary>
        /// Forgets the unsaved slider values (the file's are read again on the next open).
        /// </summary>
        public void ClearData()
        {
            mSliderValues.Clear();
            mShownPoints.Clear();
            mCurPoints = null;
            mIsInCustom = false;
        }

        public override void Reset()
        {
            base.Reset();
            if (mIsInCustom)
            {
                EventManager.instance.Raise(new ExitCustomPF());
            }
        }

        public void Dispose()
        {
            ClearData();
            if (mRenderImage != null)
            {
                mRenderImage.Dispose();
                mRenderImage = null;
            }
            mAvatar = null;
            mCurList = null;
            mPointPool.Dispose();
        }
    }
}
