/*
 * Exposes ServiceBridge to Lua with one function, getInstance, which takes no arguments and
 * returns what ServiceBridge.getInstance gives; any exception raised in it becomes a Lua error
 * through toluaL_exception.
 */
using System;
using LuaInterface;

public class PlatformService_ServiceBridgeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(global::PlatformService.ServiceBridge), typeof(object), null);
		L.RegFunction("getInstance", getInstance);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			PlatformService.ServiceBridge o = PlatformService.ServiceBridge.getInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
