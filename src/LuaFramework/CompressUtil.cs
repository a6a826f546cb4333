using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

namespace LuaFramework
{
    /// <summary>
    /// GZip for recordings, and the byte form of their samples.
    /// </summary>
    public static class CompressUtil
    {
        /// <summary>
        /// Writes src, from its position on, compressed to dest; dest stays open.
        /// </summary>
        public static void compress(Stream src, Stream dest)
        {
            using (GZipStream zip = new GZipStream(dest, CompressionMode.Compress, true))
            {
                src.CopyTo(zip);
            }
        }

        /// <summary>
        /// Writes src decompressed to dest and leaves dest at position 0, ready to be read.
        /// </summary>
        public static void decompress(Stream src, Stream dest)
        {
            using (GZipStream zip = new GZipStream(src, CompressionMode.Decompress, true))
            {
                zip.CopyTo(dest);
            }
            dest.Position = 0;
        }

        /// <summary>
        /// Four bytes, little-endian, at buffer[index].
        /// </summary>
        public static void writeFloat(byte[] buffer, int index, float value)
        {
            BinaryPrimitives.WriteSingleLittleEndian(buffer.AsSpan(index), value);
        }

        public static float readFloat(byte[] buffer, int index)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(buffer.AsSpan(index));
        }
    }
}
