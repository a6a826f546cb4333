/*
 * Tests that run Lua chunks through the shared scene and check what scripts see of three C# types
 * exposed to Lua: the service bridge, the bit-operation table and the toggle component. Each chunk
 * defines global Lua tables with Scene.Run, and C# reads them back with Util.CallMethod. Bridge
 * replies from native services are checked before and after Host.Frame, because they arrive only
 * on the next frame.
 */
using LuaFramework;
using UnityEngine;
using Xunit;

public class LuaJobsTests
{
    [Fact]
    public void ScriptsUseTheBridge()
    {
        // The script checks the bridge constants and that assigning to one raises an error. It
        // checks argument errors by message pattern and stores its callback results in a global
        // Seen table, whose get function lets C# read them afterwards. The output is captured
        // because missing-callback messages are printed rather than thrown.
        string output = Scene.Output(() => Scene.Run(@"
            local bridge = PlatformService.ServiceBridge.getInstance()
            local Impl = PlatformService.Internal.ServiceBridgeImpl
            assert(bridge:isServiceExist('echo') and not bridge:isServiceExist('nothing'))
            assert(string.find(bridge:newCallId(), '^callId:'))
            assert(Impl.NODE_NAME_ServiceBridge == 'ServiceBridge' and Impl.Message_OnNotification == 'OnNotification' and Impl.Message_OnResp == 'OnResp')
            assert(not pcall(function() Impl.Message_OnResp = 'x' end) and Impl.Message_OnResp == 'OnResp')

            local function fails(pattern, f, ...)
                local ok, err = pcall(f, ...)
                assert(not ok and string.find(err, pattern), tostring(err))
            end
            fails('invalid arguments to ctor', Impl.New, 1)
            fails('wrong number of arguments', bridge.isServiceExist, bridge)
            fails('string expected', bridge.callService, bridge, 'id', 5, 'x')
            fails('service not found %[nothing%]', bridge.callService, bridge, '', 'nothing', '')

            Seen = {}
            function Seen.get(key) return Seen[key] end
            bridge:callServiceResp('l1', 'echo', 'hi', function(callId, data) Seen.reply = callId .. '=' .. data end)
            bridge:setNotificationCallback('news', function(type, data) Seen.note = type .. '=' .. data end)
            bridge:postNotification('news', '{""type"":""news"",""data"":""fresh""}')
            bridge:postServiceResp('l3', '{""callId"":""l3"",""data"":""""}')
            bridge:callService('l2', 'echo', 'x')"));

        // No callback was ever set up for l3, so posting its reply only printed this line during
        // the run.
        Assert.Contains("no service resp callback setup [l3]", output);
        Assert.Equal("news=fresh", Util.CallMethod("Seen", "get", "note")[0]);
        // The echo service replies on the next frame, so l1's callback has not run yet.
        Assert.Null(Util.CallMethod("Seen", "get", "reply")[0]);
        // The frame delivers both echo replies; l2 was sent with callService, so its reply has no
        // callback and only logs.
        Assert.Contains("no service resp callback setup [l2]", Scene.Output(() => Host.Frame(0.1f)));
        Assert.Equal("l1=hi", Util.CallMethod("Seen", "get", "reply")[0]);
    }

    [Fact]
    public void ScriptsUseBitOp()
    {
        // Results are signed 32-bit: lshift(1, 31) gives -0x80000000, and rshift of that by 31
        // gives 1, so rshift fills with zeros. band(7.9, -3.9) == 5 shows fractions truncate
        // toward zero, since 7 & -3 = 5 while 7 & -4 would be 4. -0x7FFFFFFF is 0x80000001, so
        // both end bits are 1. A missing or non-number argument raises an error.
        Scene.Run(@"
            local bit = LuaFramework.BitOp
            assert(bit.band(-1, 0xF0) == 0xF0)
            assert(bit.bor(0x70000000, -0x80000000) == -0x10000000)
            assert(bit.xor(-1, 5) == -6)
            assert(bit.bnot(0) == -1)
            assert(bit.lshift(1, 31) == -0x80000000)
            assert(bit.rshift(-0x80000000, 31) == 1)
            assert(bit.getBit(-0x80000000, 31) == 1 and bit.getBit(4, 1) == 0)
            assert(bit.band(7.9, -3.9) == 5)
            local bits = bit.toBits(-0x7FFFFFFF)
            assert(#bits == 32 and bits[1] == 1 and bits[2] == 0 and bits[32] == 1)
            assert(not pcall(bit.band, 1))
            assert(not pcall(bit.band, 1, {}))");
    }

    [Fact]
    public void ScriptsReadAndWriteAToggle()
    {
        CreateViewToggleInfo toggle = new GameObject("toggle").AddComponent<CreateViewToggleInfo>();
        CreateViewToggleInfo other = new GameObject("other").AddComponent<CreateViewToggleInfo>();
        toggle.gameid = 1;
        toggle.uuid = "u1";
        toggle.mode = 2;
        toggle.ruleid = 3;
        toggle.value = 4;
        toggle.index = 5;
        Scene.Run(@"
            Toggles = {}
            function Toggles.edit(t, same, other)
                assert(t.gameid == 1 and t.uuid == 'u1' and t.mode == 2 and t.ruleid == 3 and t.value == 4 and t.index == 5)
                t.gameid = 2.9 t.uuid = 'u2' t.mode = -2.9 t.ruleid = 7 t.value = 8 t.index = 9
                assert(not pcall(function() t.uuid = 5 end))
                return t == same, t == other
            end");

        // The toggle is passed twice, so t == same compares two Lua values for one C# object;
        // other is a distinct component.
        object[] equal = Util.CallMethod("Toggles", "edit", toggle, toggle, other);

        Assert.Equal(new object[] { true, false }, equal);
        // 2.9 and -2.9 were stored as 2 and -2, truncated toward zero, and the rejected uuid
        // assignment left 'u2' in place.
        Assert.Equal((2, "u2", -2, 7, 8, 9), (toggle.gameid, toggle.uuid, toggle.mode, toggle.ruleid, toggle.value, toggle.index));
    }
}
