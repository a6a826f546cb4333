/*
 * Exposes the static bit operations of LuaFramework.BitOp to Lua scripts through the tolua binding
 * layer. Register must be run against a LuaState to install each callback under its Lua name in
 * the class table. After that, Lua calls enter the private callbacks, which read arguments off the
 * Lua stack, forward them to BitOp and push the result back. Any exception is turned into a Lua
 * error instead of propagating out of the callback.
 */
using System;
using LuaInterface;

public class LuaFramework_BitOpWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass opens the class table for BitOp with object as its base, and every
		// RegFunction until EndClass lands in that table, so this order must be kept.
		L.BeginClass(typeof(LuaFramework.BitOp), typeof(object), null);
		L.RegFunction("band", band);
		L.RegFunction("bor", bor);
		L.RegFunction("xor", xor);
		L.RegFunction("bnot", bnot);
		L.RegFunction("lshift", lshift);
		L.RegFunction("rshift", rshift);
		L.RegFunction("getBit", getBit);
		L.RegFunction("toBits", toBits);
		// __tostring uses the shared tolua formatter, so printing the class from Lua needs no
		// BitOp-specific method.
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets the native Lua runtime call this static method under ahead-of-time
	/// compilation, and every callback here carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int band(IntPtr L)
	{
		int result;
		try
		{
			// Exactly two arguments are required; any other count throws and is reported through
			// the catch below.
			ToLua.CheckArgsCount(L, 2);
			// luaL_checknumber raises a Lua error for a non-numeric argument, and the cast to int
			// drops any fraction, so 5.9 becomes 5.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.band(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
			// The return value tells Lua how many results were pushed, which is one here.
			result = 1;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the exception into a Lua error, and its return value is
			// passed back as this callback's result.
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.bor(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.xor(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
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
			// bnot takes a single operand, so only one argument is checked and read.
			ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int o = LuaFramework.BitOp.bnot(arg0);
			LuaDLL.lua_pushinteger(L, o);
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.lshift(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.rshift(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = LuaFramework.BitOp.getBit(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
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
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			int[] o = LuaFramework.BitOp.toBits(arg0);
			// Unlike the other callbacks, toBits returns an int array, so it is pushed through
			// ToLua.Push instead of lua_pushinteger.
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
