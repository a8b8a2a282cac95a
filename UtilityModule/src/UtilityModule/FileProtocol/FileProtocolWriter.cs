/*
 * Builds a file in memory from typed blocks. AddWithHead marshals one struct or an array of
 * structs into a byte block that starts with a WordPairHandle head (item count, item size), and
 * passes it to the concrete writer's AddBlock. TotalBuf then asks the subclass for the file, index
 * and data zones and joins them in that order. Init returns the block writer for any flag with a
 * known header length.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using DataSystem.Common.StreamFile;
using DataSystem.Common.NetRW;
using UtilityModule.FileProtocol;

namespace UtilityModule.FileProtocol
{
    public abstract class FileProtocolWriter
    {
        protected abstract byte FileVer { get; }
        protected abstract byte IndexVer { get; }
        protected abstract byte[] CreateFileZone();
        protected abstract byte[] CreateIndexZone();
        protected abstract byte[] CreateDataZone();
        protected abstract DataSystem.Common.StreamFile.IndexPointer AddBlock(ushort paramType, byte[] buf,
            ushort paramVer = 0);

        /// <summary>
        /// Writer of the format that the flag names, with the given index version; null for an
        /// unknown flag.
        /// </summary>
        public static FileProtocolWriter Init(ushort indexVer, string fileFlag)
        {
            // HeaderLength returns -1 for every flag except the three known ones, so any other
            // flag gets null and no writer; the index version is passed on unchanged.
            if (FileProtocolReader.HeaderLength(fileFlag) < 0)
            {
                return null;
            }
            return new FileWriters.BlockFileWriter(fileFlag, indexVer);
        }

        public DataSystem.Common.StreamFile.IndexPointer AddWithHead<T>(ushort paramType, T val, 
            ushort paramVer = 0) where T : struct
        {
            return AddBlock(paramType, CreateBuf(val), paramVer);
        }

        /// <summary>
        /// A block with head: item count and item size (WordPairHandle), then the items.
        /// </summary>
        protected byte[] CreateBuf<T>(T val) where T : struct
        {
            // A single struct is stored as a one-element array, so its head has ItemCount 1.
            return CreateBuf(new T[] { val });
        }

        public DataSystem.Common.StreamFile.IndexPointer AddWithHead<T>(ushort paramType, T[] val,
            ushort paramVer = 0) where T : struct
        {
            return AddBlock(paramType, CreateBuf(val), paramVer);
        }

        protected byte[] CreateBuf<T>(T[] arr) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            // Count and size are stored as ushort, so both must stay below 65536 for the head to
            // describe the block; three 8-byte structs give head (3, 8) and a block of 4 + 24 = 28
            // bytes.
            var head = new NativeHandlesV2.WordPairHandle { ItemCount = (ushort)arr.Length, ItemSize = (ushort)size };
            var stream = new MemoryStream();
            stream.Write(ToBytes(head), 0, Marshal.SizeOf(head));
            foreach (T item in arr)
            {
                stream.Write(ToBytes(item), 0, size);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// The bytes of one struct as it lies in memory.
        /// </summary>
        internal static byte[] ToBytes<T>(T val) where T : struct
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];
            // StructureToPtr writes only to unmanaged memory, so the struct goes through a
            // temporary block and is then copied into the managed array.
            IntPtr p = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(val, p, false);
                Marshal.Copy(p, bytes, 0, bytes.Length);
            }
            finally
            {
                // Runs even when marshalling throws, so the temporary block is always freed.
                Marshal.FreeHGlobal(p);
            }
            return bytes;
        }

        /// <summary>
        /// The whole file: file zone, index zone, data zone.
        /// </summary>
        public byte[] TotalBuf()
        {
            var stream = new MemoryStream();
            // The file zone comes first, then the index zone, then the data zone, which is the
            // layout the readers check.
            foreach (byte[] zone in new[] { CreateFileZone(), CreateIndexZone(), CreateDataZone() })
            {
                stream.Write(zone, 0, zone.Length);
            }
            return stream.ToArray();
        }
    }
}
