using System;
using LuaInterface;

/// <summary>
/// Binds every generated wrap into a Lua state. Classes land in module tables named after their
/// namespaces (cn.rongcloud.sdk.RCEvent, AvatarProject.SceneManager ...); nested types inside
/// their outer class's table (AvatarProject.SceneData.ESceneName).
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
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
        L.BeginModule("AvatarProject");
        AvatarProject_AndroidPayCallbackWrap.Register(L);
        AvatarProject_NativeMsgManagerWrap.Register(L);
        AvatarProject_PanelInfoWrap.Register(L);
        AvatarProject_S2CCommonDataWrap.Register(L);
        AvatarProject_PersonInfoS2CDataWrap.Register(L);
        AvatarProject_RotateAvatarWrap.Register(L);
        AvatarProject_SceneDataWrap.Register(L);
        AvatarProject_SceneManagerWrap.Register(L);
        L.BeginModule("SceneData");
        AvatarProject_SceneData_ESceneNameWrap.Register(L);
        L.EndModule();
        L.BeginModule("SurpriseBoxScene");
        AvatarProject_SurpriseBoxScene_SurpriseBoxSceneParamWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("BumperCar");
        BumperCar_GameConfigManagerWrap.Register(L);
        BumperCar_JoystickModuleWrap.Register(L);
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
        L.BeginModule("cn");
        L.BeginModule("rongcloud");
        L.BeginModule("sdk");
        cn_rongcloud_sdk_RCEventWrap.Register(L);
        cn_rongcloud_sdk_RongCloudWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.EndModule();
        L.EndModule();
        UnityEngine.Debug.Log("Register lua type cost time: " + watch.Elapsed.TotalSeconds);
    }
}
