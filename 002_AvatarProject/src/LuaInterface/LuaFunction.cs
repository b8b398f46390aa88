/*
 * Delegate for a C# function that takes a Lua state pointer and returns an int.
 */
namespace LuaInterface
{
    using System;
    using System.Runtime.CompilerServices;

    public delegate int LuaCSFunction(IntPtr luaState);
}
