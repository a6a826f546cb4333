/*
 * Exposes ServiceBridgeImpl to Lua through the ToLua binding. Register declares the class with
 * ServiceBridge as its base and maps each Lua-visible name to a static callback in this class.
 * Each callback reads its arguments from the Lua stack, with the instance in slot 1 and the
 * method's own arguments from slot 2 on. It checks their count and types, calls the matching
 * instance method and returns how many values it pushed. Any exception, including a failed
 * argument check, goes to toluaL_exception so it is reported to Lua as an error.
 */
using System;
using LuaInterface;

public class PlatformService_Internal_ServiceBridgeImplWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass is paired with EndClass below, and every RegFunction and RegVar call between
		// them is attached to this class's Lua table.
		L.BeginClass(typeof(global::PlatformService.Internal.ServiceBridgeImpl), typeof(global::PlatformService.ServiceBridge), null);
		L.RegFunction("callService", callService);
		L.RegFunction("callServiceResp", callServiceResp);
		L.RegFunction("postServiceResp", postServiceResp);
		L.RegFunction("setNotificationCallback", setNotificationCallback);
		L.RegFunction("postNotification", postNotification);
		L.RegFunction("isServiceExist", isServiceExist);
		L.RegFunction("registerService", registerService);
		// The Lua name matches the C# method name letter for letter, so scripts must call
		// regsiterDefaults with this exact spelling.
		L.RegFunction("regsiterDefaults", regsiterDefaults);
		L.RegFunction("newCallId", newCallId);
		// Lua scripts construct instances with New, which is routed to the factory callback below.
		L.RegFunction("New", _CreatePlatformService_Internal_ServiceBridgeImpl);
		// Registering the __tostring metamethod makes tostring(obj) in Lua go through
		// ToLua.op_ToString.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// These three are registered with a getter and a null setter, so Lua can only read them.
		L.RegVar("NODE_NAME_ServiceBridge", get_NODE_NAME_ServiceBridge, null);
		L.RegVar("Message_OnNotification", get_Message_OnNotification, null);
		L.RegVar("Message_OnResp", get_Message_OnResp, null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as a native callback so that ahead-of-time compiled
	/// builds can hand it to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreatePlatformService_Internal_ServiceBridgeImpl(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only the zero-argument form is accepted: X.New() builds an instance, while X.New(1)
			// gives a count of 1 and reaches the throw.
			if (count == 0)
			{
				PlatformService.Internal.ServiceBridgeImpl obj = new PlatformService.Internal.ServiceBridgeImpl();
				// PushObject places the new instance on the Lua stack, and returning 1 tells Lua
				// that one result is waiting there.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: PlatformService.Internal.ServiceBridgeImpl.New");
			}
		}
		catch (Exception e)
		{
			// toluaL_exception turns the C# exception into a Lua error, so it does not escape
			// through the native callback.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int callService(IntPtr L)
	{
		try
		{
			// The count includes the instance, because obj:callService(a, b, c) in Lua puts obj in
			// slot 1 and the three strings in slots 2 to 4.
			ToLua.CheckArgsCount(L, 4);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			System.String arg2 = ToLua.CheckString(L, 4);
			obj.callService(arg0, arg1, arg2);
			// Returning 0 means the call leaves no values for Lua.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int callServiceResp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 5);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			System.String arg2 = ToLua.CheckString(L, 4);
			// CheckDelegate turns the value in slot 5 into a ServiceRespCallback, so a Lua
			// function can be passed as the response handler.
			PlatformService.ServiceBridge.ServiceRespCallback arg3 = (PlatformService.ServiceBridge.ServiceRespCallback)ToLua.CheckDelegate<PlatformService.ServiceBridge.ServiceRespCallback>(L, 5);
			obj.callServiceResp(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int postServiceResp(IntPtr L)
	{
		try
		{
			// The instance plus two strings gives three slots.
			ToLua.CheckArgsCount(L, 3);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			obj.postServiceResp(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setNotificationCallback(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			// The notification handler in slot 3 is converted the same way as the response
			// callback in callServiceResp.
			PlatformService.ServiceBridge.NotificationCallback arg1 = (PlatformService.ServiceBridge.NotificationCallback)ToLua.CheckDelegate<PlatformService.ServiceBridge.NotificationCallback>(L, 3);
			obj.setNotificationCallback(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int postNotification(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.String arg1 = ToLua.CheckString(L, 3);
			obj.postNotification(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isServiceExist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String arg0 = ToLua.CheckString(L, 2);
			System.Boolean o = obj.isServiceExist(arg0);
			// The C# bool is pushed as a Lua boolean, and returning 1 hands that single value back
			// to the script.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int registerService(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			// Slot 2 must hold an object that ToLua can check as an IService; any other value
			// fails the check and is reported as a Lua error.
			PlatformService.IService arg0 = (PlatformService.IService)ToLua.CheckObject<PlatformService.IService>(L, 2);
			obj.registerService(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int regsiterDefaults(IntPtr L)
	{
		try
		{
			// A count of 1 means only the instance is expected, as in obj:regsiterDefaults().
			ToLua.CheckArgsCount(L, 1);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			obj.regsiterDefaults();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int newCallId(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			PlatformService.Internal.ServiceBridgeImpl obj = (PlatformService.Internal.ServiceBridgeImpl)ToLua.CheckObject<PlatformService.Internal.ServiceBridgeImpl>(L, 1);
			System.String o = obj.newCallId();
			// The string from newCallId is pushed as the single Lua result.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NODE_NAME_ServiceBridge(IntPtr L)
	{
		try
		{
			// Each read fetches the static field again and pushes it as a Lua string; it takes no
			// instance argument, so these getters return 1 with nothing else checked.
			LuaDLL.lua_pushstring(L, global::PlatformService.Internal.ServiceBridgeImpl.NODE_NAME_ServiceBridge);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Message_OnNotification(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushstring(L, global::PlatformService.Internal.ServiceBridgeImpl.Message_OnNotification);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Message_OnResp(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushstring(L, global::PlatformService.Internal.ServiceBridgeImpl.Message_OnResp);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
