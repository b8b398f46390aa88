using System;
using System.Collections;
using LuaInterface;

/// <summary>
/// Hosts the app's Lua state. InitLua (started by AvatarManager.LoadLuaMgr) creates the state,
/// binds every wrapped class through LuaBinder, and then calls whoever waited on delegateMethod.
/// No Lua scripts ship with the app; callers run chunks through luaState.
/// </summary>
public class LuaClient : IManager
{
    /// <summary>Called once the Lua state is ready.</summary>
    public Action delegateMethod;

    /// <summary>Whether Lua code comes from asset bundles ("Common" manifest) rather than files.</summary>
    public bool useAB = false;

    public LuaState luaState { get; private set; }

    public static LuaState GetMainState()
    {
        LuaClient client = AvatarManager.Manager<LuaClient>();
        return client != null ? client.luaState : null;
    }

    public void Init()
    {
    }

    public IEnumerator InitLua()
    {
        if (luaState == null)
        {
            luaState = new LuaState();
            DelegateFactory.Init();
            luaState.Start();
            LuaBinder.Bind(luaState);
            luaState.LuaSetTop(0);
        }
        yield return null;

        if (delegateMethod != null)
        {
            delegateMethod();
        }
    }

    public void Update()
    {
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
    }

    public void Reset()
    {
    }
}
