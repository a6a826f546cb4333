/// <summary>
/// Exposes the MonoBehaviour subclass CreateViewToggleInfo to Lua through the tolua runtime.
/// Register declares the class with MonoBehaviour as its base. It binds an equality metamethod, a
/// string metamethod and six fields, each as a getter and setter pair. Every callback is static and
/// reads its target from Lua stack slot 1, and setters read the new value from slot 2. Getters push
/// one value and return 1, while setters return 0. Any exception is caught and handed to
/// toluaL_exception so that it surfaces as a Lua error. Register must run on a LuaState before
/// scripts there can use these members.
/// </summary>
public class CreateViewToggleInfoWrap
{
	public CreateViewToggleInfoWrap(){}

	public static void Register(LuaInterface.LuaState L)
	{
		// Everything registered between BeginClass and EndClass attaches to this class, so
		// EndClass must come last.
		L.BeginClass(typeof(CreateViewToggleInfo), typeof(UnityEngine.MonoBehaviour), null);
		// Lua's == on two userdata of this class is routed to op_Equality instead of plain
		// reference identity.
		L.RegFunction("__eq",op_Equality);
		L.RegFunction("__tostring",LuaInterface.ToLua.op_ToString);
		// Each RegVar links one Lua field name to its getter and setter, and each name matches the
		// C# field it reads and writes.
		L.RegVar("gameid",get_gameid,set_gameid);
		L.RegVar("uuid",get_uuid,set_uuid);
		L.RegVar("mode",get_mode,set_mode);
		L.RegVar("ruleid",get_ruleid,set_ruleid);
		L.RegVar("value",get_value,set_value);
		L.RegVar("index",get_index,set_index);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native-callable LuaCSFunction, which ahead-of-time
	/// platforms need in order to call it from Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			// A call with any count other than two arguments raises an error before either slot is
			// read.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// A slot holding something that is not a UnityEngine.Object throws
			// InvalidCastException, which the catch below turns into a Lua error.
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal
			// to a null one.
			bool o = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_gameid(System.IntPtr L)
	{
		// o is declared before the try so the catch still holds whatever slot 1 gave and can pass
		// it, with the nil-index message, to toluaL_exception.
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// If slot 1 held nil, obj is null and the field read below throws. A wrong type throws
			// InvalidCastException at this cast.
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.Int32 ret = obj.gameid;
			// The value is returned as one Lua integer, and the return of 1 tells Lua how many
			// results were pushed.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index gameid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_uuid(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.String ret = obj.uuid;
			// uuid is the only string field, so it is pushed with lua_pushstring rather than
			// lua_pushinteger.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uuid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mode(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.Int32 ret = obj.mode;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index mode on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ruleid(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.Int32 ret = obj.ruleid;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index ruleid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_value(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.Int32 ret = obj.value;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index value on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_index(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			System.Int32 ret = obj.index;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index index on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_gameid(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// luaL_checknumber raises a Lua error when slot 2 is not a number. The cast truncates
			// toward zero, so 3.7 stores 3 and -2.9 stores -2.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.gameid = arg0;
			// Returning 0 means the assignment leaves no results on the Lua stack.
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index gameid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_uuid(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// CheckString makes Lua's uuid assignment the only one that expects a string rather
			// than a number.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.uuid = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index uuid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mode(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// mode uses the same truncating conversion as gameid, so fractional numbers from Lua
			// lose their fraction.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.mode = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index mode on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_ruleid(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// ruleid is converted in the same way, and a non-number raises an error before the
			// field changes.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.ruleid = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index ruleid on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_value(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// value follows the same pattern, so a failed check leaves the field unchanged.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.value = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index value on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_index(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			CreateViewToggleInfo obj = (CreateViewToggleInfo)o;
			// index is the last bound field. Like the other setters, it only writes after both
			// slots have been read without error.
			System.Int32 arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.index = arg0;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index index on a nil value");
		}
	}
}
