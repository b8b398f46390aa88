/*
 * Turns avatar heads toward tracked pitch, yaw and roll angles on every update while avatar mode
 * is on. OnUpdate first processes the local user's expression, then polls the expression scene for
 * other users' data. It merges everyone's angles into three dictionaries keyed by uid string. For
 * each uid that has an avatar mesh it schedules one ExpressionJob, chained after the previous one,
 * and that job rotates only the entity whose AvatarIDValue carries that mesh's instance ID. A
 * 30-frame timer clears both trackers' IsAllChange flags after a full change is seen.
 */
using AvatarProject;
using System;
using System.Collections.Generic;
using Unity.Burst;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// 表情旋转
/// </summary>
public class JobExpression : JobComponentSystem
{
    private MyAvatarExpression mMyAvatarExpression = new MyAvatarExpression();
    private OtherPlayerAvatarExpression mOtherPlayerAvatarExpression = new OtherPlayerAvatarExpression();
    private Dictionary<string, Vector3> mAvatarHandDefaults = new Dictionary<string, Vector3>();

    private int getMyAvatarExp = 1;
    private int myAvatarRotation = 1;
    private int curTime = 0;

    /// <summary>
    /// Last known angles per uid. Entries are overwritten on each update and never removed in this
    /// class, so a uid keeps being rotated once it has been seen.
    /// </summary>
    private Dictionary<string, float> allpitchs = new Dictionary<string, float>();
    private Dictionary<string, float> allyaws = new Dictionary<string, float>();
    private Dictionary<string, float> allrolls = new Dictionary<string, float>();

    /// <summary>
    /// 这个变量用来区分是否是第一次变换，第一次变换的时候，所有Avatar的表情都需要拍平
    /// </summary>
    private bool mIsFirstChange = true;

    //单元更新
    private void AddOtherExp(Dictionary<string, float> allpitchs, Dictionary<string, float> allyaws, Dictionary<string, float> allrolls)
    {
        if (!AvatarManager.Manager<AvatarProject.SceneManager>().GetPanel<AvatarProject.ExpressionScene>().IsNeedOtherUserToMove)
        {
            return;
        }

        int index = 0;
        int min = 3;
        // At most three records are pulled per update. A false return from GetExpressionData skips
        // that slot, and a later record for the same uid overwrites the earlier angles.
        while (index < min)
        {
            index ++;
            string uidStr = string.Empty;
            float pitch = 0;
            float yaw = 0;
            float roll = 0;

            Dictionary<int, int> expDatas = new Dictionary<int, int>();
            if (AvatarManager.Manager<AvatarProject.SceneManager>().GetPanel<AvatarProject.ExpressionScene>().GetExpressionData(ref uidStr, ref expDatas, ref pitch, ref yaw, ref roll))
            {
                AddToDictionary(allpitchs, uidStr, pitch);
                AddToDictionary(allyaws, uidStr, yaw);
                AddToDictionary(allrolls, uidStr, roll);
                mOtherPlayerAvatarExpression.AddExpressions(uidStr, expDatas);
                mOtherPlayerAvatarExpression.ProcessPlayerAvatar(uidStr);
            }
        }
    }

    private void AddToDictionary(Dictionary<string, float> dic, string key, float value)
    {
        if (dic.ContainsKey(key))
        {
            dic[key] = value;
            return;
        }

        dic.Add(key, value);
    }

    /// <summary>
    /// The local user's angles are added after the other users', so they win if another record
    /// carries the same uid.
    /// </summary>
    private void AddMyExp(Dictionary<string, float> allpitchs, Dictionary<string, float> allyaws, Dictionary<string, float> allrolls)
    {
        var myUid = MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString();
        AddToDictionary(allpitchs, myUid, mMyAvatarExpression.MyCurrentPitch);
        AddToDictionary(allyaws, myUid, mMyAvatarExpression.MyCurrentYaw);
        AddToDictionary(allrolls, myUid, mMyAvatarExpression.MyCurrentRoll);
    }

    private void AddAvatarHandDefault(string str, Vector3 vec)
    {
        if (!mAvatarHandDefaults.ContainsKey(str))
        {
            mAvatarHandDefaults.Add(str, vec);
            return;
        }
        mAvatarHandDefaults[str] = vec;
    }

    protected override JobHandle OnUpdate(JobHandle inputDeps)
    {
        if (!AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarMode)
        {
            return inputDeps;
        }
        // The local uid's ProcessPlayerAvatar runs before AddMyExp reads MyCurrentPitch,
        // MyCurrentYaw and MyCurrentRoll.
        MyAvatarExp();

        curTime = 0;
        if (allpitchs == null)
            allpitchs = new Dictionary<string, float>();
        if (allyaws == null)
            allyaws = new Dictionary<string, float>();
        if (allrolls == null)
            allrolls = new Dictionary<string, float>();

        AddOtherExp(allpitchs, allyaws, allrolls);
        AddMyExp(allpitchs, allyaws, allrolls);

        // Sized for every uid, though only uids with a mesh take a slot. Slots fill from 0, so
        // jobHandles[i - 1] is always the job scheduled just before.
        JobHandle[] jobHandles = new JobHandle[allpitchs.Count];

        Dictionary<string, float>.Enumerator r = allpitchs.GetEnumerator();
        int avatarSum = allpitchs.Count;
        // With head rotation switched off, the angles are still collected but no job is scheduled.
        if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation)
        {
            int i = 0;
            JobHandle curjobHandle = inputDeps;
            while (r.MoveNext())
            {
                if (AvatarManager.Manager<AvatarCreater>().mAvatarMeshs.ContainsKey(r.Current.Key))
                {
                    ExpressionJob mExpressionRotateAndChange = new ExpressionJob()
                    {
                        pitch = r.Current.Value,
                        yaw = allyaws[r.Current.Key],
                        roll = allrolls[r.Current.Key],
                        mInstanceID = AvatarManager.Manager<AvatarCreater>().mAvatarMeshs[r.Current.Key].GetInstanceID(),
                    };
                    // Each job depends on the one before it and the first on inputDeps, so the
                    // jobs run in sequence and the last handle covers all of them. With meshed
                    // uids A and B, A waits on inputDeps, B waits on A, and B's handle is
                    // returned.
                    if (i == 0)
                    {
                        curjobHandle = mExpressionRotateAndChange.Schedule(this, inputDeps);
                    }
                    else
                    {
                        curjobHandle = mExpressionRotateAndChange.Schedule(this, jobHandles[i - 1]);
                    }

                    jobHandles[i] = curjobHandle;
                    i++;
                }
            }

            // Returns inputDeps when no uid has a mesh.
            return curjobHandle;
        }
        return inputDeps;

    }

    #region  变形系数获取
    /// <summary>
    /// 自已Avatar的变形系数
    /// </summary>
    private void MyAvatarExp()
    {
        mMyAvatarExpression.ProcessPlayerAvatar(MonoSingleton<AvatarManager>.instance.UserInfo.uid.ToString());

        // A full change on either tracker starts one 30-frame timer, and mHasWaitTimeToChange
        // keeps it from restarting while it waits. RemoveTimer drops any timer already registered
        // with this handler before the new one is added.
        if ((mMyAvatarExpression.IsAllChange || mOtherPlayerAvatarExpression.IsAllChange) && !mHasWaitTimeToChange)
        {
            mHasWaitTimeToChange = true;
            AvatarManager.Manager<TimerManager>().RemoveTimer(OnFrameUpToSetAllChangeStatus);
            AvatarManager.Manager<TimerManager>().AddFramer(30, 1, OnFrameUpToSetAllChangeStatus);
        }
    }
    private bool mHasWaitTimeToChange = false;
    /// <summary>
    /// Fires once, clears the wait flag so the next full change can start a new timer, then resets
    /// both IsAllChange flags.
    /// </summary>
    private void OnFrameUpToSetAllChangeStatus(int seq)
    {
        AvatarManager.Manager<TimerManager>().RemoveTimer(OnFrameUpToSetAllChangeStatus);
        mHasWaitTimeToChange = false;
        ResetAllChange();
    }

    /// <summary>
    /// 这个函数需要30帧后才能调用，确保表情的变形系数经过30帧已经完全渐变结束，
    /// 不过下一次变形过程开始了 不需要等待30帧了
    /// </summary>

    private void ResetAllChange()
    {
        mMyAvatarExpression.IsAllChange = false;
        mOtherPlayerAvatarExpression.IsAllChange = false;
    }

    /// <summary>
    /// isAllChange为true 重置所有avatar的表情组件，解决重进模型不复位问题
    /// 即当第一次Avatar模型创建的时候，强制从当前状态变形到全默认状态一次(与之前的参数重置为1相比较，
    /// 如果重置为一，那么从模型出来变形到1是有一个动画的变形过程)
    /// </summary>
    /// <param name="isAllChange"></param>
    private void ModelMeshChange(bool isAllChange = false)
    {
        // Calls SetMeshChange for every uid that has a mesh. Once as many meshes exist as
        // mCreateAvatarNum, mIsFirstChange is cleared.
        if (isAllChange)
        {
            var enumerator = AvatarManager.Manager<AvatarCreater>().mAvatarMeshs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AvatarManager.Manager<AvatarCreater>().SetMeshChange(enumerator.Current.Key);
            }
        }

        if (AvatarManager.Manager<AvatarCreater>().mAvatarMeshs.Count >= AvatarManager.Manager<AvatarCreater>().mCreateAvatarNum)
        {
            mIsFirstChange = false;
        }
    }
    #endregion

    //表情旋转动画
    [BurstCompile]
    public struct ExpressionJob : IJobProcessComponentData<Rotation, AvatarIDValue>
    {
        public float pitch;//俯仰角
        public float yaw;//偏航角
        public float roll;//翻滚角
        public int mInstanceID;
        /// <summary>
        /// Runs for every entity that has Rotation and AvatarIDValue, but entities of other avatars
        /// return at once, so one job changes only one head.
        /// </summary>
        public void Execute(ref Rotation headRotation, ref AvatarIDValue avatarID)
        {
            if (avatarID.mInstanceID != mInstanceID)
                return;

            Vector3 v3 = Vector3.zero;
            Quaternion mStartRotation = Quaternion.identity;
            // When all three angles are within 0.1 degrees, this counts as no tracking and the
            // head goes to the rest pose (0, 90, -90); if any one is larger, the offset formula is
            // used.
            if (Math.Abs(roll) > 0.1f || Math.Abs(yaw) > 0.1f || Math.Abs(pitch) > 0.1f)
            {
                v3 = Vector3.zero;//z左右摇头的角度
                // The tracked angles are offset by the rest pose, e.g. roll 10, yaw 0, pitch 5
                // gives (-10, 90, -95).
                v3.x = -1 * roll;
                v3.y = yaw + 90f;
                v3.z = -1 * (pitch + 90f);
            }
            else
            {
                v3 = Vector3.zero;
                v3.x = 0f;
                v3.y = 90f;
                v3.z = -90f;
            }

            mStartRotation = Quaternion.Euler(v3);
            // Moves halfway to the target on each update instead of snapping; with a steady
            // target, one eighth of the starting difference remains after three updates.
            headRotation.Value = Quaternion.Slerp(headRotation.Value, mStartRotation, 0.5f);
        }
    }
}
