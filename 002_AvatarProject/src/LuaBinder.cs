/*
 * Makes C# types and enums reachable from Lua by name. Bind first registers into the global table,
 * then opens nested BeginModule/EndModule pairs that mirror namespaces and outer classes, so each
 * pair must stay balanced and in order. BindEnum handles enums registered by reflection here
 * instead of by a wrap class: each name becomes a read-only value, plus an IntToEnum converter.
 * The time spent binding is logged at the end.
 */
using System;
using LuaInterface;

/// <summary>
/// Binds every generated wrap into a Lua state. Classes land in module tables named after their
/// namespaces (cn.rongcloud.sdk.RCEvent, AvatarProject.SceneManager ...); nested types inside
/// their outer class's table (AvatarProject.SceneData.ESceneName).
/// </summary>
public static class LuaBinder
{
    /// <summary>
    /// LuaClient.InitLua calls this once, after the state has started and DelegateFactory has been
    /// set up.
    /// </summary>
    public static void Bind(LuaState L)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        // A null name opens the global table, and the last EndModule closes it. Dropping any
        // EndModule in between would push every later module one level deeper.
        L.BeginModule(null);
        AnimComponentWrap.Register(L);
        AttributeHandler_BaseSceneWrap.Register(L);
        MonoSingleton_AvatarManagerWrap.Register(L);
        AvatarManagerWrap.Register(L);
        EmojiManagerWrap.Register(L);
        EventManagerWrap.Register(L);
        LuaMonoBehaviourWrap.Register(L);
        LuaNetWorkProxyWrap.Register(L);
        MeshHelperWrap.Register(L);
        NativeToolWrap.Register(L);
        PhysicsHelperWrap.Register(L);
        PlayerControllerWrap.Register(L);
        SceneParamWrap.Register(L);
        SurpriseBoxSOConfigWrap.Register(L);
        SurpriseBoxSOWrap.Register(L);
        UserInfoMatWrap.Register(L);
        sAvatarWrap.Register(L);
        BindEnum(L, typeof(eSimpleEventID));
        BindEnum(L, typeof(LuaEventID));
        BindEnum(L, typeof(EConnectionType));
        BindEnum(L, typeof(EAvatarType));
        BindEnum(L, typeof(DressType));
        BindEnum(L, typeof(MoveToTargetPosState));
        L.BeginModule("AvatarProject");
        AvatarProject_AndroidPayCallbackWrap.Register(L);
        AvatarProject_NativeMsgManagerWrap.Register(L);
        AvatarProject_PanelInfoWrap.Register(L);
        AvatarProject_S2CCommonDataWrap.Register(L);
        AvatarProject_PersonInfoS2CDataWrap.Register(L);
        AvatarProject_RotateAvatarWrap.Register(L);
        AvatarProject_SceneDataWrap.Register(L);
        AvatarProject_SceneManagerWrap.Register(L);
        BindEnum(L, typeof(AvatarProject.EAnalysisPlatform));
        // This module is opened inside AvatarProject, so Lua reaches ESceneName as
        // AvatarProject.SceneData.ESceneName.
        L.BeginModule("SceneData");
        AvatarProject_SceneData_ESceneNameWrap.Register(L);
        BindEnum(L, typeof(AvatarProject.SceneData.SceneMode));
        L.EndModule();
        L.BeginModule("SurpriseBoxScene");
        AvatarProject_SurpriseBoxScene_SurpriseBoxSceneParamWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("BumperCar");
        BumperCar_GameConfigManagerWrap.Register(L);
        BumperCar_JoystickModuleWrap.Register(L);
        BindEnum(L, typeof(BumperCar.EGameDuringType));
        BindEnum(L, typeof(BumperCar.EGameLoadState));
        BindEnum(L, typeof(BumperCar.EGameModeType));
        BindEnum(L, typeof(BumperCar.EGameQuitState));
        L.EndModule();
        L.BeginModule("CyviRio");
        CyviRio_GameAnalysisWrap.Register(L);
        CyviRio_GameAysDataWrap.Register(L);
        CyviRio_Game_LoadingBegin_EventWrap.Register(L);
        CyviRio_Game_LoadingOver_EventWrap.Register(L);
        CyviRio_Game_Lunch_EventWrap.Register(L);
        CyviRio_Game_MatchBegin_EventWrap.Register(L);
        CyviRio_Game_MatchOver_EventWrap.Register(L);
        CyviRio_Game_PlayBtnClick_EventWrap.Register(L);
        CyviRio_Game_Quit_EventWrap.Register(L);
        L.EndModule();
        L.BeginModule("FairyGUI");
        FairyGUI_AlignTypeWrap.Register(L);
        L.BeginModule("GLoader");
        FairyGUI_GLoader_GradientTypeWrap.Register(L);
        L.EndModule();
        L.EndModule();
        // These three nested modules build cn.rongcloud.sdk. The three EndModule calls after the
        // enums close them in reverse order.
        L.BeginModule("cn");
        L.BeginModule("rongcloud");
        L.BeginModule("sdk");
        cn_rongcloud_sdk_RCEventWrap.Register(L);
        cn_rongcloud_sdk_RongCloudWrap.Register(L);
        BindEnum(L, typeof(cn.rongcloud.sdk.ConversationType));
        BindEnum(L, typeof(cn.rongcloud.sdk.ReceivedStatus));
        BindEnum(L, typeof(cn.rongcloud.sdk.SentStatus));
        BindEnum(L, typeof(cn.rongcloud.sdk.GetMessageDirection));
        BindEnum(L, typeof(cn.rongcloud.sdk.TimestampOrder));
        BindEnum(L, typeof(cn.rongcloud.sdk.ChatRoomMemberOrder));
        BindEnum(L, typeof(cn.rongcloud.sdk.CSEvaSolveStatus));
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
        // Only timing is logged here; nothing depends on the figure.
        UnityEngine.Debug.Log("Register lua type cost time: " + watch.Elapsed.TotalSeconds);
    }

    /// <summary>
    /// Enums the wraps take or give but that have no wrap of their own, bound the way the
    /// generated enum wraps do it (a read-only value per name and IntToEnum), so Lua can name them.
    /// </summary>
    static void BindEnum(LuaState L, Type type)
    {
        // Everything registered until EndEnum goes into this enum's table.
        L.BeginEnum(type);
        foreach (string name in Enum.GetNames(type))
        {
            // value is declared inside the loop, so each getter closure captures its own boxed
            // member and every read pushes that same value.
            object value = Enum.Parse(type, name);
            // The setter is null, so Lua cannot assign to these names.
            L.RegVar(name, ptr =>
            {
                ToLua.Push(ptr, value);
                return 1;
            }, null);
        }
        // Enum.ToObject also takes numbers that match no member, so IntToEnum(99) gives an unnamed
        // value rather than an error.
        L.RegFunction("IntToEnum", ptr =>
        {
            try
            {
                // luaL_checknumber raises a Lua error when argument 1 is not a number. The int
                // cast drops any fraction, so 2.7 becomes 2.
                int arg0 = (int)LuaDLL.luaL_checknumber(ptr, 1);
                ToLua.Push(ptr, Enum.ToObject(type, arg0));
                return 1;
            }
            catch (Exception e)
            {
                // Any exception is handed to tolua's error path, so it surfaces as a Lua error
                // instead of going past the native call.
                return LuaDLL.toluaL_exception(ptr, e);
            }
        });
        L.EndEnum();
    }
}
