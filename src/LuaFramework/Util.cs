using UnityEngine;

namespace LuaFramework
{
    public static class Util
    {
        /// <summary>
        /// Where the game keeps its files.
        /// </summary>
        public static string SavedPath
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// Calls the Lua function module.func with the args and returns its results; null where
        /// Lua has no such function.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = LuaManager.Instance;
            if (luaMgr == null)
            {
                return null;
            }
            return luaMgr.CallFunction(module + "." + func, args);
        }
    }
}
