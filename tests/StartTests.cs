/*
 * Tests of startup and of ByteBuffer. The first test checks that the started scene holds a
 * ServiceBridgeImpl and its GameObject, then runs Main.lua and checks its console output across
 * two frames. The second writes one value of each kind into a ByteBuffer, checks the byte layout
 * at fixed offsets, and reads everything back in the same order.
 */
using System;
using System.IO;
using System.Text;
using LuaFramework;
using LuaInterface;
using PlatformService.Internal;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartBuildsTheBridgeAndRunsItsScriptWithTheWrapsBound()
    {
        Assert.IsType<ServiceBridgeImpl>(Scene.Bridge);
        Assert.NotNull(GameObject.Find(ServiceBridgeImpl.NODE_NAME_ServiceBridge));

        string output = Scene.Output(() =>
        {
            Scene.Lua.DoFile(Path.Combine(AppContext.BaseDirectory, "Main.lua"));
            Host.Frame(0.1f);
            Host.Frame(0.1f, KeyCode.Escape);
        });

        // Main.lua's first printed line must be 8, the echo reply must come back on a frame, and
        // Escape must reach its OnMenuBack.
        Assert.StartsWith("8" + Environment.NewLine, output);
        Assert.Contains("echo replied: hello from Lua", output);
        Assert.Contains("ViewManager.OnMenuBack", output);
    }

    [Fact]
    public void ByteBufferReadsBackEveryWrite()
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteByte(200);
        buffer.WriteInt(-5);
        buffer.WriteShort(65535);
        buffer.WriteLong(long.MinValue);
        buffer.WriteFloat(1.0f);
        buffer.WriteDouble(-2.5);
        buffer.WriteString("é");
        buffer.WriteBytes(new byte[] { 1, 2 });
        buffer.WriteBuffer(new LuaByteBuffer(new byte[] { 3 }));
        buffer.WriteBufferNoLen(new LuaByteBuffer(new byte[] { 4, 5 }));
        buffer.WriteBytesNoLen(Encoding.UTF8.GetBytes("ab"));
        byte[] bytes = buffer.ToBytes();

        // Offsets follow the widths written: 1 byte, then 4, then 2, then 8, so the float starts
        // at 15. 1.0f is stored big-endian as 3F 80 00 00.
        Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, bytes[15..19]);
        Assert.Equal(new byte[] { 0xC0, 0x04, 0, 0, 0, 0, 0, 0 }, bytes[19..27]);
        // The string's length prefix is the two bytes 2, 0, followed by the UTF-8 bytes of "é".
        Assert.Equal(new byte[] { 2, 0, 0xC3, 0xA9 }, bytes[27..31]);

        ByteBuffer read = new ByteBuffer(bytes);
        Assert.Equal(200, read.ReadByte());
        Assert.Equal(-5, read.ReadInt());
        // The short written as 65535 reads back as 65535, not -1.
        Assert.Equal(65535, read.ReadShort());
        Assert.Equal(long.MinValue, read.ReadLong());
        Assert.Equal(1.0f, read.ReadFloat());
        Assert.Equal(-2.5, read.ReadDouble());
        Assert.Equal("é", read.ReadString());
        Assert.Equal(new byte[] { 1, 2 }, read.ReadBytes());
        Assert.Equal(new byte[] { 3 }, read.ReadBuffer().buffer);
        Assert.Equal(new byte[] { 4, 5 }, read.ReadBufferLen(2).buffer);
        Assert.Equal("ab", read.ReadStringLen(2));

        // All bytes have been consumed, so asking for 3 returns an empty array, while ReadInt
        // throws EndOfStreamException.
        Assert.Empty(read.ReadBytesLen(3));
        Assert.Throws<EndOfStreamException>(() => read.ReadInt());
    }
}
