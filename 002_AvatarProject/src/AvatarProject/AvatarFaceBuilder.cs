/*
 * Moves avatar bones from handle-point drags. It keeps bone Transforms by name, plus current,
 * origin and snapshot values for each bone. Init must run first: it builds the name maps, the
 * handler table, the handle points with any saved slider values, and the origin data. A drag runs
 * from SetBoneTransform to LinkedBoneTransform, which shapes the delta with each linked bone's
 * curve and weight. It then reaches BoneTransform, which passes current and origin data to
 * BoneTransformStrategy. GetBonesScreenPos picks the current module and snapshots its bones, which
 * ResumeAvatarState later restores; ReplaceModule* and ChangeAvatarBone apply whole data sets.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace AvatarProject
{
    public class AvatarFaceBuilder
    {
        //骨骼真实引用
        private Dictionary<string, BoneData> mBoneTranDatas = new Dictionary<string, BoneData>();

        /// <summary>
        /// Current values per bone name; handlers write their results here and ChangeAvatarBone
        /// copies them onto the Transforms.
        /// </summary>
        public Dictionary<string, BoneData> BoneTranDatas => mBoneTranDatas;

        /// <summary>
        /// Bone Transforms keyed by GameObject name; a later bone with a duplicate name replaces
        /// the earlier one.
        /// </summary>
        private Dictionary<string, Transform> mBonesTran = new Dictionary<string, Transform>();
        public Dictionary<string, Transform> BonesTran => mBonesTran;

        /// <summary>
        /// Bone data grouped by module, indexed both by position and by module type.
        /// </summary>
        private BoneDataSet mDataGroup;
        /// <summary>
        /// Origin values per bone. Each handler adds its offset to these rather than to the current
        /// values, so the same Value always yields the same pose.
        /// </summary>
        private Dictionary<string, BoneData> mBoneOriDatas = new Dictionary<string, BoneData>();
        /// <summary>
        /// Snapshot written by CacheBoneData and read back by ResumeAvatarState; each entry carries
        /// the same Transform as the current data.
        /// </summary>
        private Dictionary<string, BoneData> mBoneCacheData = new Dictionary<string, BoneData>();
        /// <summary>
        /// Handle points by bone name. These are the same objects held in mHandlePointSet (member
        /// assignment through the indexer only compiles for a class), so slider values written here
        /// show up in both.
        /// </summary>
        private Dictionary<string, BoneHandlePoint> mBoneHandlePoints = new Dictionary<string, BoneHandlePoint>();

        private Transform transform;


        /// <summary>
        /// Front selects the FrontX/FrontY axes in SetBoneTransform; any other value selects
        /// SideX/SideY.
        /// </summary>
        public EShowType ShowType { get; set; }

        /// <summary>
        /// Its table is filled by Init; BoneTransform relies on that having run.
        /// </summary>
        private BoneTransformStrategy mTransStrategy = new BoneTransformStrategy();
        /// <summary>
        /// One argument object reused for every handler call and overwritten before each dispatch.
        /// </summary>
        private SetBoneTransParams mBoneTranArgs = new SetBoneTransParams();

        /// <summary>
        /// Module chosen by the last GetBonesScreenPos call; ResumeAvatarState restores this
        /// module.
        /// </summary>
        private EModuleDataType mCurrentDataType;


        /// <summary>
        /// Builds the bone maps first, then the handler table, the handle points (applying
        /// handlePointInfo) and the origin data. mHandlePointSet and mBoneOriDatas are set only
        /// here, not by ResumeAvatarToLocalData.
        /// </summary>
        public void Init(Transform t, Transform[] bones, BoneDataSet boneDataGroup, OriginTransDataSet originDatas,
            HandlePointSet pointSet, Dictionary<string, List<PointInfo>> handlePointInfo)
        {
            ResumeAvatarToLocalData(bones, boneDataGroup);
            transform = t;
            ShowType = EShowType.Front;
            mTransStrategy.Init();
            InitHandlePointData(pointSet, handlePointInfo);
            InitOriDatas(originDatas);
        }

        /// <summary>
        /// Copies each module's bone data into mBoneTranDatas and a matching snapshot in
        /// mBoneCacheData. When a name appears in more than one module, only its first occurrence
        /// is used. mBonesTran must be filled first so Transforms can be attached.
        /// </summary>
        private void InitBoneDatas()
        {
            if (mDataGroup == null)
            {
                DebugHelper.Log("mDataGroup is null 没有捏脸数据");
                return;
            }

            for (int j = 0; j < mDataGroup.Count; j++)
            {
                foreach (BoneData item in mDataGroup[j])
                {
                    BoneData data = null;
                    if (!mBoneTranDatas.ContainsKey(item.Name))
                    {
                        data = new BoneData(string.Empty);
                        data.CopyFrom(item);

                        if (mBonesTran.ContainsKey(item.Name))
                        {
                            data.Bone = mBonesTran[item.Name];
                        }

                        this.AddTypes(mBoneTranDatas, data, item.Name);
                            
                        // A separate instance from data, so later edits to the current values
                        // leave the snapshot alone until CacheBoneData runs.
                        var cacheData = new BoneData(item.Name);
                        cacheData.Bone = data.Bone;
                        cacheData.CopyFrom(item);

                        mBoneCacheData[item.Name] = cacheData;
                    }
                }
            }
        }

        private void InitBonesTran(Transform[] bones)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                this.AddTypes(mBonesTran,bones[i],bones[i].name);
            }
        }

        private void InitOriDatas(OriginTransDataSet originDatas)
        {
            for (int i = 0; i < originDatas.Datas.Count; i++)
            {
                this.AddTypes(mBoneOriDatas,originDatas.Datas[i],originDatas.Datas[i].Name);
            }
        }
        
        /// <summary>
        /// Insert-or-replace: a repeated key keeps the last value passed.
        /// </summary>
        private void AddTypes<T>(Dictionary<string,T> types,T t,string userID)
        {
            if (!types.ContainsKey(userID))
            {
                types.Add(userID,t);
            }
            else
            {
                types[userID] = t;
            }
        }

        /// <summary>
        /// Registers every named handle point of every module and applies saved slider values. A
        /// point named None is skipped and marks its module in mErrorModuleData, where the last
        /// such module wins. That makes the first GetBonesScreenPos overload return empty arrays
        /// and ResumeAvatarState refuse for that module.
        /// </summary>
        private void InitHandlePointData(HandlePointSet group,Dictionary<string, List<PointInfo>> handlePointInfo)
        {
            mHandlePointSet = group;
            for (int i = 0; i < group.Count; i++)
            {
                var dataGroup = group[i];
                for (int j = 0; j < dataGroup.HandlePoints.Count; j++)
                {
                    var info = dataGroup.HandlePoints[j];
                    if (info.Name.Equals(EBoneName.None))
                    {
                        mErrorModuleData = dataGroup.ModuleType;
                        DebugHelper.LogError(dataGroup+"配置文件中存在名称为None的HandlePoint,这将会导致骨骼数据异常，需要添加名称或者删除");
                        continue;
                    }
                    var parentName = info.ParentName.ToStr();
                    var key = info.Name.ToStr();
                    info = InitHandlePointInfo(key, info, handlePointInfo);
                    this.AddTypes(mBoneHandlePoints, info, key);
                }
            }
        }

        /// <summary>
        /// Applies each saved PointInfo for boneName to the point's slider fields; with no entry
        /// for the name, the point comes back unchanged. A FuncType string that fails to parse
        /// leaves curve at the enum's default, which is then applied as is.
        /// </summary>
        private BoneHandlePoint InitHandlePointInfo(string boneName,BoneHandlePoint point,Dictionary<string, List<PointInfo>> handlePointInfo)
        {
            if (handlePointInfo != null && handlePointInfo.Count > 0)
            {
                if (handlePointInfo.ContainsKey(boneName))
                {
                    handlePointInfo.TryGetValue(boneName, out List<PointInfo> datas);
                    for (int i = 0; i < datas.Count; i++)
                    {
                        var type = datas[i].FuncType;
                        Enum.TryParse(type, out EHandlePointFuncType curve);
                        point = InitBoneHandlePointFunc(point, curve, datas[i].Value);
                    }
                }
                
            }

            return point;
        }

        /// <summary>
        /// Sets the one slider field named by type; any other type leaves the point as is. Returns
        /// the same object it was given.
        /// </summary>
        private BoneHandlePoint InitBoneHandlePointFunc(BoneHandlePoint info, EHandlePointFuncType type, float value)
        {
            switch (type)
            {
                case EHandlePointFuncType.FX:
                    info.FXVal = value;
                    break;
                case EHandlePointFuncType.FY:
                    info.FYVal = value;
                    break;
                case EHandlePointFuncType.SX:
                    info.SXVal = value;
                    break;
                case EHandlePointFuncType.SY:
                    info.SYVal = value;
                    break;
            }

            return info;
        }


        /// <summary>
        /// 使用AvatarDataGroup中的人物骨骼数据设置人物模型身上的骨骼
        /// </summary>
        public void ChangeAvatarBone()
        {
            if (mBoneTranDatas == null)
            {
                return;
            }

            foreach (var item in mBoneTranDatas)
            {
                // Looks up by the data's Name rather than the dictionary key; data without a
                // matching Transform is skipped.
                mBonesTran.TryGetValue(item.Value.Name,out Transform bone);
                if (bone != null)
                {
                    bone = mBonesTran[item.Value.Name];
                    bone.localScale = item.Value.LocalScale.ToVec3();
                    // Stored rotation is in Euler degrees.
                    bone.localRotation = Quaternion.Euler(item.Value.LocalRotation.ToVec3());
                    bone.localPosition = item.Value.LocalPosition.ToVec3();
                }
            }
        }


        /// <summary>
        /// 获取AvatarDataGroup中的Avatar数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, BoneData> GetAvatarBoneData()
        {
            // Same live dictionary as BoneTranDatas; edits by the caller change what
            // ChangeAvatarBone applies.
            return mBoneTranDatas;
        }

        /// <summary>
        /// Each axis of delta that is not approximately zero is applied separately and stores
        /// sliderValue as that axis' handle value. boneName must be a handle point key, since the
        /// private overload indexes it directly. Example: in the front view, delta (0.3, 0) drives
        /// only FrontX with 0.3 and sets FXVal.
        /// </summary>
        public void SetBoneTransform(string boneName, Vector2 delta, float sliderValue)
        {
            if (ShowType == EShowType.Front)
            {
                if (!Mathf.Approximately(delta.x, 0))
                {
                    SetBoneTransform(boneName, EModifyDirection.FrontX, delta.x);

                    if (mBoneHandlePoints.ContainsKey(boneName))
                    {
                        mBoneHandlePoints[boneName].FXVal = sliderValue;
                    }
                }

                if (!Mathf.Approximately(delta.y, 0))
                {
                    SetBoneTransform(boneName, EModifyDirection.FrontY, delta.y);

                    if (mBoneHandlePoints.ContainsKey(boneName))
                    {
                        mBoneHandlePoints[boneName].FYVal = sliderValue;
                    }
                }
            }
            else
            {
                if (!Mathf.Approximately(delta.x, 0))
                {
                    SetBoneTransform(boneName, EModifyDirection.SideX, delta.x);

                    if (mBoneHandlePoints.ContainsKey(boneName))
                    {
                        mBoneHandlePoints[boneName].SXVal = sliderValue;
                    }

                }

                if (!Mathf.Approximately(delta.y, 0))
                {
                    SetBoneTransform(boneName, EModifyDirection.SideY, delta.y);

                    if (mBoneHandlePoints.ContainsKey(boneName))
                    {
                        mBoneHandlePoints[boneName].SYVal = sliderValue;
                    }
                }
            }
        }

        /// <summary>
        /// 逐个拖对称点
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dir"></param>
        /// <param name="delta"></param>
        private void SetBoneTransform(string name,EModifyDirection dir, float delta)
        {
            var handle = mBoneHandlePoints[name];
            // Without linked bones nothing moves, not even the symmetric side.
            if (handle.LinkedBones == null)
            {
                return;
            }
            LinkedBoneTransform(handle, dir, delta);


            // The mirrored handle must also be registered. Example: delta 0.2 on a handle whose
            // mirror reports IsInverse for this direction drives the mirror with -0.2.
            if (handle.SymmetryName != EBoneName.None)
            {
                BoneHandlePoint symmetryHandle = mBoneHandlePoints[handle.SymmetryName.ToStr()];
                delta = symmetryHandle.IsInverse(dir) ? - delta : delta;
                LinkedBoneTransform(symmetryHandle, dir, delta);
            }
        }

        /// <summary>
        /// For each linked bone, remaps delta into 0..1 over the handle's extremes for dir,
        /// evaluates the bone's curve there, and scales delta by weight and that curve value.
        /// Example: extremes (-1, 1) and delta 0.5 give 0.75; with a curve value of 0.8 and weight
        /// 2, the bone gets 2 × 0.5 × 0.8 = 0.8.
        /// </summary>
        private void LinkedBoneTransform(BoneHandlePoint handle,EModifyDirection dir,float delta)
        {
            for (int i = 0; i < handle.LinkedBones.Length; i++)
            {
                var bone = handle.LinkedBones[i];
                var extremeValue = handle.GetExtremeValue(dir);
                // The pair goes to RemapTo01 in stored order, so x must be the lower bound for the
                // remap to ramp.
                var boneValue = bone.GetCurve(dir).Evaluate(RemapTo01(delta, extremeValue.x, extremeValue.y));
                // This becomes the handler's Value, which each handler adds to the origin value,
                // so it is an offset from the origin, not a step from the current pose.
                float result = bone.GetWeight(dir) * delta * boneValue;
                SetLinkedBonesTrans(bone, dir, handle, result);
            }
        }

        /// <summary>
        /// 获取骨骼当前可计算的比例（0~1 映射到0~Max）
        /// </summary>
        /// <param name="bone"></param>
        /// <param name="linkedBone"></param>
        /// <param name="extreValue"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float GetEvaluateValue(Transform bone,LinkedBone linkedBone, Vector2 extreValue, EModifyDirection dir)
        {
            EModifyType type = linkedBone.GetModifyType(dir);
            float localValue = bone.GetTransformValue(type);
            if(mBoneOriDatas[bone.name] == null
                )
            {
                DebugHelper.LogError("mBoneOriDatas bone name is null:" + bone.name);
                return 0;
            }
            // Shifts the ordered extreme range by the origin's value, then samples the curve where
            // the current value sits. Example: extremes (1, -1) and origin 0.2 give range
            // -0.8..1.2, so a current value of 0.2 remaps to 0.5.
            var diffVal = mBoneOriDatas[bone.name].GetTransfromValue(type);
            float min = Mathf.Min(extreValue.x, extreValue.y);
            float max = Mathf.Max(extreValue.x, extreValue.y);
            min += diffVal;
            max += diffVal;
            return linkedBone.GetCurve(dir).Evaluate(RemapTo01(localValue, min, max));
        }

     
        /// <summary>
        /// Clamps to 0 at or below min and 1 at or above max, so equal bounds never reach the
        /// division. Example: 0.25 in -1..1 gives 0.625.
        /// </summary>
        private float RemapTo01(float value, float min, float max)
        {
            if (value <= min) return 0;
            if (value >= max) return 1;
            return (value - min) / (max - min);
        }

        private void SetLinkedBonesTrans(LinkedBone linkedBone,EModifyDirection dir, BoneHandlePoint h,float delta)
        {
            EModifyType type = linkedBone.GetModifyType(dir);
            // A linked bone with no modify type for this direction is skipped.
            if (type != EModifyType.None)
            {
                BoneTransform(linkedBone.Name.ToStr(), type,dir,  h, delta);
            }
        }

        private void BoneTransform(string name,EModifyType type,EModifyDirection dir, BoneHandlePoint h, float delta)
        {
            // Bones missing either current or origin data are skipped without a message.
            if (mBoneTranDatas.ContainsKey(name) && mBoneOriDatas.ContainsKey(name))
            {
                // The handler writes the new value into the Transform and into args.BoneData.
                mBoneTranArgs.SetParams(mBoneTranDatas[name], mBoneOriDatas[name], h, delta);
                mTransStrategy.SetBoneTransform(type, mBoneTranArgs);
            }
        }

        /// <summary>
        /// Returns the Transforms of one module's bones in data order; every bone name there must
        /// be in mBonesTran.
        /// </summary>
        public Transform[] GetHeadPartBones(EModuleDataType part)
        {
            var result = new List<Transform>();
            foreach (BoneData item in mDataGroup[part])
            {
               result.Add(mBonesTran[item.Name]);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Output arrays are parallel: index i of pointPos, boneDatas and handlePoints describes
        /// the same handle point. Positions are Camera.main screen pixels from WorldToScreenPoint,
        /// with z as distance in front of the camera. Also sets the current module and snapshots
        /// all its bones, so a later ResumeAvatarState returns to this state.
        /// </summary>
        public void GetBonesScreenPos(EModuleDataType dataType, out Vector3[] pointPos, out BoneData[] boneDatas, out BoneHandlePoint[] handlePoints)
        {
            var vec = new List<Vector3>();
            var datas = new List<BoneData>();
            mCurrentDataType = dataType;
            var module = mDataGroup[mCurrentDataType];
            var cam = Camera.main;
            Vector3 pos;
            var moduleHandlePoint = mHandlePointSet[dataType];
            // A flagged module yields empty outputs and no snapshot, though the current module has
            // already been switched.
            if (mErrorModuleData.Equals(moduleHandlePoint.ModuleType))
            {
                DebugHelper.LogError("存在名称为NONE的HandlePoint");
                handlePoints = new BoneHandlePoint[0];
                boneDatas = datas.ToArray();
                pointPos = vec.ToArray();
                return;
            }
            for (int i = 0; i < moduleHandlePoint.HandlePoints.Count; i++)
            {
                var info = moduleHandlePoint.HandlePoints[i];
                pos = mBonesTran[info.Name.ToStr()].position;
                datas.Add(mBoneTranDatas[info.Name.ToStr()]);
                pos = cam.WorldToScreenPoint(pos);
                vec.Add(pos);
            }

            foreach (BoneData item in module)
            {
                CacheBoneData(mBoneTranDatas[item.Name]);
            }

            boneDatas = datas.ToArray();
            pointPos = vec.ToArray();
            handlePoints = moduleHandlePoint.HandlePoints.ToArray();
        }

        /// <summary>
        /// Unlike the other overload, this one only logs for a flagged module and carries on. It
        /// lists only points with IsNeedBone, and a duplicate point name would make Dictionary.Add
        /// throw.
        /// </summary>
        public void GetBonesScreenPos(EModuleDataType dataType, out Dictionary<string, BoneHandlePoint> pointInfo, out List<KeyValuePair<string, float>> boneInfo)
        {
            pointInfo = new Dictionary<string, BoneHandlePoint>();
            boneInfo = new List<KeyValuePair<string, float>>();
            mCurrentDataType = dataType;
            var module = mDataGroup[mCurrentDataType];
            var cam = Camera.main;
            var moduleHandlePoint = mHandlePointSet[dataType];
            if (mErrorModuleData.Equals(moduleHandlePoint.ModuleType))
            {
                DebugHelper.LogError("存在名称为NONE的HandlePoint");
            }
            for (int i = 0; i < moduleHandlePoint.HandlePoints.Count; i++)
            {
                var info = moduleHandlePoint.HandlePoints[i];
                if (info.IsNeedBone)
                {
                    pointInfo.Add(info.Name.ToStr(), info);

                    // Indexes 0..3 cover all four functions, so str is never null here; only
                    // functions with a non-empty name get an entry.
                    for (int j = 0; j < 4; j++)
                    {
                        var str = GetHandlePointFuncTypeStr(j);
                        if (str != null)
                        {
                            Enum.TryParse(str, out EHandlePointFuncType type);
                            if (!string.IsNullOrEmpty(info.GetFuncName(type)))
                            {
                                // Key is the point name, '#', and the function name; a point named
                                // A with an FY function gives "A#FY".
                                var key = info.Name.ToStr() + "#" + str;
                                var value = new KeyValuePair<string, float>(key, GetSliderValue(type, info));
                                boneInfo.Add(value);
                            }
                        }
                    }

                }
            }

            // Snapshot of the whole module for ResumeAvatarState.
            foreach (BoneData item in module)
            {
                CacheBoneData(mBoneTranDatas[item.Name]);
            }
        }

        /// <summary>
        /// Maps 0..3 to FX, FY, SX, SY by name; any other index gives null.
        /// </summary>
        public string GetHandlePointFuncTypeStr(int index)
        {
            switch (index)
            {
                case 0:
                    return EHandlePointFuncType.FX.ToString();
                case 1:
                    return EHandlePointFuncType.FY.ToString();
                case 2:
                    return EHandlePointFuncType.SX.ToString();
                case 3:
                    return EHandlePointFuncType.SY.ToString();
                default:
                    return null;
            }
        }

        public EModifyDirection GetDir(EHandlePointFuncType type)
        {
            switch (type)
            {
                case EHandlePointFuncType.FX:
                    return EModifyDirection.FrontX;
                case EHandlePointFuncType.FY:
                    return EModifyDirection.FrontY;
                case EHandlePointFuncType.SX:
                    return EModifyDirection.SideX;
                case EHandlePointFuncType.SY:
                    return EModifyDirection.SideY;
            }

            // Any other value falls back to FrontX.
            return EModifyDirection.FrontX;
        }

        /// <summary>
        /// Returns the stored slider value for the function, or 0 for any other type.
        /// </summary>
        public float GetSliderValue(EHandlePointFuncType type, BoneHandlePoint point)
        {
            var boneName = point.Name.ToStr();

            switch (type)
            {
                case EHandlePointFuncType.FX:
                    return point.FXVal;
                case EHandlePointFuncType.FY:
                    return point.FYVal;
                case EHandlePointFuncType.SX:
                    return point.SXVal;
                case EHandlePointFuncType.SY:
                    return point.SYVal;
            }

            return 0f;
        }

        /// <summary>
        /// An exact 0 is replaced with half the range width. Example: val (-1, 3) gives 2; any
        /// non-zero curVal is returned unchanged.
        /// </summary>
        public float GetValue( float curVal,  Vector2 val)
        {
            if (curVal == 0)
            {
                curVal = (val.y - val.x) / 2.0f;
            }

            return curVal;
        }

        /// <summary>
        /// Copies only position, rotation and scale; the entry must already exist from
        /// InitBoneDatas.
        /// </summary>
        private void CacheBoneData(BoneData boneData)
        {
            var cacheData = mBoneCacheData[boneData.Name];
            cacheData.LocalPosition = boneData.LocalPosition;
            cacheData.LocalRotation = boneData.LocalRotation;
            cacheData.LocalScale = boneData.LocalScale;
            mBoneCacheData[boneData.Name] = cacheData;
        }

        /// <summary>
        /// Restores the module picked by the last GetBonesScreenPos from the snapshot, writing both
        /// the Transforms and mBoneTranDatas. Refused for a module flagged as having a None-named
        /// point.
        /// </summary>
        public void ResumeAvatarState()
        {
            if (mErrorModuleData.Equals(mCurrentDataType))
            {
                DebugHelper.LogError("存在名称为NONE的HandlePoint,已阻止状态恢复");
                return;
            }

            foreach (BoneData item in mDataGroup[mCurrentDataType])
            {
                var name = item.Name;
                var cacheData = mBoneCacheData[name];
                var bone = cacheData.Bone;
                bone.localPosition = cacheData.LocalPosition.ToVec3();
                bone.localRotation = Quaternion.Euler(cacheData.LocalRotation.ToVec3());
                bone.localScale = cacheData.LocalScale.ToVec3();
                mBoneTranDatas[name].CopyFrom(cacheData);
            }
        }


        /// <summary>
        /// Rebuilds the name map and the current and snapshot data from scratch. mBoneOriDatas and
        /// the handle points are kept, and mBoneCacheData is overwritten per bone but not cleared.
        /// Saved slider values are applied only when pointInfoList has entries.
        /// </summary>
        public void ResumeAvatarToLocalData(Transform[] bones, BoneDataSet boneDataGroup,Dictionary<string,List<PointInfo>> pointInfoList = null)
        {
            mDataGroup = boneDataGroup;
            mBoneTranDatas.Clear();
            mBonesTran.Clear();
            InitBonesTran(bones);
            InitBoneDatas();
            if (pointInfoList != null && pointInfoList.Count > 0 && mBoneHandlePoints != null)
            {
                var boneInfoEnum = pointInfoList.GetEnumerator();
                // Dictionary enumeration order is not defined, so the first key is whichever comes
                // out first. An empty first key resets every handle value to zero and ignores the
                // rest of the list.
                boneInfoEnum.MoveNext();
                var curBoneName = boneInfoEnum.Current.Key;
                if (!string.IsNullOrEmpty(curBoneName))
                {
                    ResumBoneHandlePoint(curBoneName, pointInfoList);
                    while (boneInfoEnum.MoveNext())
                    {
                        curBoneName = boneInfoEnum.Current.Key;
                        ResumBoneHandlePoint(curBoneName, pointInfoList);
                    }
                }
                else
                {
                    ResumHandlerPointToDefault();
                }
            }
        }

        /// <summary>
        /// Names without a handle point are ignored; functions not listed keep their values.
        /// </summary>
        private void ResumBoneHandlePoint(string boneName, Dictionary<string, List<PointInfo>> pointInfoList)
        {
            if (mBoneHandlePoints.ContainsKey(boneName))
            {
                mBoneHandlePoints[boneName] = InitHandlePointInfo(boneName, mBoneHandlePoints[boneName], pointInfoList);
            }
        }

        /// <summary>
        /// Zeroing through the indexer changes the handle objects, not the dictionary, so doing it
        /// while enumerating is allowed.
        /// </summary>
        private void ResumHandlerPointToDefault()
        {
            if (mBoneHandlePoints != null)
            {
                var boneInfoEnum = mBoneHandlePoints.GetEnumerator();
                while (boneInfoEnum.MoveNext())
                {
                    var boneName = boneInfoEnum.Current.Key;
                    mBoneHandlePoints[boneName].FXVal = 0f;
                    mBoneHandlePoints[boneName].FYVal = 0f;
                    mBoneHandlePoints[boneName].SXVal = 0f;
                    mBoneHandlePoints[boneName].SYVal = 0f;
                }
            }
        }

        /// <summary>
        /// Updates the current data at once and tweens the Transforms toward it over 0.15 s with
        /// DOTween (position, scale, Euler rotation). Every bone name must be in both maps; the
        /// snapshot is not touched.
        /// </summary>
        public void ReplaceModuleWithTween(PFBaseData moduleData)
        {
            if (moduleData == null)
            {
                DebugHelper.LogError("module data is null");
                return;
            }


            foreach (BoneData item in moduleData)
            {
                mBoneTranDatas[item.Name].CopyFrom(item);
                var tr = mBonesTran[item.Name];

                tr.DOLocalMove(item.LocalPosition.ToVec3(), 0.15f);
                tr.DOScale(item.LocalScale.ToVec3(), 0.15f);
                tr.DOLocalRotate(item.LocalRotation.ToVec3(), 0.15f);
            }
        }

        /// <summary>
        /// Same as the tweened version, but sets the Transforms immediately.
        /// </summary>
        public void ReplaceModuleWithoutTween(PFBaseData moduleData)
        {
            if (moduleData == null)
            {
                DebugHelper.LogError("module data is null");
                return;
            }
            foreach (BoneData item in moduleData)
            {
                mBoneTranDatas[item.Name].CopyFrom(item);
                Transform bone = mBonesTran[item.Name];
                bone.localPosition = item.LocalPosition.ToVec3();
                bone.localRotation = Quaternion.Euler(item.LocalRotation.ToVec3());
                bone.localScale = item.LocalScale.ToVec3();
            }
        }

        /// <summary>
        /// none means no module is flagged; InitHandlePointData sets it.
        /// </summary>
        private EModuleDataType mErrorModuleData = EModuleDataType.none;

        /// <summary>
        /// Set by InitHandlePointData and indexed by module type in both GetBonesScreenPos
        /// overloads.
        /// </summary>
        private HandlePointSet mHandlePointSet;
    }
}
