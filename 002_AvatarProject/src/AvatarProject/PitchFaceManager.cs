/*
 * Drives interactive face sculpting on one avatar transform, passing bone edits to an
 * AvatarFaceBuilder and exchanging UI traffic through EventManager events. Init must run first: it
 * stores the transform, registers the two command handlers, subscribes the listeners, and then
 * loads bone data through the registered read command to build the face. Drag results are kept as
 * module snapshots in mDragCmdList, with mCurrentIndex marking the current entry, and undo/redo
 * button visibility is rebroadcast whenever that history moves. The static ChangeAvatarWithJson
 * methods stand apart: they apply saved bone transforms from serialized bytes directly to any
 * GameObject.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace AvatarProject
{
    public class PitchFaceManager
    {
        private AvatarFaceBuilder mAvatarFaceBuilder = new AvatarFaceBuilder();


        public AvatarFaceBuilder MAvatarFaceBuilder { get { return mAvatarFaceBuilder; } }

        /// <summary>
        /// History of module snapshots. mCurrentIndex points at the newest applied entry, and -1
        /// means no recorded drag is current.
        /// </summary>
        private List<PFBaseData> mDragCmdList = new List<PFBaseData>();
        private int mCurrentIndex = -1;

        /// <summary>
        /// These event objects are reused for every raise instead of being allocated anew, so a
        /// listener that keeps one will see its fields change on the next raise.
        /// </summary>
        private PF_SetPointsEvent mSetPointsArgs = new PF_SetPointsEvent();
        private PF_RedoBtnVisableEvent mBtnVisArgs = new PF_RedoBtnVisableEvent();

        private Vector3 delta;
        private Transform transform;
        /// <summary>
        /// Y-axis euler angles the avatar is tweened to for the side and front views.
        /// </summary>
        private Vector3 mSideRotation = new Vector3(0, 240, 0);
        private Vector3 mFrontRotation = new Vector3(0, 180, 0);

        //屏幕像素和世界坐标相互转换比例（单位 像素/世界单位长度）
        private float mScreen2WorldUnit;
        private float mWorld2ScreenUnit;

        public void Init(Transform trans)
        {
            transform = trans;

            // Commands are registered before InitData raises PF_ReadBoneDataFromJson, which needs
            // the ReadBoneDataCmd mapping already in place.
            RegisterCommand();
            RegisteEvents();

            InitData();
        }

        private void InitData()
        {
            mScreen2WorldUnit = CommonTools.ScreetUnitToWorldUnit(AvatarManager.instance.mMainCamera);
            mWorld2ScreenUnit = CommonTools.WorldUnitToScreenUnit(AvatarManager.instance.mMainCamera);

            PFConfigContainer confg = transform.GetComponent<PFConfigContainer>();
            BoneDataSet mDataGroup = null;
            Dictionary<string, List<PointInfo>> pointInfoList = null;

            // The locals are read right after Raise, so this relies on the command invoking Action
            // before Raise returns. Otherwise both are still null when passed to Init.
            EventManager.instance.Raise((AvatarEvent)new PF_ReadBoneDataFromJson()
            {
                Action = (BoneDataSet dataGroup, HandlePointInfo[] list) =>
                {
                    mDataGroup = dataGroup;
                    GetHandlePointInfo(list, ref pointInfoList);
                }
            });

            // Only children whose names end in p_R, p_L or p_N are handed to the builder as
            // adjustable bones.
            mAvatarFaceBuilder.Init(transform, transform.FindChildsEndWithPatName("p_R", "p_L", "p_N"), mDataGroup, confg.OriginDataSet, confg.HandlePointeSet, pointInfoList);
        }

        private void GetHandlePointInfo(HandlePointInfo[] list, ref Dictionary<string, List<PointInfo>> pointInfoList)
        {
            // On an empty array the dictionary is left as passed in, which is null for both
            // callers here.
            if (list.Length == 0)
            {
                return;
            }
            pointInfoList = new Dictionary<string, List<PointInfo>>();

            for (int i = 0; i < list.Length; i++)
            {
                List<PointInfo> temPos = new List<PointInfo>();
                for (int j = 0; j < list[i].Info.Count; j++)
                {
                    temPos.Add(list[i].Info[j]);
                }
                // A BoneName repeated in the array makes Dictionary.Add throw ArgumentException.
                pointInfoList.Add(list[i].BoneName, temPos);
            }
        }

        private void RegisterCommand()
        {
            EventManager.instance.RegisterCommand<PF_ReadBoneDataFromJson, ReadBoneDataCmd>();
            EventManager.instance.RegisterCommand<PF_ChangeModCmdEvent, ChangeModDataCmd>();
        }

        private void RegisteEvents()
        {
            EventManager.instance.AddListener<PF_ShowPointerEvent>(ShowAdjustPointer);
            EventManager.instance.AddListener<PF_DragPointerEvent>(OnDragPoint);
            EventManager.instance.AddListener<PF_ViewDirChangeEvent>(ChangeAvatarDirection);
            EventManager.instance.AddListener<PF_ChangeModEvent>(ChangeModuleData);
            EventManager.instance.AddListener<PF_RecordDragEvent>(RecordDragData);
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_UndoDrag, UndoDrag);
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_RedoDrag, RedoDrag);
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_CloseCustomFunc, ResumeAvatarState);
            // Performs the same bone-data read as InitData, but applies the fresh data through
            // ResumeAvatarToLocalData instead of building the face again.
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_OnResumData, (AvatarEvent e) =>
            {
                BoneDataSet mDataGroup = null;
                Dictionary<string, List<PointInfo>> pointInfoList = null;

                EventManager.instance.Raise((AvatarEvent)new PF_ReadBoneDataFromJson()
                {
                    Action = (BoneDataSet dataGroup, HandlePointInfo[] list) =>
                    {
                        mDataGroup = dataGroup;
                        GetHandlePointInfo(list, ref pointInfoList);
                    }
                });
                mAvatarFaceBuilder.ResumeAvatarToLocalData(transform.FindChildsEndWithPatName("p_R", "p_L", "p_N"), mDataGroup, pointInfoList);
            });
            EventManager.instance.AddListener(eSimpleEventID.PitchFace_SaveClick, SaveAvatarData);
        }

        private void SaveAvatarData(AvatarEvent e)
        {
            PFDataManager.SaveBoneData(transform, mAvatarFaceBuilder.BoneTranDatas, null);
        }

        public bool HaveNotChangeData()
        {
            // True only while no drag snapshot is current, for example after start-up or after
            // ResumeAvatarState.
            return mCurrentIndex == -1;
        }

        private void ShowAdjustPointer(PF_ShowPointerEvent e)
        {
            // Turns the avatar to face front first. Screen positions are read only after the 0.3 s
            // tween completes, so they match the final pose.
            transform.DORotate(mFrontRotation, 0.3f).OnComplete(() =>
            {
                mAvatarFaceBuilder.GetBonesScreenPos(e.DataType, out mSetPointsArgs.PointInfo, out mSetPointsArgs.list);
                EventManager.instance.Raise(mSetPointsArgs);
            });
        }

        private void OnDragPoint(PF_DragPointerEvent e)
        {
            if (delta.Equals(0f))
            {
                return;
            }
            mAvatarFaceBuilder.SetBoneTransform(e.Name, e.Delta, e.SliderValue);
        }

        private void ChangeAvatarDirection(PF_ViewDirChangeEvent e)
        {
            if (e.ShowType == mAvatarFaceBuilder.ShowType)
            {
                return;
            }

            // The side view uses y = 240 and the front view y = 180.
            Vector3 temRotation = e.ShowType == EShowType.Side ? mSideRotation : mFrontRotation;

            // ShowType is updated before the tween starts, so a repeat request for the same view
            // during the turn is rejected by the check above.
            mAvatarFaceBuilder.ShowType = e.ShowType;

            // Handle points are refreshed on every tween frame, then once more after
            // OnViewDirChanged so they end on the final pose.
            transform.DORotate(temRotation, 0.3f).OnUpdate(() =>
            {
                e.UpdatePoints();
            }).OnComplete(() =>
            {
                e.OnViewDirChanged();
                e.UpdatePoints();
            });
        }

        private void ResumeAvatarState(AvatarEvent e)
        {
            transform.DORotate(mFrontRotation, 0.3f);
            // Drops all history and sets the index back to -1, so HaveNotChangeData reports true
            // again.
            mDragCmdList.Clear();
            mCurrentIndex = -1;
            mAvatarFaceBuilder.ResumeAvatarState();
        }

        private void ChangeModuleData(PF_ChangeModEvent e)
        {
            MAvatarFaceBuilder.ReplaceModuleWithoutTween(e.Data);
        }

        private void RedoDrag(AvatarEvent e)
        {
            // Resets the avatar and history through ResumeAvatarState, then asks listeners to move
            // their points and rebroadcasts button state for the now empty history.
            ResumeAvatarState(e);
            EventManager.instance.Raise(eSimpleEventID.PitchFace_UpdatePointPos);
            CheckRedoBtnViable();
        }

        private void UndoDrag(AvatarEvent e)
        {
            // Reapplies the snapshot at the current index, then steps back one. mCurrentIndex must
            // be at least 0 here because the list is indexed directly.
            mAvatarFaceBuilder.ReplaceModuleWithoutTween(mDragCmdList[mCurrentIndex]);
            mCurrentIndex -= 1;
            CheckRedoBtnViable();
            EventManager.instance.Raise(eSimpleEventID.PitchFace_UpdatePointPos);
        }

        private void RecordDragData(PF_RecordDragEvent e)
        {
            // The snapshot holds only the dragged module's bones, copied from the builder's
            // current data.
            PFBaseData baseData = CreateModuleData(e.DataType);
            // Entries after the current index are discarded before appending. With [A, B, C] and
            // index 0, RemoveRange(1, 2) leaves [A]; D is then added to give [A, D], and the index
            // becomes 1.
            mDragCmdList.RemoveRange(mCurrentIndex + 1, mDragCmdList.Count - mCurrentIndex - 1);
            mDragCmdList.Add(baseData);
            mCurrentIndex++;
            CheckRedoBtnViable();
        }

        private void CheckRedoBtnViable()
        {
            // With 2 entries and index 0, redo shows (0 < 1) and undo shows (0 >= 0). At index -1
            // undo is hidden.
            mBtnVisArgs.IsRedoBtnVisable = mCurrentIndex < mDragCmdList.Count - 1;
            mBtnVisArgs.IsUndoBtnVisable = mCurrentIndex >= 0;
            EventManager.instance.Raise(mBtnVisArgs);
        }

        private PFBaseData CreateModuleData(EModuleDataType type)
        {
            PFBaseData baseData = null;

            // type must be one of these five values, because baseData is enumerated right after
            // the switch.
            switch (type)
            {
                case EModuleDataType.eye:
                    baseData = ScriptableObject.CreateInstance<EyeData>();
                    break;
                case EModuleDataType.eyebrow:
                    baseData = ScriptableObject.CreateInstance<EyebrowData>();
                    break;
                case EModuleDataType.face:
                    baseData = ScriptableObject.CreateInstance<FaceData>();
                    break;
                case EModuleDataType.mouth:
                    baseData = ScriptableObject.CreateInstance<MouthData>();
                    break;
                case EModuleDataType.nose:
                    baseData = ScriptableObject.CreateInstance<NoseData>();
                    break;
            }

            // PFBaseData enumerates its BoneData entries, and each entry copies the builder's
            // current values for the bone with the same name.
            foreach (BoneData item in baseData)
            {
                item.CopyFrom(mAvatarFaceBuilder.GetAvatarBoneData()[item.Name]);
            }

            return baseData;
        }

        public static void ChangeAvatarWithJson(sAvatar savatar)
        {
            ChangeAvatarWithJson(savatar.go, savatar.mFaceData);
        }

        public static void ChangeAvatarWithJson(GameObject go, byte[] faceData)
        {
            byte[] data = faceData;

            // Null or empty data leaves the GameObject unchanged.
            if (data == null || data.Length == 0)
                return;

            PFSenseTimeJsonData jsonData = PFDataManager.ReadProtoBufferData(data);

            Dictionary<string, Transform> childInfo = new Dictionary<string, Transform>();
            // Passing true includes inactive children, so their bones are set too.
            Transform[] trans = go.GetComponentsInChildren<Transform>(true);

            for (int j = 0; j < trans.Length; j++)
            {
                // The indexer overwrites rather than throws, so when names repeat, the last
                // Transform in the array wins.
                childInfo[trans[j].name] = trans[j];
            }

            for (int i = 0; i < jsonData.BoneCustomDataList.Count; i++)
            {
                SenseTimeBoneData customData = jsonData.BoneCustomDataList[i];

                // Bone names absent from the hierarchy are skipped. Found bones have their local
                // position, euler rotation and scale replaced outright, not blended.
                if (childInfo.ContainsKey(customData.BoneName))
                {
                    Transform temTrans = childInfo[customData.BoneName];
                    temTrans.localPosition = customData.PositionValue.ToVec3();
                    temTrans.localEulerAngles = customData.RotationValue.ToVec3();
                    temTrans.localScale = customData.ScaleValue.ToVec3();
                }
            }
        }
    }
}
