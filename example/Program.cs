using System;
using System.IO;
using LuaFramework;
using PlatformService;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part as the Android player, runs the script given, then one frame for
/// each line of standard input ("Escape" presses the back key in its frame).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        LuaManager lua = Start(Path.Combine(Path.GetTempPath(), "game-data"));
        lua.DoFile(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Frame(0.1f, line.Trim() == "Escape" ? new[] { KeyCode.Escape } : new KeyCode[0]);
        }
        return 0;
    }

    /// <summary>
    /// The Android player with its data folder, the Java bridge's native service echo (its reply
    /// is the call's data), and the first scene: ServiceBridgeInitor and LuaManager.
    /// </summary>
    public static LuaManager Start(string dataPath)
    {
        Application.isEditor = false;
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = dataPath;
        Directory.CreateDirectory(dataPath);
        com.evrotra.game.android.service.ServiceBridge.getInstance().addService("echo", data => data);

        GameObject main = new GameObject("Main");
        main.AddComponent<ServiceBridgeInitor>();
        return main.AddComponent<LuaManager>();
    }
}
