/*
 * Mirrors Lua's debug hook masks and thread status codes, plus tolua option flags; the masks and
 * flags are powers of two, so they combine with bitwise OR.
 */
namespace LuaInterface
{
    public enum LuaMask
    {
        LUA_MASKCALL = 1,
        LUA_MASKRET = 2,
        LUA_MASKLINE = 4,
        LUA_MASKCOUNT = 8,
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }
}
