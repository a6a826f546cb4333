using System;
using System.IO;
using LuaFramework;
using PlatformService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene that the start builds, once for the process, as the engine and the singletons are.
/// </summary>
static class Scene
{
    internal static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests");

    internal static readonly LuaManager Lua = Program.Start(DataPath);

    internal static readonly ServiceBridge Bridge = ServiceBridge.getInstance();

    internal static void Run(string lua)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, lua);
        Lua.DoFile(file);
    }

    /// <summary>
    /// What the action writes to the console: Debug's lines and Lua's print.
    /// </summary>
    internal static string Output(Action action)
    {
        TextWriter output = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
        return captured.ToString();
    }
}
