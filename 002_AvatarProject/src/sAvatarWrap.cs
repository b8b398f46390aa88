/*
 * Exposes sAvatar to Lua through ToLua. Register opens the class with BeginClass, binds the New
 * constructor, a string conversion and sixteen variables to callbacks, then closes it with
 * EndClass, so every registration falls between those two calls. Each getter reads the instance
 * from Lua stack index 1, pushes one value and returns 1. Each setter reads the instance from
 * index 1 and the new value from index 2, assigns it and returns 0. The push and check helpers
 * depend on the member's type: nullable vectors, strings, booleans, a byte array, an enum and
 * object references each have their own pair.
 */
using System;
using LuaInterface;

public class sAvatarWrap
{
	public static void Register(LuaState L)
	{
		// System.Object is given as the base type, so Lua sees no other managed base class for
		// sAvatar.
		L.BeginClass(typeof(sAvatar), typeof(System.Object), null);
		L.RegFunction("New", _CreatesAvatar);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("localPos", get_localPos, set_localPos);
		L.RegVar("localScale", get_localScale, set_localScale);
		L.RegVar("localEuler", get_localEuler, set_localEuler);
		L.RegVar("parent", get_parent, set_parent);
		L.RegVar("go", get_go, set_go);
		L.RegVar("uid", get_uid, set_uid);
		L.RegVar("isExpression", get_isExpression, set_isExpression);
		L.RegVar("dressData", get_dressData, set_dressData);
		L.RegVar("tex", get_tex, set_tex);
		L.RegVar("material", get_material, set_material);
		L.RegVar("personInfoS2CData", get_personInfoS2CData, set_personInfoS2CData);
		L.RegVar("context", get_context, set_context);
		L.RegVar("mFaceData", get_mFaceData, set_mFaceData);
		L.RegVar("mAavatarType", get_mAavatarType, set_mAavatarType);
		// Passing null as the setter makes isLocalPlayer readable but not assignable from Lua. It
		// is the only member registered this way.
		L.RegVar("isLocalPlayer", get_isLocalPlayer, null);
		L.RegVar("IsUsing", get_IsUsing, set_IsUsing);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatesAvatar(IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of arguments passed to New. Only a count of zero
			// builds an sAvatar, and any other count raises the constructor error below.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				sAvatar obj = new sAvatar();
				// The new sAvatar is pushed as the single result, which is why the method returns
				// 1.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: sAvatar.New");
			}
		}
		catch (Exception e)
		{
			// The constructor has no instance yet, so the exception goes to toluaL_exception
			// without the object and message arguments that the member callbacks pass.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localPos(IntPtr L)
	{
		// o is declared outside the try so the catch can still see whatever ToObject returned when
		// the cast or the field read throws.
		object o = null;

		try
		{
			// If the value at index 1 is not an sAvatar, the cast throws, and the catch turns that
			// into a Lua error.
			o = ToLua.ToObject(L, 1);
			System.Nullable<UnityEngine.Vector3> ret = ((sAvatar)o).localPos;
			// localPos is a Nullable<Vector3>, so the Nullable itself is passed to PusNullable
			// instead of a plain Vector3. localScale and localEuler follow the same pattern.
			ToLua.PusNullable<UnityEngine.Vector3>(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// Each catch passes a message naming its own member, so the Lua error points at the
			// member that was accessed.
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localPos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localScale(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.Nullable<UnityEngine.Vector3> ret = ((sAvatar)o).localScale;
			ToLua.PusNullable<UnityEngine.Vector3>(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localScale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localEuler(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.Nullable<UnityEngine.Vector3> ret = ((sAvatar)o).localEuler;
			ToLua.PusNullable<UnityEngine.Vector3>(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localEuler on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_parent(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform ret = ((sAvatar)o).parent;
			// The Transform is pushed with the general Push overload, while get_go below uses
			// PushSealed for its GameObject.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index parent on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_go(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.GameObject ret = ((sAvatar)o).go;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index go on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			string ret = ((sAvatar)o).uid;
			// uid, dressData and tex are all plain strings pushed with lua_pushstring. Their
			// setters read them back with CheckString.
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index uid on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isExpression(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			bool ret = ((sAvatar)o).isExpression;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index isExpression on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dressData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			string ret = ((sAvatar)o).dressData;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index dressData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tex(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			string ret = ((sAvatar)o).tex;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index tex on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_material(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat ret = ((sAvatar)o).material;
			// material, personInfoS2CData and context are object references pushed with
			// PushObject, the same helper New uses for a new sAvatar.
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index material on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_personInfoS2CData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AvatarProject.PersonInfoS2CData ret = ((sAvatar)o).personInfoS2CData;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index personInfoS2CData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_context(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ChangeContext ret = ((sAvatar)o).context;
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index context on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mFaceData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			byte[] ret = ((sAvatar)o).mFaceData;
			// The byte array goes out through the byte[] overload of Push, and set_mFaceData reads
			// it back with CheckByteBuffer.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index mFaceData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mAavatarType(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			EAvatarType ret = ((sAvatar)o).mAavatarType;
			// The enum is pushed through Push. On the way back, set_mAavatarType reads it as an
			// object of type EAvatarType and casts it.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index mAavatarType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLocalPlayer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			bool ret = ((sAvatar)o).isLocalPlayer;
			// This getter is the only access path Lua has to isLocalPlayer, because Register gives
			// it no setter.
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index isLocalPlayer on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsUsing(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			bool ret = ((sAvatar)o).IsUsing;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index IsUsing on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_localPos(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// The new value is checked before the assignment, so a failed check at index 2 leaves
			// localPos unchanged. The same ordering holds in every setter below.
			System.Nullable<UnityEngine.Vector3> arg0 = ToLua.CheckNullable<UnityEngine.Vector3>(L, 2);
			obj.localPos = arg0;
			// Returning 0 tells Lua the setter leaves no results on the stack.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localPos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_localScale(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			System.Nullable<UnityEngine.Vector3> arg0 = ToLua.CheckNullable<UnityEngine.Vector3>(L, 2);
			obj.localScale = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localScale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_localEuler(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			System.Nullable<UnityEngine.Vector3> arg0 = ToLua.CheckNullable<UnityEngine.Vector3>(L, 2);
			obj.localEuler = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index localEuler on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_parent(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// parent uses the generic CheckObject<Transform>, while set_go uses the overload that
			// takes a Type. Both results are cast before they are stored.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.parent = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index parent on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_go(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// CheckObject with typeof(GameObject) returns an object, so the explicit cast is
			// needed before assigning go.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			obj.go = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index go on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// CheckString reads index 2 as the new uid. dressData and tex use the same check
			// below.
			string arg0 = ToLua.CheckString(L, 2);
			obj.uid = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index uid on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isExpression(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// Booleans come through luaL_checkboolean, the same check SceneParam uses for
			// isFromNative and that IsUsing uses below.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isExpression = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index isExpression on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dressData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.dressData = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index dressData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tex(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.tex = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index tex on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_material(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// The argument at index 2 is checked as a UserInfoMat and cast before it replaces
			// material. personInfoS2CData and context follow the same pattern with their own
			// types.
			UserInfoMat arg0 = (UserInfoMat)ToLua.CheckObject<UserInfoMat>(L, 2);
			obj.material = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index material on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_personInfoS2CData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			AvatarProject.PersonInfoS2CData arg0 = (AvatarProject.PersonInfoS2CData)ToLua.CheckObject<AvatarProject.PersonInfoS2CData>(L, 2);
			obj.personInfoS2CData = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index personInfoS2CData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_context(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			ChangeContext arg0 = (ChangeContext)ToLua.CheckObject<ChangeContext>(L, 2);
			obj.context = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index context on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mFaceData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// CheckByteBuffer reads index 2 into a byte array that becomes mFaceData.
			byte[] arg0 = ToLua.CheckByteBuffer(L, 2);
			obj.mFaceData = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index mFaceData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mAavatarType(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// CheckObject returns the value as an object, so it is cast back to EAvatarType before
			// it is stored.
			EAvatarType arg0 = (EAvatarType)ToLua.CheckObject(L, 2, typeof(EAvatarType));
			obj.mAavatarType = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index mAavatarType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsUsing(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			sAvatar obj = (sAvatar)o;
			// Unlike isLocalPlayer, IsUsing has this setter, so Lua can change it as well as read
			// it.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.IsUsing = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, @"attempt to index IsUsing on a nil value");
		}
	}
}
