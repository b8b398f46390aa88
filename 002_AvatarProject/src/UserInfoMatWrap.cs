/*
 * Makes the C# class UserInfoMat usable from Lua through the ToLua bridge. Register builds the
 * Lua-side class, binding a zero-argument New constructor, three instance methods, __tostring, and
 * a getter/setter pair for each of 35 fields. Each callback reads its inputs from the Lua stack,
 * with the instance in slot 1 and any argument or new value in slot 2, calls into UserInfoMat,
 * pushes any result and returns how many values it pushed. Every callback catches exceptions and
 * hands them to toluaL_exception, so failures reach Lua as Lua errors. Register is the only public
 * member; the callbacks are private and reachable only through the bindings it creates.
 */
using System;
using LuaInterface;



/// <summary>
/// Static binding holder with no state of its own: all data lives in the UserInfoMat instances that
/// Lua passes back in slot 1 of each call.
/// </summary>
public class UserInfoMatWrap
{
	/// <summary>
	/// Declares the Lua class for UserInfoMat on the given LuaState: every name bound between
	/// BeginClass and EndClass becomes a member of that class, so the order BeginClass,
	/// registrations, EndClass must be kept.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// The second argument names the base type used on the Lua side; here it is plain object,
		// so no inherited members are added beyond those registered below.
		L.BeginClass(typeof(UserInfoMat), typeof(object));
		// Methods bound with RegFunction are called from Lua as obj:IsEmpty(), and the colon
		// matters because the wrappers expect the instance in slot 1.
		L.RegFunction("IsEmpty", new LuaCSFunction(IsEmpty));
		L.RegFunction("TexEmpty", new LuaCSFunction(TexEmpty));
		L.RegFunction("GetVal", new LuaCSFunction(GetVal));
		// New is the only way Lua can construct a UserInfoMat here, and it accepts no arguments.
		L.RegFunction("New", _CreateUserInfoMat);
		// Binding __tostring to ToLua's shared op_ToString lets Lua's tostring(obj) and print(obj)
		// produce text for an instance instead of a raw userdata address.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// bgId is one of only two integer-valued fields, uid being the other; its getter pushes an
		// integer and its setter reads a number, while the remaining 33 fields are strings.
		L.RegVar("bgId", get_bgId, set_bgId);
		// Each RegVar entry pairs a Lua field name with a getter and a setter, so Lua reads
		// obj.bgVal through get_bgVal and assignment obj.bgVal = v goes through set_bgVal.
		L.RegVar("bgVal", get_bgVal, set_bgVal);
		L.RegVar("blush", get_blush, set_blush);
		L.RegVar("blushColor", get_blushColor, set_blushColor);
		L.RegVar("eye", get_eye, set_eye);
		L.RegVar("eyebrow", get_eyebrow, set_eyebrow);
		L.RegVar("eyebrowColor", get_eyebrowColor, set_eyebrowColor);
		L.RegVar("eyelash", get_eyelash, set_eyelash);
		L.RegVar("eyelashColor", get_eyelashColor, set_eyelashColor);
		L.RegVar("eyelid", get_eyelid, set_eyelid);
		L.RegVar("eyeshadow", get_eyeshadow, set_eyeshadow);
		L.RegVar("eyeshadowColor", get_eyeshadowColor, set_eyeshadowColor);
		L.RegVar("face", get_face, set_face);
		L.RegVar("glasses", get_glasses, set_glasses);
		L.RegVar("hair", get_hair, set_hair);
		L.RegVar("hairColor", get_hairColor, set_hairColor);
		L.RegVar("headwear", get_headwear, set_headwear);
		L.RegVar("lentigo", get_lentigo, set_lentigo);
		L.RegVar("lipstick", get_lipstick, set_lipstick);
		L.RegVar("lipstickColor", get_lipstickColor, set_lipstickColor);
		L.RegVar("nose", get_nose, set_nose);
		L.RegVar("pants", get_pants, set_pants);
		L.RegVar("pose", get_pose, set_pose);
		L.RegVar("pupil", get_pupil, set_pupil);
		L.RegVar("shirt", get_shirt, set_shirt);
		L.RegVar("shoes", get_shoes, set_shoes);
		L.RegVar("skinColor", get_skinColor, set_skinColor);
		L.RegVar("socks", get_socks, set_socks);
		L.RegVar("suit", get_suit, set_suit);
		L.RegVar("hat", get_hat, set_hat);
		L.RegVar("beard", get_beard, set_beard);
		L.RegVar("beardColor", get_beardColor, set_beardColor);
		L.RegVar("ornament", get_ornament, set_ornament);
		L.RegVar("mask", get_mask, set_mask);
		// uid is the second integer field, handled like bgId with lua_pushinteger on read and a
		// truncating numeric cast on write.
		L.RegVar("uid", get_uid, set_uid);
		// Closes the class opened by BeginClass; registrations placed after this line would not
		// belong to UserInfoMat.
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as callable from native Lua code, which ahead-of-time
	/// compiled Unity builds require for delegates passed to native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUserInfoMat(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values Lua passed, used here only to enforce that New
			// receives none.
			int count = LuaDLL.lua_gettop(L);

			// Only the empty call is accepted; calling UserInfoMat:New() with a colon would pass
			// the class table as an argument, making count 1 and taking the error branch.
			if (count == 0)
			{
				UserInfoMat obj = new UserInfoMat();
				// PushObject leaves the new instance as userdata on the Lua stack, and the return
				// value of 1 tells Lua to take that one value as the result.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any argument count other than zero raises a Lua error carrying this message
				// instead of constructing anything.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UserInfoMat.New");
			}
		}
		catch (Exception e)
		{
			// Turns a C# exception thrown by the constructor or by pushing into a Lua error so it
			// does not propagate across the native boundary.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsEmpty(IntPtr L)
	{
		try
		{
			// Exactly one stack value is required, the instance itself; obj.IsEmpty() with a dot
			// instead of a colon passes nothing and fails here.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject verifies that slot 1 holds a UserInfoMat before the cast, so a wrong
			// type raises a descriptive argument error rather than an invalid cast.
			UserInfoMat obj = (UserInfoMat)ToLua.CheckObject<UserInfoMat>(L, 1);
			bool o = obj.IsEmpty();
			// The boolean result is pushed as a Lua boolean; returning 1 tells Lua there is one
			// result.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TexEmpty(IntPtr L)
	{
		try
		{
			// TexEmpty uses the same single-argument contract as IsEmpty, so it also needs
			// colon-call syntax from Lua.
			ToLua.CheckArgsCount(L, 1);
			UserInfoMat obj = (UserInfoMat)ToLua.CheckObject<UserInfoMat>(L, 1);
			// Whatever UserInfoMat.TexEmpty decides is passed through unchanged as a Lua true or
			// false.
			bool o = obj.TexEmpty();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVal(IntPtr L)
	{
		try
		{
			// Two values are required: the instance in slot 1 and a DressType in slot 2, so Lua
			// calls obj:GetVal(kind).
			ToLua.CheckArgsCount(L, 2);
			UserInfoMat obj = (UserInfoMat)ToLua.CheckObject<UserInfoMat>(L, 1);
			// Slot 2 must already hold a value ToLua recognises as DressType; the non-generic
			// CheckObject validates it against that type before the cast.
			var arg0 = (DressType)ToLua.CheckObject(L, 2, typeof(DressType));
			System.String o = obj.GetVal(arg0);
			// The string UserInfoMat.GetVal returns for the requested DressType is handed back to
			// Lua as one string result.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// A wrong argument count, wrong types or a failure inside GetVal all end up as one Lua
			// error here.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bgId(IntPtr L)
	{
		// o is declared before the try block so the catch block can still pass the possibly
		// missing instance to toluaL_exception along with the nil-index message.
		object o = null;

		try
		{
			// ToObject reads slot 1 without a type check; a nil slot makes the cast below throw,
			// which the catch block reports as indexing bgId on nil.
			o = ToLua.ToObject(L, 1);
			int ret = ((UserInfoMat)o).bgId;
			// The int value is pushed as a Lua integer, so Lua sees a whole number rather than a
			// float.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// The message names the field so a Lua-side failure such as reading bgId from nil
			// points at the field being accessed.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bgVal(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// bgVal is string-valued, unlike the integer bgId registered beside it.
			System.String ret = ((UserInfoMat)o).bgVal;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgVal on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_blush(IntPtr L)
	{
		object o = null;

		try
		{
			// Getters for all 33 string fields follow this shape: fetch the instance from slot 1,
			// cast, read the field and push it with lua_pushstring.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).blush;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index blush on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_blushColor(IntPtr L)
	{
		object o = null;

		try
		{
			// blushColor is read independently of blush; nothing here keeps the two fields
			// consistent with each other.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).blushColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index blushColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eye(IntPtr L)
	{
		object o = null;

		try
		{
			// The getter returns 1 because exactly one value, the field's current string, is left
			// on the stack.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eye;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eye on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyebrow(IntPtr L)
	{
		object o = null;

		try
		{
			// Lua reaching this getter means obj.eyebrow was read; the instance is the indexed
			// userdata in slot 1.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyebrow;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyebrow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyebrowColor(IntPtr L)
	{
		object o = null;

		try
		{
			// Reading eyebrowColor never modifies the instance; only the matching set_eyebrowColor
			// writes it.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyebrowColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyebrowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyelash(IntPtr L)
	{
		object o = null;

		try
		{
			// A slot 1 value of a different C# type fails the cast and is reported through the
			// same nil-index message as a missing instance.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyelash;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelash on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyelashColor(IntPtr L)
	{
		object o = null;

		try
		{
			// eyelashColor is one of the seven fields whose names end in Color, and it is handled
			// as plain text like every other string field.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyelashColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelashColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyelid(IntPtr L)
	{
		object o = null;

		try
		{
			// The value Lua receives is the field's current string at the moment of the read.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyelid;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelid on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyeshadow(IntPtr L)
	{
		object o = null;

		try
		{
			// eyeshadow and eyeshadowColor are read and written independently, each through its
			// own getter and setter pair.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyeshadow;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyeshadow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eyeshadowColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).eyeshadowColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyeshadowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_face(IntPtr L)
	{
		object o = null;

		try
		{
			// face is read with the same instance lookup and cast as every other field getter.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).face;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index face on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_glasses(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).glasses;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index glasses on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hair(IntPtr L)
	{
		object o = null;

		try
		{
			// hair and hairColor are separate fields; reading one does not touch the other.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).hair;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hair on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hairColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).hairColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hairColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_headwear(IntPtr L)
	{
		object o = null;

		try
		{
			// headwear and hat are registered as two distinct fields, each with its own getter and
			// setter.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).headwear;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index headwear on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lentigo(IntPtr L)
	{
		object o = null;

		try
		{
			// lentigo is read like every other string field, with no validation of its contents.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).lentigo;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lentigo on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lipstick(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).lipstick;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lipstick on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lipstickColor(IntPtr L)
	{
		object o = null;

		try
		{
			// lipstickColor is returned as stored; the wrapper applies no conversion or
			// formatting.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).lipstickColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lipstickColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nose(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).nose;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index nose on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pants(IntPtr L)
	{
		object o = null;

		try
		{
			// pants is one of the clothing fields alongside shirt, shoes, socks and suit, all
			// bound the same way.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).pants;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pants on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pose(IntPtr L)
	{
		object o = null;

		try
		{
			// pose is held as a string like the appearance fields rather than as a number.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).pose;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pose on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pupil(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).pupil;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pupil on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shirt(IntPtr L)
	{
		object o = null;

		try
		{
			// shirt is read directly from the instance on every access, with no caching in this
			// class.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).shirt;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shirt on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shoes(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).shoes;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shoes on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skinColor(IntPtr L)
	{
		object o = null;

		try
		{
			// skinColor, like the other colour fields, reaches Lua as text rather than as a colour
			// value.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).skinColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index skinColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_socks(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).socks;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index socks on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_suit(IntPtr L)
	{
		object o = null;

		try
		{
			// suit is a separate field from shirt and pants; the wrapper enforces no relationship
			// between them.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).suit;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index suit on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hat(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).hat;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hat on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_beard(IntPtr L)
	{
		object o = null;

		try
		{
			// beard is read like the other facial-feature fields, directly from the instance.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).beard;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beard on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_beardColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).beardColor;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beardColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ornament(IntPtr L)
	{
		object o = null;

		try
		{
			// ornament is another independent string field with a getter and setter of its own.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).ornament;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ornament on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mask(IntPtr L)
	{
		object o = null;

		try
		{
			// mask is the last string getter; uid below is the only getter after it.
			o = ToLua.ToObject(L, 1);
			System.String ret = ((UserInfoMat)o).mask;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mask on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uid(IntPtr L)
	{
		object o = null;

		try
		{
			// uid is read like bgId and pushed as a Lua integer.
			o = ToLua.ToObject(L, 1);
			int ret = ((UserInfoMat)o).uid;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bgId(IntPtr L)
	{
		object o = null;

		try
		{
			// Setters take the instance from slot 1 and the new value from slot 2, matching Lua's
			// assignment obj.bgId = v.
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			// luaL_checknumber raises a Lua error if slot 2 is not a number, and the cast to int
			// truncates toward zero, so 7.9 stores 7 and -1.5 stores -1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.bgId = arg0;
			// Returning 0 tells Lua the assignment produces no values.
			return 0;
		}
		catch (Exception e)
		{
			// Failures while writing bgId, including a nil instance, are reported with the same
			// field-specific message as the getter.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bgVal(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			// CheckString validates slot 2 and raises a Lua error for a value it cannot accept as
			// a string.
			string arg0 = ToLua.CheckString(L, 2);
			// The string is stored as given; no check is made that it is a known or non-empty
			// value.
			obj.bgVal = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index bgVal on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_blush(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			// Assignment obj.blush = v from Lua lands here, with v converted through CheckString
			// before being stored.
			string arg0 = ToLua.CheckString(L, 2);
			obj.blush = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index blush on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_blushColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// Setting blushColor changes only that field, leaving blush untouched.
			obj.blushColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index blushColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eye(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// The write goes straight into the instance's eye field, so later reads through
			// get_eye return this value.
			obj.eye = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eye on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyebrow(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// No other field is updated alongside eyebrow; any dependent state must be handled by
			// whoever calls it.
			obj.eyebrow = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyebrow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyebrowColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// A nil instance passes the cast as null and throws when the field is assigned, which
			// the catch block reports as indexing eyebrowColor on nil.
			obj.eyebrowColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyebrowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyelash(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// eyelash is overwritten unconditionally, even when the new string equals the old one.
			obj.eyelash = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelash on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyelashColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// eyelashColor receives the checked string from slot 2 without any parsing.
			obj.eyelashColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelashColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyelid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// eyelid is written directly, with no hook or notification in this wrapper.
			obj.eyelid = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyelid on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyeshadow(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// eyeshadow is replaced outright; there is no merging with the previous value.
			obj.eyeshadow = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyeshadow on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eyeshadowColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// eyeshadowColor is stored as the raw string Lua supplied.
			obj.eyeshadowColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eyeshadowColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_face(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// face gets the new value immediately; the return of 0 follows with nothing pushed.
			obj.face = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index face on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_glasses(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// glasses is set from slot 2 just like the other accessory fields.
			obj.glasses = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index glasses on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hair(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// hair is written without touching hairColor.
			obj.hair = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hair on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hairColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// hairColor stores whatever text passed CheckString; its format is not checked here.
			obj.hairColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hairColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_headwear(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// headwear is assigned independently of hat, even though both are head items.
			obj.headwear = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index headwear on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lentigo(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// lentigo is overwritten directly by the Lua assignment.
			obj.lentigo = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lentigo on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lipstick(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// lipstick is replaced without affecting lipstickColor.
			obj.lipstick = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lipstick on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lipstickColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// lipstickColor receives the validated string as given.
			obj.lipstickColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lipstickColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nose(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// nose is assigned straight from slot 2.
			obj.nose = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index nose on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pants(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// pants is set independently of suit and the other clothing fields.
			obj.pants = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pants on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pose(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// pose takes a string here even though it may read as a numeric choice; no conversion
			// is applied.
			obj.pose = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pose on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pupil(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// pupil is written from the checked string in slot 2.
			obj.pupil = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index pupil on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shirt(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// shirt is assigned without reference to the other clothing fields.
			obj.shirt = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shirt on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shoes(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// shoes receives the new string immediately.
			obj.shoes = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index shoes on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skinColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// skinColor is stored as text, matching its string getter.
			obj.skinColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index skinColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_socks(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// socks is assigned directly from the Lua value.
			obj.socks = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index socks on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_suit(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// suit is set with no check against shirt or pants.
			obj.suit = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index suit on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hat(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// hat is written independently of headwear.
			obj.hat = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index hat on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_beard(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// beard is replaced without touching beardColor.
			obj.beard = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beard on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_beardColor(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// beardColor stores the validated text as given.
			obj.beardColor = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index beardColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ornament(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// ornament is assigned straight from slot 2.
			obj.ornament = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index ornament on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mask(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			string arg0 = ToLua.CheckString(L, 2);
			// mask is the last string field written by these setters.
			obj.mask = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mask on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uid(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UserInfoMat obj = (UserInfoMat)o;
			// As with bgId, a non-numeric slot 2 raises a Lua error and a fractional number is
			// truncated toward zero, so 42.6 stores 42.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.uid = arg0;
			// Like every setter, uid's returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uid on a nil value");
		}
	}
}
