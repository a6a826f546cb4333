// Stand-in for ToLua's binding layer (LuaInterface) and its native Lua runtime: a real Lua VM
// through MoonSharp. An IntPtr L names the stack of the C# call under way: its arguments, from
// index 1, and the results it pushes. A wrapper's error is a Lua error that pcall catches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Platforms;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buffer)
        {
            this.buffer = buffer;
        }
    }

    public class LuaState
    {
        /// <summary>
        /// The stacks of the C# calls under way, innermost last; L is a stack's place here, from 1.
        /// </summary>
        static readonly List<LuaStack> calls = new List<LuaStack>();

        readonly Script script = new Script();

        internal readonly Dictionary<Type, LuaClass> classes = new Dictionary<Type, LuaClass>();

        LuaClass current;

        /// <summary>
        /// MoonSharp takes the UnityEngine stand-in for Unity and sets itself up for it, with a
        /// print that goes nowhere and a script loader that fails (its message is dropped here);
        /// it runs on plain .NET.
        /// </summary>
        static LuaState()
        {
            TextWriter output = Console.Out;
            Console.SetOut(TextWriter.Null);
            Script.GlobalOptions.Platform = new DotNetCorePlatformAccessor();
            Console.SetOut(output);
        }

        public void BeginClass(Type t, Type baseType, string name)
        {
            current = new LuaClass(this, t, baseType);
            classes[t] = current;
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            current.functions[name] = func;
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            current.vars[name] = new[] { get, set };
        }

        /// <summary>
        /// The class is reached in Lua under its full name, its namespace as nested tables.
        /// </summary>
        public void EndClass()
        {
            string[] path = current.Type.FullName.Split('.');
            Table table = script.Globals;
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (table.Get(path[i]).Type != DataType.Table)
                {
                    table.Set(path[i], DynValue.NewTable(script));
                }
                table = table.Get(path[i]).Table;
            }
            table.Set(path[path.Length - 1], UserData.CreateStatic(current));
        }

        public void DoFile(string fileName)
        {
            script.DoString(File.ReadAllText(fileName), null, fileName);
        }

        /// <summary>
        /// Calls the Lua function of that dotted name with the args and returns its results, or
        /// null where there is no such function.
        /// </summary>
        public object[] Call(string funcName, params object[] args)
        {
            DynValue func = DynValue.NewTable(script.Globals);
            foreach (string part in funcName.Split('.'))
            {
                func = func.Type == DataType.Table ? func.Table.Get(part) : DynValue.Nil;
            }
            if (func.Type != DataType.Function)
            {
                return null;
            }
            DynValue result = script.Call(func, args.Select(ToValue).ToArray());
            return result.Type == DataType.Tuple ? result.Tuple.Select(v => v.ToObject()).ToArray() : new[] { result.ToObject() };
        }

        internal static LuaStack Stack(IntPtr L)
        {
            return calls[(int)L - 1];
        }

        internal DynValue Invoke(LuaCSFunction func, params DynValue[] args)
        {
            LuaStack stack = new LuaStack { state = this, args = args };
            calls.Add(stack);
            try
            {
                int count = func(new IntPtr(calls.Count));
                return DynValue.NewTuple(stack.results.Skip(stack.results.Count - count).ToArray());
            }
            finally
            {
                calls.RemoveAt(calls.Count - 1);
            }
        }

        /// <summary>
        /// A C# object gets the class registered for its type or its nearest registered base.
        /// </summary>
        internal DynValue ToValue(object o)
        {
            if (o == null || o is string || o is bool || o.GetType().IsPrimitive || o is Array)
            {
                return DynValue.FromObject(script, o);
            }
            LuaClass luaClass = null;
            for (Type t = o.GetType(); luaClass == null && t != null; t = t.BaseType)
            {
                classes.TryGetValue(t, out luaClass);
            }
            return UserData.Create(o, luaClass ?? new LuaClass(this, o.GetType(), null));
        }

        /// <summary>
        /// A delegate of type T whose call calls the Lua function with its arguments.
        /// </summary>
        internal Delegate ToDelegate<T>(DynValue func)
        {
            ParameterExpression[] parameters = typeof(T).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Func<object[], DynValue> call = args => script.Call(func, args.Select(ToValue).ToArray());
            Expression body = Expression.Invoke(Expression.Constant(call), Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            return Expression.Lambda(typeof(T), body, parameters).Compile();
        }
    }

    class LuaStack
    {
        internal LuaState state;

        internal DynValue[] args;

        internal readonly List<DynValue> results = new List<DynValue>();
    }

    /// <summary>
    /// A registered class: its functions and its variables (getter, setter), with those of its
    /// registered base reachable through it.
    /// </summary>
    class LuaClass : IUserDataDescriptor
    {
        readonly LuaState state;

        readonly Type type;

        readonly Type baseType;

        internal readonly Dictionary<string, LuaCSFunction> functions = new Dictionary<string, LuaCSFunction>();

        internal readonly Dictionary<string, LuaCSFunction[]> vars = new Dictionary<string, LuaCSFunction[]>();

        internal LuaClass(LuaState state, Type type, Type baseType)
        {
            this.state = state;
            this.type = type;
            this.baseType = baseType;
        }

        public string Name
        {
            get { return Type.FullName; }
        }

        public Type Type
        {
            get { return type; }
        }

        IEnumerable<LuaClass> WithBases()
        {
            LuaClass luaClass = this;
            while (luaClass != null)
            {
                yield return luaClass;
                LuaClass next = null;
                if (luaClass.baseType != null)
                {
                    state.classes.TryGetValue(luaClass.baseType, out next);
                }
                luaClass = next;
            }
        }

        DynValue[] Self(object obj)
        {
            return obj == null ? new DynValue[0] : new[] { state.ToValue(obj) };
        }

        public DynValue Index(Script script, object obj, DynValue index, bool isDirectIndexing)
        {
            foreach (LuaClass luaClass in WithBases())
            {
                LuaCSFunction func;
                LuaCSFunction[] accessors;
                if (luaClass.functions.TryGetValue(index.String, out func))
                {
                    return DynValue.NewCallback((context, args) => state.Invoke(func, args.GetArray()));
                }
                if (luaClass.vars.TryGetValue(index.String, out accessors))
                {
                    return state.Invoke(accessors[0], Self(obj));
                }
            }
            return null;
        }

        public bool SetIndex(Script script, object obj, DynValue index, DynValue value, bool isDirectIndexing)
        {
            foreach (LuaClass luaClass in WithBases())
            {
                LuaCSFunction[] accessors;
                if (luaClass.vars.TryGetValue(index.String, out accessors))
                {
                    if (accessors[1] == null)
                    {
                        throw new ScriptRuntimeException(index.String + " is read-only");
                    }
                    state.Invoke(accessors[1], Self(obj).Append(value).ToArray());
                    return true;
                }
            }
            return false;
        }

        public string AsString(object obj)
        {
            return obj == null ? Name : obj.ToString();
        }

        public DynValue MetaIndex(Script script, object obj, string metaname)
        {
            return obj == null || metaname == "__index" ? null : Index(script, obj, DynValue.NewString(metaname), true);
        }

        public bool IsTypeCompatible(Type type, object obj)
        {
            return type.IsInstanceOfType(obj);
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaState.Stack(L).args.Length;
        }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            double? number = ToLua.Arg(L, stackPos).CastToNumber();
            if (number == null)
            {
                throw ToLua.ArgError(L, stackPos, "number");
            }
            return number.Value;
        }

        public static void lua_pushinteger(IntPtr L, int n)
        {
            LuaState.Stack(L).results.Add(DynValue.NewNumber(n));
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            LuaState.Stack(L).results.Add(DynValue.NewBoolean(value));
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            LuaState.Stack(L).results.Add(str == null ? DynValue.Nil : DynValue.NewString(str));
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            throw new ScriptRuntimeException(message);
        }

        /// <summary>
        /// Raises the exception as a Lua error.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e)
        {
            throw e as ScriptRuntimeException ?? new ScriptRuntimeException(e.Message);
        }

        /// <summary>
        /// With a nil receiver, raises msg instead of the exception's message.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            return toluaL_exception(L, o == null ? new ScriptRuntimeException(msg) : e);
        }
    }

    public static class ToLua
    {
        internal static DynValue Arg(IntPtr L, int stackPos)
        {
            DynValue[] args = LuaState.Stack(L).args;
            return stackPos <= args.Length ? args[stackPos - 1] : DynValue.Nil;
        }

        internal static ScriptRuntimeException ArgError(IntPtr L, int stackPos, string expected)
        {
            return new ScriptRuntimeException("bad argument #" + stackPos + " (" + expected + " expected, got " + Arg(L, stackPos).Type.ToLuaTypeString() + ")");
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int given = LuaDLL.lua_gettop(L);
            if (given != count)
            {
                throw new ScriptRuntimeException("wrong number of arguments: " + given + " given, " + count + " expected");
            }
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            DynValue value = Arg(L, stackPos);
            if (value.Type != DataType.String && !value.IsNil())
            {
                throw ArgError(L, stackPos, "string");
            }
            return value.String;
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            object o = Arg(L, stackPos).ToObject();
            if (o != null && !(o is T))
            {
                throw ArgError(L, stackPos, typeof(T).FullName);
            }
            return o;
        }

        /// <summary>
        /// A Lua function becomes a T that calls it; a T or nil is taken as it is.
        /// </summary>
        public static Delegate CheckDelegate<T>(IntPtr L, int stackPos)
        {
            DynValue value = Arg(L, stackPos);
            if (value.Type == DataType.Function)
            {
                return LuaState.Stack(L).state.ToDelegate<T>(value);
            }
            object o = value.ToObject();
            if (o != null && !(o is T))
            {
                throw ArgError(L, stackPos, "function");
            }
            return (Delegate)o;
        }

        public static object ToObject(IntPtr L, int stackPos)
        {
            return Arg(L, stackPos).ToObject();
        }

        public static void PushObject(IntPtr L, object obj)
        {
            LuaState.Stack(L).results.Add(LuaState.Stack(L).state.ToValue(obj));
        }

        /// <summary>
        /// The array arrives as a Lua table, its first element at index 1.
        /// </summary>
        public static void Push(IntPtr L, int[] array)
        {
            PushObject(L, array);
        }

        public static int op_ToString(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Convert.ToString(ToObject(L, 1)));
            return 1;
        }
    }
}
