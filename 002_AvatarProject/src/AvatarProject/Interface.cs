/*
 * Contracts for setting bone transforms, the AR world lifecycle, a finite state machine, input,
 * media recording and pay callbacks, and texture info building.
 */
namespace AvatarProject
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public interface ISetBoneTransform
    {
        void SetBoneTransform(SetBoneTransParams args);
        void ResetBoneTransform(BoneData data, BoneData origin);
    }

    public interface IARWorld
    {
        void ManualAwake(bool isFromNative);
        void Dispose();
    }

    /// <summary>
    /// Each state lookup, start and change comes in two forms: one takes an instance and one is
    /// generic over an FSMState subtype.
    /// </summary>
    public interface IFSMSystem
    {
        int StateCount { get; }
        string Name { get; }
        bool IsRunning { get; }
        FSMState CurrentState { get; }
        string CurrentStateName { get; }
        void Update();
        void Destroy();
        void Start(FSMState state);
        void Start<T>() where T : FSMState;
        bool IsStateExist(FSMState state);
        bool IsStateExist<T>() where T : FSMState;
        FSMState GetState(string name);
        T GetState<T>() where T : FSMState;
        void ChangeState(FSMState state);
        void ChangeState<T>() where T : FSMState;
    }

    /// <summary>
    /// Holds a settable OnInputFinish delegate alongside the onInputFinish method; their names
    /// differ only in case.
    /// </summary>
    public interface IInputCallback
    {
        Action<string> OnInputFinish { get; set; }
        void onInputFinish(string inputString);
    }

    public interface IMediaRecordCallback
    {
        void stateChanged(int state);
        void nextFrame();
    }

    public interface IPayCallBack
    {
        void onResult(int state);
    }

    public interface ITexInfoBuilder
    {
        TextureInfoDataList GetDataSet();
    }

    /// <summary>
    /// Takes a flag named isMicro that reports a role voice state change.
    /// </summary>
    public delegate void OnRoleVoiceStateChange(bool isMicro);
}
