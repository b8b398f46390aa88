/*
 * Exposes EmojiManager to Lua through ToLua: Register declares the class and binds two methods
 * that each take a FairyGUI text control, a readable and writable _emojis field, and a static
 * emojiManagers that Lua can only read. Each callback reads its arguments from the Lua stack,
 * calls the C# member, and returns how many values it pushed back. Any C# exception is turned into
 * a Lua error instead of escaping into native code.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class EmojiManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(EmojiManager), typeof(System.Object));
		L.RegFunction("InputField", InputField);
		L.RegFunction("TextField", TextField);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("_emojis", get__emojis, set__emojis);
		// Passing null as the setter makes emojiManagers read-only on the Lua side.
		L.RegVar("emojiManagers", get_emojiManagers, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InputField(IntPtr L)
	{
		try
		{
			// Exactly two stack slots are required: slot 1 is the manager (the colon-call self)
			// and slot 2 is the input control; any other count raises a Lua error.
			ToLua.CheckArgsCount(L, 2);
			EmojiManager obj = (EmojiManager)ToLua.CheckObject<EmojiManager>(L, 1);
			FairyGUI.GTextInput arg0 = (FairyGUI.GTextInput)ToLua.CheckObject<FairyGUI.GTextInput>(L, 2);
			obj.InputField(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TextField(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			EmojiManager obj = (EmojiManager)ToLua.CheckObject<EmojiManager>(L, 1);
			FairyGUI.GTextField arg0 = (FairyGUI.GTextField)ToLua.CheckObject<FairyGUI.GTextField>(L, 2);
			obj.TextField(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__emojis(IntPtr L)
	{
		// Declared outside the try so the catch can hand whatever slot 1 held, plus the nil-index
		// message, to toluaL_exception.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			Dictionary<uint,FairyGUI.Emoji> ret = ((EmojiManager)o)._emojis;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index _emojis on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_emojiManagers(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, EmojiManager.emojiManagers);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__emojis(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			EmojiManager obj = (EmojiManager)o;
			Dictionary<uint,FairyGUI.Emoji> arg0 = (Dictionary<uint,FairyGUI.Emoji>)ToLua.CheckObject(L, 2, typeof(Dictionary<uint,FairyGUI.Emoji>));
			obj._emojis = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index _emojis on a nil value");
		}
	}
}
