/*
 * Event operations, Lua hook flags, a hook callback delegate and injection flags.
 */
namespace LuaInterface
{
    using System;

    public enum EventOp
    {
        None,
        Add,
        Sub
    }

    public enum LuaHookFlag
    {
        LUA_HOOKCALL,
        LUA_HOOKRET,
        LUA_HOOKLINE,
        LUA_HOOKCOUNT,
        LUA_HOOKTAILRET
    }

    /// <summary>
    /// The debug record is passed by reference, not copied.
    /// </summary>
    public delegate void LuaHookFunc(IntPtr L, ref Lua_Debug ar);

    /// <summary>
    /// Each member is a single bit, so After | Before is 3; None is 0.
    /// </summary>
    [Flags]
    public enum InjectType
    {
        None = 0,
        After = 1,
        Before = 2,
        Replace = 4,
        ReplaceWithPreInvokeBase = 8,
        ReplaceWithPostInvokeBase = 0x10
    }
}
