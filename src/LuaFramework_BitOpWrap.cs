using System;
using LuaInterface;

/// <summary>
/// Exposes LuaFramework.BitOp to Lua. Each wrapper checks the argument count, reads numbers, calls
/// BitOp and pushes one result.
/// </summary>
public class LuaFramework_BitOpWrap
{
	public static void Register(LuaState L)
	{
		// BitOp becomes a Lua class with object as its base. The functions below are registered on
		// it.
		L.BeginClass(typeof(LuaFramework.BitOp), typeof(object), null);
		L.RegFunction("band", new LuaCSFunction(LuaFramework_BitOpWrap.band));
		L.RegFunction("bor", new LuaCSFunction(LuaFramework_BitOpWrap.bor));
		L.RegFunction("xor", new LuaCSFunction(LuaFramework_BitOpWrap.xor));
		L.RegFunction("bnot", new LuaCSFunction(LuaFramework_BitOpWrap.bnot));
		L.RegFunction("lshift", new LuaCSFunction(LuaFramework_BitOpWrap.lshift));
		L.RegFunction("rshift", new LuaCSFunction(LuaFramework_BitOpWrap.rshift));
		L.RegFunction("getBit", new LuaCSFunction(LuaFramework_BitOpWrap.getBit));
		L.RegFunction("toBits", new LuaCSFunction(LuaFramework_BitOpWrap.toBits));
		// Uses ToLua's generic handler for tostring.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// AOT builds such as IL2CPP need this attribute to hand a static method to native Lua as a
	/// callback. The same holds for every wrapper below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int band(IntPtr L)
	{
		int result;
		try
		{
			// Any count other than exactly two is rejected before the stack is read.
			ToLua.CheckArgsCount(L, 2);
			// Lua numbers arrive as doubles. The cast drops the fraction toward zero, so 3.7 gives
			// 3 and -3.7 gives -3. Values outside the int range give an unspecified result.
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.band(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			// Tells Lua that exactly one return value was pushed.
			result = 1;
		}
		catch (Exception e)
		{
			// An exception must not unwind through native Lua frames, so ToLua turns it into a Lua
			// error.
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int bor(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.bor(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int xor(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.xor(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int bnot(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int i = LuaFramework.BitOp.bnot(@int);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int lshift(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.lshift(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int rshift(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.rshift(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getBit(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int int2 = (int)LuaDLL.luaL_checknumber(L, 2);
			int i = LuaFramework.BitOp.getBit(@int, int2);
			LuaDLL.lua_pushinteger(L, i);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int toBits(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			int @int = (int)LuaDLL.luaL_checknumber(L, 1);
			int[] array = LuaFramework.BitOp.toBits(@int);
			ToLua.Push(L, array);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
