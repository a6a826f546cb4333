/*
 * Tests of the C# ServiceBridge in the shared scene: routing to C#-registered and native services,
 * reply and notification callbacks, platform selection of the native backend, and the Escape key
 * handling. Reply and notification callbacks are kept per call id or per type. A missing callback
 * is logged as a console line rather than thrown, so tests capture output to check it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LuaFramework;
using PlatformService;
using PlatformService.Internal;
using UnityEngine;
using Xunit;
using JavaServiceBridge = com.evrotra.game.android.service.ServiceBridge;

public class ServiceBridgeTests
{
    [Fact]
    public void CSharpServiceGetsItsCallsAndWinsOverANativeOne()
    {
        List<string> calls = new List<string>();
        Scene.Bridge.registerService(new CallbackService("cs", (callId, data) => calls.Add(callId + "|" + data)));
        JavaServiceBridge.getInstance().addService("both", data => "native");
        // The name "both" now exists on the native side and as a C# service; the call below must
        // reach the C# one.
        Scene.Bridge.registerService(new CallbackService("both", (callId, data) => calls.Add("C# " + data)));
        string reply = null;

        Scene.Bridge.callService("c1", "cs", "a");
        // An empty call id is replaced by a generated one starting with "callId:", as the second
        // recorded call shows.
        Scene.Bridge.callServiceResp("", "cs", "b", null);
        Scene.Bridge.callServiceResp("c2", "both", "x", (callId, data) => reply = data);
        Host.Frame(0.1f);

        Assert.Equal("c1|a", calls[0]);
        Assert.Matches("^callId:.+\\|b$", calls[1]);
        Assert.Equal("C# x", calls[2]);
        // The C# service never posts a reply, so the callback for c2 does not run, even after a
        // frame.
        Assert.Null(reply);
        Assert.True(Scene.Bridge.isServiceExist("cs"));
        Assert.True(Scene.Bridge.isServiceExist("echo"));
        Assert.False(Scene.Bridge.isServiceExist("none"));
    }

    [Fact]
    public void UnknownServiceThrowsAndLeavesNoPendingCallback()
    {
        Exception e = Assert.Throws<Exception>(() => Scene.Bridge.callServiceResp("u1", "none", "x", (callId, data) => { }));
        Assert.Equal("service not found [none]", e.Message);
        // The failed call leaves no callback for u1, so a reply for it only logs.
        Assert.Contains("no service resp callback setup [u1]", Scene.Output(() => Scene.Bridge.postServiceResp("u1", "{\"callId\":\"u1\",\"data\":\"\"}")));
    }

    [Fact]
    public void NativeServiceRepliesAtTheNextFrame()
    {
        string reply = null;
        Scene.Bridge.callServiceResp("n1", "echo", "ping", (callId, data) => reply = callId + "=" + data);

        // The test scene reports Android, so the native backend is the Android variant.
        Assert.IsType<ServiceBridgeNativeAndroid>(ServiceBridgeNative.getInstance());
        Assert.Null(reply);
        Host.Frame(0.1f);
        Assert.Equal("n1=ping", reply);

        // getInstance caches its result in a private static field; clearing it forces a fresh
        // choice based on the platform, and the finally block restores both the field and the
        // platform for later tests.
        FieldInfo instance = typeof(ServiceBridgeNative).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        object android = instance.GetValue(null);
        instance.SetValue(null, null);
        Application.platform = RuntimePlatform.WebGLPlayer;
        try
        {
            Assert.IsType<ServiceBridgeNativeNone>(ServiceBridgeNative.getInstance());
        }
        finally
        {
            Application.platform = RuntimePlatform.Android;
            instance.SetValue(null, android);
        }
    }

    [Fact]
    public void ReplyReachesItsCallbackOnce()
    {
        Scene.Bridge.registerService(new CallbackService("sink", (callId, data) => { }));
        List<string> replies = new List<string>();
        Scene.Bridge.callServiceResp("r1", "sink", "", (callId, data) => replies.Add(callId + "=" + data));

        Scene.Bridge.postServiceResp("r1", "{\"callId\":\"r1\",\"data\":\"done\"}");
        // This service posts its reply during the call itself, so r2 reaching its callback shows
        // the callback is registered before the service is invoked.
        Scene.Bridge.registerService(new CallbackService("at once", (callId, data) => Scene.Bridge.postServiceResp(callId, "{\"callId\":\"" + callId + "\",\"data\":\"now\"}")));
        Scene.Bridge.callServiceResp("r2", "at once", "", (callId, data) => replies.Add(callId + "=" + data));
        string again = Scene.Output(() => Scene.Bridge.postServiceResp("r1", "{\"callId\":\"r1\",\"data\":\"again\"}"));
        string unknown = Scene.Output(() => Scene.Bridge.postServiceResp("r9", "{\"callId\":\"r9\",\"data\":\"\"}"));

        Assert.Equal(new[] { "r1=done", "r2=now" }, replies);
        // A delivered reply removes its callback, so a second reply for r1 only logs.
        Assert.Contains("no service resp callback setup [r1]", again);
        Assert.Contains("no service resp callback setup [r9]", unknown);
    }

    [Fact]
    public void NotificationReachesTheCallbackSetLastForItsType()
    {
        List<string> seen = new List<string>();
        Scene.Bridge.setNotificationCallback("login", (type, data) => seen.Add("replaced"));
        // Setting a callback for the same type replaces the earlier one, so "replaced" is never
        // recorded.
        Scene.Bridge.setNotificationCallback("login", (type, data) => seen.Add(type + "=" + data));

        Scene.Bridge.postNotification("login", "{\"type\":\"login\",\"data\":\"ok\"}");
        string output = Scene.Output(() => Scene.Bridge.postNotification("logout", "{\"type\":\"logout\",\"data\":\"\"}"));

        Assert.Equal(new[] { "login=ok" }, seen);
        Assert.Contains("no notification callback setup [logout]", output);
    }

    [Fact]
    public void EscapeCallsViewManagerOnMenuBack()
    {
        Scene.Run("backs = 0 ViewManager = { OnMenuBack = function() backs = backs + 1 end } Probe = { backs = function() return backs end }");

        Host.Frame(0.1f);
        // Only the frame with Escape calls ViewManager.OnMenuBack. The count comes back from Lua
        // as a double.
        Host.Frame(0.1f, KeyCode.Escape);
        Assert.Equal(1.0, Util.CallMethod("Probe", "backs")[0]);

        Scene.Run("ViewManager = nil");
        // With ViewManager removed, an Escape frame must not throw.
        Host.Frame(0.1f, KeyCode.Escape);
    }
}
