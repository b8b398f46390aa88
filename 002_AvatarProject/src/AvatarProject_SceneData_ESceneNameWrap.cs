/*
 * Publishes the SceneData.ESceneName enum to Lua as a read-only table of named entries, plus an
 * IntToEnum converter from plain numbers. Each entry is backed by a getter that pushes its
 * matching enum value. Register must run on a LuaState before scripts touch the enum. It opens the
 * enum table, adds every entry and the converter, closes it, and only then installs the Check and
 * Push hooks that tolua's generic marshalling uses for ESceneName. Every getter and IntToEnum
 * follows the Lua C function convention of returning how many results it left on the stack, which
 * is always one here.
 */
using System;
using LuaInterface;

public class AvatarProject_SceneData_ESceneNameWrap
{
	/// <summary>
	/// The strings given to RegVar are the Lua-side keys, so scripts read entries such as
	/// ESceneName.MainScene. Each key is tied to its getter only by the delegate passed here. A C#
	/// enum member with no RegVar line cannot be reached by name from Lua, though IntToEnum still
	/// yields it. Removing a member that a getter below references stops this file from compiling.
	/// </summary>
	public static void Register(LuaState L)
	{
		// BeginEnum and EndEnum bracket the registrations, and every RegVar and RegFunction
		// between them lands in this enum's table.
		L.BeginEnum(typeof(AvatarProject.SceneData.ESceneName));
		// Passing null as the setter leaves each entry with only a getter, so Lua can read these
		// values but not assign them.
		L.RegVar("None", new LuaCSFunction(get_None), null);
		L.RegVar("LoadingScene", new LuaCSFunction(get_LoadingScene), null);
		L.RegVar("AppLoginScene", new LuaCSFunction(get_AppLoginScene), null);
		L.RegVar("MainScene", new LuaCSFunction(get_MainScene), null);
		L.RegVar("MapScene", new LuaCSFunction(get_MapScene), null);
		L.RegVar("PersonAgeScene", new LuaCSFunction(get_PersonAgeScene), null);
		L.RegVar("CommonScene", new LuaCSFunction(get_CommonScene), null);
		L.RegVar("CreateAvatarScene", new LuaCSFunction(get_CreateAvatarScene), null);
		L.RegVar("FaceChangeScene", new LuaCSFunction(get_FaceChangeScene), null);
		L.RegVar("AutoPitchFaceScene", new LuaCSFunction(get_AutoPitchFaceScene), null);
		L.RegVar("AvatarChangeDress", new LuaCSFunction(get_AvatarChangeDress), null);
		L.RegVar("EmoticonScene", new LuaCSFunction(get_EmoticonScene), null);
		L.RegVar("ExpressionScene", new LuaCSFunction(get_ExpressionScene), null);
		L.RegVar("CreatChatToomScene", new LuaCSFunction(get_CreatChatToomScene), null);
		L.RegVar("ChatRoomScene", new LuaCSFunction(get_ChatRoomScene), null);
		L.RegVar("PrivateChatScene", new LuaCSFunction(get_PrivateChatScene), null);
		L.RegVar("SettingScene", new LuaCSFunction(get_SettingScene), null);
		L.RegVar("MomentScene", new LuaCSFunction(get_MomentScene), null);
		L.RegVar("MomentPublishScene", new LuaCSFunction(get_MomentPublishScene), null);
		L.RegVar("VideoChatScene", new LuaCSFunction(get_VideoChatScene), null);
		L.RegVar("AvatarChangePose", new LuaCSFunction(get_AvatarChangePose), null);
		L.RegVar("FreindScene", new LuaCSFunction(get_FreindScene), null);
		L.RegVar("MomentDetail", new LuaCSFunction(get_MomentDetail), null);
		L.RegVar("PartyListScene", new LuaCSFunction(get_PartyListScene), null);
		// Lua sees the key exactly as spelled here, so scripts must use this spelling rather than
		// a corrected one.
		L.RegVar("CreatRoomScence", new LuaCSFunction(get_CreatRoomScence), null);
		L.RegVar("PartyRoomScene", new LuaCSFunction(get_PartyRoomScene), null);
		L.RegVar("DynamicMessgeScene", new LuaCSFunction(get_DynamicMessgeScene), null);
		L.RegVar("VirtualRecorder", new LuaCSFunction(get_VirtualRecorder), null);
		L.RegVar("VirtualCustomPitchFace", new LuaCSFunction(get_VirtualCustomPitchFace), null);
		L.RegVar("VirtualHomeDataPageName", new LuaCSFunction(get_VirtualHomeDataPageName), null);
		L.RegVar("VirtualHomeDataPageAge", new LuaCSFunction(get_VirtualHomeDataPageAge), null);
		L.RegVar("VirtualHomeDataPageSex", new LuaCSFunction(get_VirtualHomeDataPageSex), null);
		L.RegVar("VirtualPitchFaceCreateAvatar", new LuaCSFunction(get_VirtualPitchFaceCreateAvatar), null);
		L.RegVar("PartyScene", new LuaCSFunction(get_PartyScene), null);
		L.RegVar("PartyListNewScene", new LuaCSFunction(get_PartyListNewScene), null);
		L.RegVar("ARScene_co", new LuaCSFunction(get_ARScene_co), null);
		L.RegVar("PersonBg", new LuaCSFunction(get_PersonBg), null);
		L.RegVar("AutoPFPreviewScene", new LuaCSFunction(get_AutoPFPreviewScene), null);
		L.RegVar("ARScene", new LuaCSFunction(get_ARScene), null);
		L.RegVar("EmoticonShareScene", new LuaCSFunction(get_EmoticonShareScene), null);
		L.RegVar("EBumperCar", new LuaCSFunction(get_EBumperCar), null);
		L.RegVar("SurpriseBoxScene", new LuaCSFunction(get_SurpriseBoxScene), null);
		L.RegVar("WonderCameraScene", new LuaCSFunction(get_WonderCameraScene), null);
		L.RegVar("GameEmpty", new LuaCSFunction(get_GameEmpty), null);
		L.RegVar("LuaTest", new LuaCSFunction(get_LuaTest), null);
        L.RegVar("LuaSurpriseBoxScene", new LuaCSFunction(get_LuaSurpriseBoxScene), null);
        // Count is registered and pushed exactly like the other entries, so Lua receives it as an
        // ESceneName value in the same form.
        L.RegVar("Count", new LuaCSFunction(get_Count), null);
		// IntToEnum is the only function in the table, and it is how Lua turns a raw number back
		// into an ESceneName.
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
		// These hooks are set after EndEnum. They route tolua's generic type checks and pushes for
		// ESceneName to CheckType and Push below, so values passed through other bindings are
		// handled the same way as the getters' results.
		TypeTraits<AvatarProject.SceneData.ESceneName>.Check = CheckType;
		StackTraits<AvatarProject.SceneData.ESceneName>.Push = Push;
	}

	/// <summary>
	/// Forwards to the enum overload of ToLua.Push. Through the StackTraits hook, generic callers
	/// push ESceneName in the same form the getters produce.
	/// </summary>
	static void Push(IntPtr L, AvatarProject.SceneData.ESceneName arg)
	{
		ToLua.Push(L, arg);
	}

	/// <summary>
	/// Reports whether the Lua value at stack index pos is acceptable as an ESceneName by
	/// delegating to tolua's enum check for this exact type. It returns a result rather than
	/// raising an error.
	/// </summary>
	static bool CheckType(IntPtr L, int pos)
	{
		return TypeChecker.CheckEnumType(typeof(AvatarProject.SceneData.ESceneName), L, pos);
	}

	/// <summary>
	/// Each get_ method below ignores any stack contents and pushes one fixed enum value, and the
	/// returned 1 tells Lua that one result was pushed. The attribute marks these static methods as
	/// callbacks that native Lua code may invoke under ahead-of-time compilation.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_None(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.None);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_LoadingScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.LoadingScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AppLoginScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.AppLoginScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MainScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.MainScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MapScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.MapScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PersonAgeScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PersonAgeScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CommonScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.CommonScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CreateAvatarScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.CreateAvatarScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FaceChangeScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.FaceChangeScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AutoPitchFaceScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.AutoPitchFaceScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AvatarChangeDress(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.AvatarChangeDress);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_EmoticonScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.EmoticonScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ExpressionScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.ExpressionScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CreatChatToomScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.CreatChatToomScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ChatRoomScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.ChatRoomScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PrivateChatScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PrivateChatScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_SettingScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.SettingScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MomentScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.MomentScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MomentPublishScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.MomentPublishScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VideoChatScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VideoChatScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AvatarChangePose(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.AvatarChangePose);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FreindScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.FreindScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_MomentDetail(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.MomentDetail);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PartyListScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PartyListScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CreatRoomScence(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.CreatRoomScence);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PartyRoomScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PartyRoomScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_DynamicMessgeScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.DynamicMessgeScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualRecorder(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualRecorder);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualCustomPitchFace(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualCustomPitchFace);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualHomeDataPageName(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualHomeDataPageName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualHomeDataPageAge(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualHomeDataPageAge);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualHomeDataPageSex(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualHomeDataPageSex);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_VirtualPitchFaceCreateAvatar(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.VirtualPitchFaceCreateAvatar);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PartyScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PartyScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PartyListNewScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PartyListNewScene);
		return 1;
	}

	/// <summary>
	/// ARScene_co and ARScene further down are separate entries with separate getters, so Lua sees
	/// two distinct keys.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ARScene_co(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.ARScene_co);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PersonBg(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.PersonBg);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AutoPFPreviewScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.AutoPFPreviewScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ARScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.ARScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_EmoticonShareScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.EmoticonShareScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_EBumperCar(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.EBumperCar);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_SurpriseBoxScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.SurpriseBoxScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_WonderCameraScene(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.WonderCameraScene);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_GameEmpty(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.GameEmpty);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_LuaTest(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.LuaTest);
		return 1;
	}

    /// <summary>
    /// This getter follows the same pattern as those above. Its name must match the delegate passed
    /// to RegVar in Register, which is the only link between the Lua key and this method.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_LuaSurpriseBoxScene(IntPtr L)
    {
        ToLua.Push(L, AvatarProject.SceneData.ESceneName.LuaSurpriseBoxScene);
        return 1;
    }

    /// <summary>
    /// Pushes Count through the same ToLua.Push call as every other entry, with no special numeric
    /// handling.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Count(IntPtr L)
	{
		ToLua.Push(L, AvatarProject.SceneData.ESceneName.Count);
		return 1;
	}

	/// <summary>
	/// Reads argument 1 as a Lua number and casts it to ESceneName. It does not check whether a
	/// declared member has that value, so Lua can obtain any integer as this enum type.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields a double, and the int cast drops the fraction toward zero, so 3.7
		// becomes 3 and -2.9 becomes -2. Under the Lua C API, a missing or non-numeric argument
		// reads as 0, which gives the enum value whose underlying integer is 0.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The C# cast never throws. An integer that matches no declared member still becomes an
		// ESceneName holding that number, and callers that compare it against named entries will
		// simply find no match.
		AvatarProject.SceneData.ESceneName o = (AvatarProject.SceneData.ESceneName)arg0;
		// Arguments beyond the first stay on the stack and are ignored. Returning 1 makes Lua take
		// only the top value, which is the one just pushed.
		ToLua.Push(L, o);
		return 1;
	}
}
