/// <summary>
/// Base of every event raised through EventManager. Listeners of EventID get it as well as the
/// listeners of its type.
/// </summary>
public class AvatarEvent
{
    public eSimpleEventID EventID = eSimpleEventID.None;

    public AvatarEvent Clone()
    {
        return (AvatarEvent)MemberwiseClone();
    }
}

/// <summary>
/// Ids of the events raised without their own event type.
/// </summary>
public enum eSimpleEventID
{
    None = 0,
    AR_ApplicationPause,
    AR_ApplicationResume,
    AvatarDress_Additive,
    AvatarDress_LoadedOver,
    AvatarDress_Over,
    AvatarDress_RegisterComplete,
    GameEnd,
    GameStart,
    MusicControlMiniCrop,
    PitchFace_CloseCustomFunc,
    PitchFace_DragPoint,
    PitchFace_OnResumData,
    PitchFace_OnSaveData,
    PitchFace_RedoDrag,
    PitchFace_SaveClick,
    PitchFace_UndoDrag,
    PitchFace_UpdatePointPos,
    RecorderBeginToCommitFrame,
    RecorderBeginToMoveRecordIndex,
    RecorderChangeState,
    RecorderEndToMoveRecordIndex,
    RecorderRemixFinish,
    RecorderRemixOnFinish,
    StopCameraRecord,
    TaskQueue_NativeMsgMgr,
    TaskQueue_SwitchScene,
    UserInfo_AccountChange,
    Video_CloseVideoWindow,
}

/// <summary>
/// Ids of the events whose handlers are Lua functions.
/// </summary>
public enum LuaEventID
{
    None = 0,
    DressOverEvent,
    NetConnectionStatusChange,
}
