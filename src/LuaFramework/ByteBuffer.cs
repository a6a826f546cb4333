/*
 * Wraps a MemoryStream with a BinaryWriter or a BinaryReader to build and parse binary messages.
 * The constructor fixes the mode. With no data, or null data, only the writer exists, so only the
 * Write methods, Flush and ToBytes work. With data, only the reader exists, so only the Read
 * methods work. Integers use BinaryWriter's little-endian layout, while floats and doubles have
 * their bytes reversed. Strings carry a 2-byte length prefix and byte arrays a 4-byte one, and
 * each Read method mirrors its matching Write.
 */
using System;
using System.IO;
using System.Text;

namespace LuaFramework
{
    /// <summary>
    /// 解析封装类
    /// </summary>
   public class ByteBuffer
    {
        MemoryStream stream;
        BinaryWriter writer;
        BinaryReader reader;

        public ByteBuffer()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

        public ByteBuffer(byte[] data)
        {
            if (data != null)
            {
                stream = new MemoryStream(data);
                reader = new BinaryReader(stream);
            }
            else {
                stream = new MemoryStream();
                writer = new BinaryWriter(stream);
            }
        }

        /// <summary>
        /// Closes whichever of writer or reader exists, then the stream. Afterwards every field is
        /// null, so any further call on this buffer throws.
        /// </summary>
        public void Close()
        {
            if (writer != null) writer.Close();
            if (reader != null) reader.Close();

            stream.Close();
            writer = null;
            reader = null;
            stream = null;
        }

        #region 写数据
        public void WriteByte(byte v)
        {
            writer.Write(v);
        }

        public void WriteInt(int v)
        {
            writer.Write(v);
        }

        public void WriteShort(ushort v)
        {
            writer.Write(v);
        }

        public void WriteLong(long v)
        {
            writer.Write(v);
        }

        public void WriteFloat(float v)
        {
			// BitConverter gives host-order bytes. Reversing them and writing the resulting float
			// puts the value on the stream in the opposite byte order from WriteInt, which is
			// big-endian on a little-endian host.
			byte[] temp=BitConverter.GetBytes (v);
            Array.Reverse(temp);
            writer.Write (BitConverter.ToSingle (temp,0));
        }

        public void WriteDouble(double v)
        {
            byte[] temp = BitConverter.GetBytes(v);
            Array.Reverse(temp);
            writer.Write(BitConverter.ToDouble(temp, 0));
        }

        /// <summary>
        /// The prefix is a 2-byte ushort count of UTF-8 bytes, not characters, so a string must
        /// encode to at most 65535 bytes; for example "é" counts as 2.
        /// </summary>
        public void WriteString(string v)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(v);
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void WriteBytes(byte[] v)
        {
            // Unlike WriteString, the prefix here is a 4-byte int. WriteBytesNoLen writes the raw
            // bytes only, so its reader must already know the length and use ReadBytesLen or
            // ReadBufferLen.
            writer.Write(v.Length);
            writer.Write(v);
        }

        public void WriteBytesNoLen(byte[] v)
        {
            writer.Write(v);
        }

        public void WriteBuffer(LuaInterface.LuaByteBuffer strBuffer)
        {
            WriteBytes(strBuffer.buffer);
        }

        public void WriteBufferNoLen(LuaInterface.LuaByteBuffer strBuffer)
        {
            WriteBytesNoLen(strBuffer.buffer);
        }
        #endregion

        #region 读数据
        public byte ReadByte()
        {
            return reader.ReadByte();
        }

        public int ReadInt()
        {
            return reader.ReadInt32();
        }

        public ushort ReadShort()
        {
            // Reads the same 2 bytes WriteShort wrote, and the cast restores values above 32767:
            // stored 0xFFFF reads as -1, then becomes 65535.
            return (ushort)reader.ReadInt16();
        }

        public long ReadLong()
        {
            return reader.ReadInt64();
        }

        public float ReadFloat()
        {
			// Reverses the bytes again, undoing WriteFloat's reversal so the value comes back in
			// host order.
			byte[] temp = BitConverter.GetBytes(reader.ReadSingle());
            Array.Reverse(temp);
            return BitConverter.ToSingle(temp, 0);
        }

        public double ReadDouble()
        {
            byte[] temp = BitConverter.GetBytes(reader.ReadDouble());
            Array.Reverse(temp);
            return BitConverter.ToDouble(temp, 0);
        }

        public string ReadString()
        {
            ushort len = ReadShort();
            // BinaryReader.ReadBytes returns fewer bytes if the stream ends early, so a truncated
            // message yields a shorter string rather than an exception.
            byte[] buffer = reader.ReadBytes(len);
            return Encoding.UTF8.GetString(buffer);
        }

        public string ReadStringLen(int len)
        {
            byte[] buffer = reader.ReadBytes(len);
            return Encoding.UTF8.GetString(buffer);
        }
    

        public byte[] ReadBytes()
        {
            int len = ReadInt();
            return reader.ReadBytes(len);
        }

        public byte[] ReadBytesLen(int len)
        {
            return reader.ReadBytes(len);
        }

        public LuaInterface.LuaByteBuffer ReadBuffer()
        {
            byte[] bytes = ReadBytes();
            return new LuaInterface.LuaByteBuffer(bytes);
        }

        public LuaInterface.LuaByteBuffer ReadBufferLen(int len)
        {
            byte[] bytes = ReadBytesLen(len);
            return new LuaInterface.LuaByteBuffer(bytes);
        }
        #endregion

        public byte[] ToBytes()
        {
            // Flushes first so all written data is in the stream. ToArray returns the whole
            // contents regardless of the current position.
            writer.Flush();
            return stream.ToArray();
        }

        public void Flush()
        {
            writer.Flush();
        }
    }
}
