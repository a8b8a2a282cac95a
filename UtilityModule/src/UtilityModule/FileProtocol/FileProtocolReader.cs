using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using DataSystem.Common.StreamFile;

namespace UtilityModule.FileProtocol
{
    /// <summary>
    /// Base for versioned parameter file readers over an in-memory buffer of file, index and data
    /// zones.
    /// </summary>
    public abstract class FileProtocolReader : IDisposable
    {
        /// <summary>
        /// Unmanaged buffer handle owned by the reader and released through Dispose.
        /// </summary>
        protected IntPtr m_buf;
        protected bool disposed;
        /// <summary>
        /// The file's bytes, the flag the reader expects and the index version asked for.
        /// </summary>
        protected byte[] buffer;
        protected string flag;
        protected ushort indexVersion;
        /// <summary>
        /// Where the index zone starts, its entry count, and the blocks it describes in order.
        /// </summary>
        protected int indexStart;
        protected uint indexCount;
        protected List<IndexPointer> items = new List<IndexPointer>();

        /// <summary>
        /// File flags and the header length that follows the 12-byte flag.
        /// </summary>
        internal const string FlatFlag = "GEN_ParamV2\0";
        internal const string IndexedFlag = "Pmac5AxisV2\0";
        internal const string VersionedFlag = "GEN_ParamV5\0";
        internal const int FlagLength = 12;

        internal static int HeaderLength(string fileFlag)
        {
            switch (fileFlag)
            {
                case FlatFlag: return 64;
                case IndexedFlag: return 88;
                case VersionedFlag: return 16;
                default: return -1;
            }
        }

        protected abstract byte FileVer { get; }
        protected abstract byte IndexVer { get; }
        public abstract bool Parse();
        public abstract uint GetDataCount();
        public abstract unsafe void* GetDataPtr(ushort index);
        public abstract DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType);
        public abstract DataSystem.Common.StreamFile.IndexPointer GetDataPointerByIndex(int index);

        /// <summary>
        /// Picks the reader by its file flag; null for an unknown flag.
        /// </summary>
        public static FileProtocolReader Init(ushort indexVer, byte[] buf, string fileFlag)
        {
            FileProtocolReader reader;
            switch (fileFlag)
            {
                case FlatFlag: reader = new FlatFileReaders.FlatFileReader(buf, fileFlag); break;
                case IndexedFlag: reader = new IndexedFileReaders.IndexedFileReader(buf, fileFlag); break;
                case VersionedFlag: reader = new VersionedFileReaders.VersionedFileReader(buf, fileFlag); break;
                default: return null;
            }
            reader.indexVersion = indexVer;
            return reader;
        }

        /// <summary>
        /// Reads file version, index version and total length from the header that follows the
        /// flag; false when the buffer is shorter than the flag and header or the flag differs.
        /// </summary>
        public static bool ParseTotalLen(byte[] buf, string fileFlag, out byte fileVer, out ushort indexVer, out uint totalLen)
        {
            FlagsAndCounters header;
            bool ok = ReadHeader(buf, fileFlag, out header);
            fileVer = header.FileVer;
            indexVer = (ushort)(header.IndexVerLow | header.IndexVerHigh << 8);
            totalLen = header.TotalLength;
            return ok;
        }

        /// <summary>
        /// Header of a version 5 file.
        /// </summary>
        public static bool ParseFileV5(byte[] buf, out ushort indexVer, out uint totalLen)
        {
            byte fileVer;
            return ParseTotalLen(buf, VersionedFlag, out fileVer, out indexVer, out totalLen);
        }

        private static unsafe bool ReadHeader(byte[] buf, string fileFlag, out FlagsAndCounters header)
        {
            header = default(FlagsAndCounters);
            int headerLength = HeaderLength(fileFlag);
            if (buf == null || headerLength < 0 || buf.Length < FlagLength + headerLength
                || Encoding.ASCII.GetString(buf, 0, FlagLength) != fileFlag)
            {
                return false;
            }
            fixed (byte* p = buf)
            {
                header = *(FlagsAndCounters*)(p + FlagLength);
            }
            return true;
        }

        /// <summary>
        /// File zone: flag, versions and lengths agree with the buffer; the unmanaged copy is made.
        /// </summary>
        protected bool ParseFileZone(int headerLength, byte fileVer)
        {
            FlagsAndCounters header;
            if (!ReadHeader(buffer, flag, out header) || HeaderLength(flag) != headerLength
                || header.FileVer != fileVer || header.TotalLength != buffer.Length
                || (header.IndexVerLow | header.IndexVerHigh << 8) != indexVersion)
            {
                return false;
            }
            indexStart = FlagLength + headerLength;
            indexCount = header.IndexCount;
            if ((long)indexStart + indexCount * (long)Marshal.SizeOf(typeof(ObjectIndexRecord)) + header.DataLength != buffer.Length)
            {
                return false;
            }
            if (m_buf == IntPtr.Zero)
            {
                m_buf = Marshal.AllocHGlobal(buffer.Length);
                Marshal.Copy(buffer, 0, m_buf, buffer.Length);
            }
            return true;
        }

        /// <summary>
        /// Index zone: one ObjectIndexRecord a block (type, version, length); blocks follow each
        /// other in the data zone in index order.
        /// </summary>
        protected unsafe bool ParseIndexZone()
        {
            items.Clear();
            int offset = indexStart + (int)indexCount * sizeof(ObjectIndexRecord);
            ObjectIndexRecord* record = (ObjectIndexRecord*)((byte*)m_buf + indexStart);
            for (int i = 0; i < indexCount; i++, record++)
            {
                if (record->DataLength < sizeof(NativeHandlesV2.WordPairHandle) || offset + record->DataLength > buffer.Length)
                {
                    return false;
                }
                items.Add(new IndexPointer { ParamType = record->ParamType, ParamVer = record->ParamVer, Offset = offset, Length = (int)record->DataLength });
                offset += (int)record->DataLength;
            }
            return offset == buffer.Length;
        }

        /// <summary>
        /// Data zone: each block's head (count, item size) fills the block exactly.
        /// </summary>
        protected unsafe bool ParseDataZone()
        {
            foreach (IndexPointer item in items)
            {
                NativeHandlesV2.WordPairHandle* head = (NativeHandlesV2.WordPairHandle*)((byte*)m_buf + item.Offset);
                if (sizeof(NativeHandlesV2.WordPairHandle) + head->ItemCount * head->ItemSize != item.Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Index items: each parameter type stands once, so a lookup by type is unambiguous.
        /// </summary>
        protected bool ParseIndexItems()
        {
            return new HashSet<ushort>(items.ConvertAll(i => i.ParamType)).Count == items.Count;
        }

        protected IndexPointer FindByType(ushort paramType)
        {
            return items.Find(i => i.ParamType == paramType);
        }

        protected IndexPointer FindByIndex(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (m_buf != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(m_buf);
                    m_buf = IntPtr.Zero;
                }
                items.Clear();
                disposed = true;
            }
        }

        /// <summary>
        /// Version of one parameter block; the base returns 0 and only the V5 reader overrides it.
        /// </summary>
        public virtual ushort GetDataVersionByType(ushort paramType)
        {
            return 0;
        }

        /// <summary>
        /// Element count of an array block (1 for a single struct); 0 without a block.
        /// </summary>
        public unsafe uint GetArrayCount(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return ptr == null ? 0u : ((NativeHandlesV2.WordPairHandle*)((byte*)m_buf + ptr.Offset))->ItemCount;
        }

        /// <summary>
        /// Pointer to one array element by position; null outside the array.
        /// </summary>
        public unsafe void* GetArrayItem(DataSystem.Common.StreamFile.IndexPointer ptr, int index)
        {
            if (ptr == null || index < 0 || index >= GetArrayCount(ptr))
            {
                return null;
            }
            int itemSize = ((NativeHandlesV2.WordPairHandle*)((byte*)m_buf + ptr.Offset))->ItemSize;
            return (byte*)GetArrayBuf(ptr) + index * itemSize;
        }

        public unsafe void* GetArrayBuf(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return GetDataPtr(ptr);
        }

        /// <summary>
        /// Byte size of the data behind the head; 0 without a block.
        /// </summary>
        public unsafe int GetBufSize(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return ptr == null ? 0 : ptr.Length - sizeof(NativeHandlesV2.WordPairHandle);
        }

        public unsafe void* GetDataPtr(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return ptr == null ? null : (byte*)m_buf + ptr.Offset + sizeof(NativeHandlesV2.WordPairHandle);
        }

        /// <summary>
        /// Data of the block of a parameter type; null when the file has none.
        /// </summary>
        public unsafe void* GetDataByType(ushort paramType)
        {
            return GetDataPtr(GetDataPointerByType(paramType));
        }
    }
}
