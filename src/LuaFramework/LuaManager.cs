using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// Starts Lua with the wraps bound, runs scripts and calls their functions.
    /// </summary>
    public class LuaManager : MonoBehaviour
    {
        public static LuaManager Instance { get; private set; }

        LuaState lua;

        void Awake()
        {
            lua = new LuaState();
            LuaBinder.Bind(lua);
            Instance = this;
        }

        public void DoFile(string fileName)
        {
            lua.DoFile(fileName);
        }

        /// <summary>
        /// funcName may be dotted, as module.func; null where there is no such function.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            return lua.Call(funcName, args);
        }
    }
}
