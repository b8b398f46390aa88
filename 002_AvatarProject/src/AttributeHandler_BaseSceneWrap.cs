/*
 * Lets Lua create an AttributeHandler<BaseScene> by calling AttributeHandler_BaseScene.New() with
 * no arguments and get the new object back.
 */
using System;
using LuaInterface;

public class AttributeHandler_BaseSceneWrap
{
    public static void Register(LuaState L)
    {
        // The third argument gives the class a Lua-visible name, since the closed generic type has
        // no plain identifier.
        L.BeginClass(typeof(AttributeHandler<BaseScene>), typeof(System.Object),"AttributeHandler_BaseScene");
        L.RegFunction("New", _CreateAttributeHandler_BaseScene);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateAttributeHandler_BaseScene(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);
            // Only an empty argument list is accepted, and any argument raises a Lua error.
            if (count == 0)
            {
                AttributeHandler<BaseScene> obj = new AttributeHandler<BaseScene>();
                ToLua.PushObject(L, obj);
                return 1;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AttributeHandler<BaseScene>.New");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
