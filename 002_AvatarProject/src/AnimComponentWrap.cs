/*
 * Exposes AnimComponent, a MonoBehaviour, to Lua scripts through the tolua binding. Register must
 * run on a LuaState to publish the method table. After that, each static callback runs when Lua
 * calls the matching name. Every callback reads its receiver from stack slot 1 and its arguments
 * from the slots after it, converts them to C# types, calls the instance method, and returns how
 * many values it pushed back. Overloads are chosen by counting the values on the Lua stack, and C#
 * exceptions are turned into Lua errors. bREC and IsIdle are exposed through getter and setter
 * callbacks, and DefaultFrame as a fixed number.
 */
using System;
using LuaInterface;
public class AnimComponentWrap
{
    public static void Register(LuaState L)
    {
        // Every RegFunction, RegVar and RegConstant call must sit between BeginClass and EndClass
        // so it lands in AnimComponent's table. Passing MonoBehaviour links this table to that
        // registration as its base.
        L.BeginClass(typeof(AnimComponent), typeof(UnityEngine.MonoBehaviour));
        L.RegFunction("SetFaceLocalData", SetFaceLocalData);
        L.RegFunction("SetBSLayerState", SetBSLayerState);
        L.RegFunction("PlayAnimForShots", PlayAnimForShots);
        L.RegFunction("ChangeDressAction", ChangeDressAction);
        L.RegFunction("ChangeBGAction", ChangeBGAction);
        L.RegFunction("ChangeAction", ChangeAction);
        L.RegFunction("ResetAnim", ResetAnim);
        L.RegFunction("ResetDefaultIdle", ResetDefaultIdle);
        L.RegFunction("InitOriginIdle", InitOriginIdle);
        L.RegFunction("InitOriginIdleOnlyAnim", InitOriginIdleOnlyAnim);
        L.RegFunction("InitDressIdle", InitDressIdle);
        L.RegFunction("InitNewRuntimeCtrl", InitNewRuntimeCtrl);
        L.RegFunction("ResetBlendShap", ResetBlendShap);
        L.RegFunction("PlayActionByFrame", PlayActionByFrame);
        L.RegFunction("PlayActionClip", PlayActionClip);
        L.RegFunction("PlayEmoticonActionClip", PlayEmoticonActionClip);
        L.RegFunction("ActionClipResetAndPause", ActionClipResetAndPause);
        L.RegFunction("ActionClipPause", ActionClipPause);
        L.RegFunction("ResetAction", ResetAction);
        L.RegFunction("ActionClipResume", ActionClipResume);
        L.RegFunction("SetAnimBS", SetAnimBS);
        L.RegFunction("GetCurAnimeClip", GetCurAnimeClip);
        L.RegFunction("LimitBoneTrs", LimitBoneTrs);
        // __eq is the Lua metamethod for ==, so comparing two AnimComponent values in Lua goes
        // through op_Equality below rather than raw userdata identity.
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("bREC", get_bREC, set_bREC);
        // The literal 0 is registered as a constant, so Lua always sees DefaultFrame as 0
        // regardless of anything inside AnimComponent.
        L.RegConstant("DefaultFrame", 0d);
        // No setter is passed, so IsIdle is readable from Lua but cannot be assigned through this
        // binding.
        L.RegVar("IsIdle", get_IsIdle, null);
        L.EndClass();
    }

    /// <summary>
    /// The attribute marks the static method as callable from native code, which AOT platforms such
    /// as IL2CPP require for callbacks handed to the Lua runtime.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetFaceLocalData(IntPtr L)
    {
        try
        {
            // CheckArgsCount rejects any call whose stack size is not 2, meaning the receiver plus
            // one boolean. Calling with a dot instead of a colon leaves out the receiver and fails
            // here or in CheckObject.
            ToLua.CheckArgsCount(L, 2);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            // luaL_checkboolean demands an actual boolean at slot 2, so nil or a number raises an
            // error instead of being read as false.
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.SetFaceLocalData(arg0);
            // Returning 0 tells Lua the call produced no results.
            return 0;
        }
        catch (Exception e)
        {
            // Any C# exception, including a failed argument check, becomes a Lua error here, so
            // the Lua caller sees an error instead of an unhandled exception crossing the native
            // boundary.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetBSLayerState(IntPtr L)
    {
        try
        {
            // This has the same shape as SetFaceLocalData: the receiver plus one required boolean.
            ToLua.CheckArgsCount(L, 2);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.SetBSLayerState(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayAnimForShots(IntPtr L)
    {
        try
        {
            // lua_gettop counts the receiver too, so count 1 means no arguments. For example,
            // obj:PlayAnimForShots() gives 1, obj:PlayAnimForShots("a") gives 2, and
            // obj:PlayAnimForShots("a", 3) gives 3.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                obj.PlayAnimForShots();
                return 0;
            }
            else if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                obj.PlayAnimForShots(arg0);
                return 0;
            }
            else if (count == 3)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                // luaL_checknumber yields a double, and the cast to int truncates toward zero, so
                // 2.9 from Lua becomes 2 and -1.5 becomes -1.
                System.Int32 arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
                obj.PlayAnimForShots(arg0, arg1);
                return 0;
            }
            else
            {
                // Zero values, or four or more, fall through to here and raise a Lua error naming
                // the method.
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.PlayAnimForShots");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeDressAction(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                obj.ChangeDressAction();
                return 0;
            }
            else if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                // CheckDelegate converts the Lua function at slot 2 into a System.Action that
                // ChangeDressAction can invoke later from C#.
                System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
                obj.ChangeDressAction(arg0);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.ChangeDressAction");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeBGAction(IntPtr L)
    {
        try
        {
            // ChangeBGAction takes no arguments, so only a single stack value, the receiver, is
            // accepted.
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ChangeBGAction();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeAction(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // There is no count == 1 branch, so ChangeAction needs at least the string, and
            // obj:ChangeAction() lands in the error branch.
            if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                obj.ChangeAction(arg0);
                return 0;
            }
            else if (count == 3)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                // The third value is wrapped from a Lua function into a System.Action in the same
                // way as in ChangeDressAction.
                System.Action arg1 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 3);
                obj.ChangeAction(arg0, arg1);
                return 0;
            }
            else if (count == 4)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                System.Action arg1 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 3);
                // The fourth value must be a boolean. The second and third are read exactly as in
                // the three-value branch.
                System.Boolean arg2 = LuaDLL.luaL_checkboolean(L, 4);
                obj.ChangeAction(arg0, arg1, arg2);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.ChangeAction");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ResetAnim(IntPtr L)
    {
        try
        {
            // ResetAnim, like the other parameterless bindings below, accepts only the receiver.
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ResetAnim();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ResetDefaultIdle(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ResetDefaultIdle();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitOriginIdle(IntPtr L)
    {
        try
        {
            // Count 1 calls the parameterless overload and count 2 passes a callback, so
            // obj:InitOriginIdle(f) takes the second branch.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                obj.InitOriginIdle();
                return 0;
            }
            else if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
                obj.InitOriginIdle(arg0);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.InitOriginIdle");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitOriginIdleOnlyAnim(IntPtr L)
    {
        try
        {
            // Unlike InitOriginIdle, this binding has only the callback form, so the Action at
            // slot 2 is required.
            ToLua.CheckArgsCount(L, 2);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            System.Action arg0 = (System.Action)ToLua.CheckDelegate<System.Action>(L, 2);
            obj.InitOriginIdleOnlyAnim(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitDressIdle(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.InitDressIdle();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int InitNewRuntimeCtrl(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.InitNewRuntimeCtrl();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ResetBlendShap(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ResetBlendShap();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayActionByFrame(IntPtr L)
    {
        try
        {
            // Exactly four stack values are expected: the receiver, a UnityEngine.Object, a string
            // and a number that is truncated to int.
            ToLua.CheckArgsCount(L, 4);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            // CheckObject<UnityEngine.Object> accepts any Unity object at slot 2, so subclasses of
            // UnityEngine.Object pass the check.
            UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject<UnityEngine.Object>(L, 2);
            System.String arg1 = ToLua.CheckString(L, 3);
            System.Int32 arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
            obj.PlayActionByFrame(arg0, arg1, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayActionClip(IntPtr L)
    {
        try
        {
            // Counts 1 to 3 map directly to overloads with 0 to 2 arguments, and count 4 is split
            // further by the type of the fourth value.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                obj.PlayActionClip();
                return 0;
            }
            else if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                obj.PlayActionClip(arg0);
                return 0;
            }
            else if (count == 3)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
                obj.PlayActionClip(arg0, arg1);
                return 0;
            }
            else if (count == 4 && TypeChecker.CheckTypes<System.Single>(L, 4))
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
                // The type was already confirmed by CheckTypes, so the unchecked lua_tonumber
                // reads it directly.
                System.Single arg2 = (float)LuaDLL.lua_tonumber(L, 4);
                obj.PlayActionClip(arg0, arg1, arg2);
                return 0;
            }
            else if (count == 4 && TypeChecker.CheckTypes<System.Boolean>(L, 4))
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
                // The fourth value is known to be a boolean here, so lua_toboolean reads it
                // without a further check.
                System.Boolean arg2 = LuaDLL.lua_toboolean(L, 4);
                obj.PlayActionClip(arg0, arg1, arg2);
                return 0;
            }
            else
            {
                // This is reached for counts outside 1 to 4 and for a fourth value that is neither
                // a number nor a boolean, such as a string.
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.PlayActionClip");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PlayEmoticonActionClip(IntPtr L)
    {
        try
        {
            // This uses the same count dispatch as PlayActionClip but stops at three values. There
            // is no four-value form.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                obj.PlayEmoticonActionClip();
                return 0;
            }
            else if (count == 2)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                obj.PlayEmoticonActionClip(arg0);
                return 0;
            }
            else if (count == 3)
            {
                AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
                System.String arg0 = ToLua.CheckString(L, 2);
                // The Lua number arrives as a double and is narrowed to float, so precision beyond
                // float is lost.
                System.Single arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
                obj.PlayEmoticonActionClip(arg0, arg1);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: AnimComponent.PlayEmoticonActionClip");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ActionClipResetAndPause(IntPtr L)
    {
        try
        {
            // ActionClipResetAndPause, ActionClipPause, ResetAction and ActionClipResume each
            // accept only the receiver and return nothing.
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ActionClipResetAndPause();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ActionClipPause(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ActionClipPause();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ResetAction(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ResetAction();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ActionClipResume(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.ActionClipResume();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetAnimBS(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            // The second value is checked against the closed generic type List<BlendShapCache>, so
            // Lua must hold such a list object at slot 2.
            System.Collections.Generic.List<BlendShapCache> arg0 = (System.Collections.Generic.List<BlendShapCache>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<BlendShapCache>));
            obj.SetAnimBS(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetCurAnimeClip(IntPtr L)
    {
        try
        {
            // The call takes the receiver plus an int index, and it is the one method in this
            // class that hands a result back to Lua.
            ToLua.CheckArgsCount(L, 2);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            System.Int32 arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
            UnityEngine.AnimationClip o = obj.GetCurAnimeClip(arg0);
            // PushSealed puts the returned AnimationClip on the stack, and returning 1 tells Lua
            // one result is there.
            ToLua.PushSealed(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LimitBoneTrs(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            AnimComponent obj = (AnimComponent)ToLua.CheckObject<AnimComponent>(L, 1);
            obj.LimitBoneTrs();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // ToObject reads both sides without a type check. The cast then throws
            // InvalidCastException for anything that is not a UnityEngine.Object, and the catch
            // turns that into a Lua error.
            UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
            // This uses UnityEngine.Object's overloaded ==, which treats a destroyed Unity object
            // as equal to null.
            bool o = arg0 == arg1;
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_bREC(IntPtr L)
    {
        // obj is declared before the try so the catch can pass whatever was read to
        // toluaL_exception along with the nil-index message; obj is null when the receiver was
        // nil.
        object obj = null;

        try
        {
            obj = ToLua.ToObject(L, 1);
            // A nil receiver leaves obj null, so reading bREC throws NullReferenceException. A
            // non-AnimComponent receiver makes the cast throw instead.
            System.Boolean ret = ((AnimComponent)obj).bREC;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bREC on a nil value");
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_IsIdle(IntPtr L)
    {
        object obj = null;

        try
        {
            obj = ToLua.ToObject(L, 1);
            // IsIdle has no matching set callback in this class.
            System.Boolean ret = ((AnimComponent)obj).IsIdle;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, obj, "attempt to index IsIdle on a nil value");
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_bREC(IntPtr L)
    {
        object obj = null;

        try
        {
            obj = ToLua.ToObject(L, 1);
            AnimComponent self = (AnimComponent)obj;
            // The receiver is read first so a failed boolean check can still report it. The new
            // value must be a real boolean at slot 2.
            System.Boolean arg0 = LuaDLL.luaL_checkboolean(L, 2);
            self.bREC = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bREC on a nil value");
        }
    }
}
