/// <summary>
/// Makes PhysicsHelper.GetThrowingPoint callable from Lua. Register must run on the LuaState first;
/// each call then reads three vectors, a number and a LineRenderer, passes them on and pushes the
/// resulting Vector3 back to Lua.
/// </summary>
public class PhysicsHelperWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginStaticLibs("PhysicsHelper");
		L.RegFunction("GetThrowingPoint", new LuaInterface.LuaCSFunction(PhysicsHelperWrap.GetThrowingPoint));
		L.EndStaticLibs();
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetThrowingPoint(System.IntPtr L)
	{
		try
		{
			// Lua arguments are 1-based, so the five values are read from positions 1 to 5.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			UnityEngine.Vector3 vector3 = LuaInterface.ToLua.ToVector3(L, 1);
			UnityEngine.Vector3 vector31 = LuaInterface.ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 vector32 = LuaInterface.ToLua.ToVector3(L, 3);
			float single = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			UnityEngine.LineRenderer lineRenderer = (UnityEngine.LineRenderer)LuaInterface.ToLua.CheckObject(L, 5, typeof(UnityEngine.LineRenderer));
			UnityEngine.Vector3 throwingPoint = PhysicsHelper.GetThrowingPoint(vector3, vector31, vector32, single, lineRenderer);
			LuaInterface.ToLua.Push(L, throwingPoint);
			// Tells Lua one value, the pushed point, was returned.
			return 1;
		}
		catch (System.Exception exception)
		{
			// Passes any exception to ToLua to report as a Lua error.
			return LuaInterface.LuaDLL.toluaL_exception(L, exception, null, null);
		}
	}
}
