using LuaInterface;
using UnityEngine;

/// <summary>
/// A behaviour driven from Lua: Lua sets the callbacks (luaUpdate, luaEnable ...) and they run at
/// the engine's matching moments. luaScriptFile, when set, is run in the Lua state on Awake;
/// bSingleton keeps the object across scene loads.
/// </summary>
public class LuaMonoBehaviour : MonoBehaviour
{
    public string luaScriptFile;
    public bool bSingleton;

    public LuaFunction luaUpdate;
    public LuaFunction luaFixedUpdate;
    public LuaFunction luaLateUpdate;
    public LuaFunction luaColliderEnter;
    public LuaFunction luaEnable;
    public LuaFunction luaDisable;

    void Awake()
    {
        if (bSingleton)
        {
            DontDestroyOnLoad(gameObject);
        }
        if (!string.IsNullOrEmpty(luaScriptFile))
        {
            LuaState state = LuaClient.GetMainState();
            if (state != null)
            {
                state.DoFile(luaScriptFile);
            }
        }
    }

    void OnEnable()
    {
        if (luaEnable != null)
        {
            luaEnable.Call();
        }
    }

    void OnDisable()
    {
        if (luaDisable != null)
        {
            luaDisable.Call();
        }
    }

    void Update()
    {
        if (luaUpdate != null)
        {
            luaUpdate.Call();
        }
    }

    void FixedUpdate()
    {
        if (luaFixedUpdate != null)
        {
            luaFixedUpdate.Call();
        }
    }

    void LateUpdate()
    {
        if (luaLateUpdate != null)
        {
            luaLateUpdate.Call();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (luaColliderEnter != null)
        {
            luaColliderEnter.Call(collision);
        }
    }
}
