/*
 * Exposes the static MeshHelper geometry functions to Lua as a static library named MeshHelper,
 * using ToLua's binding API. Register must run against a LuaState before Lua can call any of them.
 * Each bound function reads its arguments from the Lua stack by position, forwards them to
 * MeshHelper, pushes any result and returns how many values it pushed. C# exceptions are caught
 * and turned into Lua errors.
 */
using System;
using LuaInterface;

public class MeshHelperWrap
{
	public static void Register(LuaState L)
	{
		// Functions registered between BeginStaticLibs and EndStaticLibs become fields of the
		// MeshHelper table in Lua, with no constructor or instance.
		L.BeginStaticLibs("MeshHelper");
		L.RegFunction("CreateArcMesh", CreateArcMesh);
		L.RegFunction("DrawArcMeshToMeshFilter", DrawArcMeshToMeshFilter);
		L.RegFunction("DrawMeshArc", DrawMeshArc);
		L.RegFunction("RotateAroundY", RotateAroundY);
		L.EndStaticLibs();
	}

	/// <summary>
	/// The attribute lets native Lua code call this static method under ahead-of-time compilation;
	/// the returned 1 tells Lua that one result, the created mesh, was pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateArcMesh(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			float arc1;
			// luaL_checknumber raises a Lua error when the argument is not a number; the double it
			// returns is narrowed to float.
			arc1 = (float)LuaDLL.luaL_checknumber(L, 1);
			float arc2;
			arc2 = (float)LuaDLL.luaL_checknumber(L, 2);
			float radius;
			radius = (float)LuaDLL.luaL_checknumber(L, 3);
			UnityEngine.Mesh o = MeshHelper.CreateArcMesh(arc1, arc2, radius);
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DrawArcMeshToMeshFilter(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// The overload is picked by argument count: with four arguments the radius defaults to
			// 1f, so DrawArcMeshToMeshFilter(mf, a, b, w) acts like passing 1 as a fifth argument;
			// any other count raises a Lua error.
			if (count == 4)
			{
				UnityEngine.MeshFilter meshFilter;
				meshFilter = (UnityEngine.MeshFilter)ToLua.CheckObject(L, 1, typeof(UnityEngine.MeshFilter));
				float arc1;
				arc1 = (float)LuaDLL.luaL_checknumber(L, 2);
				float arc2;
				arc2 = (float)LuaDLL.luaL_checknumber(L, 3);
				float borderWidth;
				borderWidth = (float)LuaDLL.luaL_checknumber(L, 4);
				MeshHelper.DrawArcMeshToMeshFilter(meshFilter, arc1, arc2, borderWidth, 1f);
				return 0;
			}
			else if (count == 5)
			{
				UnityEngine.MeshFilter meshFilter;
				meshFilter = (UnityEngine.MeshFilter)ToLua.CheckObject(L, 1, typeof(UnityEngine.MeshFilter));
				float arc1;
				arc1 = (float)LuaDLL.luaL_checknumber(L, 2);
				float arc2;
				arc2 = (float)LuaDLL.luaL_checknumber(L, 3);
				float borderWidth;
				borderWidth = (float)LuaDLL.luaL_checknumber(L, 4);
				float newRadius;
				newRadius = (float)LuaDLL.luaL_checknumber(L, 5);
				MeshHelper.DrawArcMeshToMeshFilter(meshFilter, arc1, arc2, borderWidth,
					newRadius);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: MeshHelper.DrawArcMeshToMeshFilter");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DrawMeshArc(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Same count-based dispatch as DrawArcMeshToMeshFilter, but on a Mesh at slot 1; a
			// four-argument call uses 1f as the radius.
			if (count == 4)
			{
				UnityEngine.Mesh mesh;
				mesh = (UnityEngine.Mesh)ToLua.CheckObject(L, 1, typeof(UnityEngine.Mesh));
				float arc1;
				arc1 = (float)LuaDLL.luaL_checknumber(L, 2);
				float arc2;
				arc2 = (float)LuaDLL.luaL_checknumber(L, 3);
				float borderWidth;
				borderWidth = (float)LuaDLL.luaL_checknumber(L, 4);
				MeshHelper.DrawMeshArc(mesh, arc1, arc2, borderWidth, 1f);
				return 0;
			}
			else if (count == 5)
			{
				UnityEngine.Mesh mesh;
				mesh = (UnityEngine.Mesh)ToLua.CheckObject(L, 1, typeof(UnityEngine.Mesh));
				float arc1;
				arc1 = (float)LuaDLL.luaL_checknumber(L, 2);
				float arc2;
				arc2 = (float)LuaDLL.luaL_checknumber(L, 3);
				float borderWidth;
				borderWidth = (float)LuaDLL.luaL_checknumber(L, 4);
				float newRadius;
				newRadius = (float)LuaDLL.luaL_checknumber(L, 5);
				MeshHelper.DrawMeshArc(mesh, arc1, arc2, borderWidth, newRadius);
				return 0;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: MeshHelper.DrawMeshArc");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RotateAroundY(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Vector3 v;
			// Slot 1 must hold a Lua-side Vector3; the rotated vector is pushed back as the single
			// result.
			v = ToLua.ToVector3(L, 1);
			float angle;
			angle = (float)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Vector3 o = MeshHelper.RotateAroundY(v, angle);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
