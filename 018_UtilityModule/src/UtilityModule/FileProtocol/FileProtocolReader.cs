using System;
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

        protected abstract byte FileVer { get; }
        protected abstract byte IndexVer { get; }
        public abstract bool Parse();
        public abstract uint GetDataCount();
        public abstract unsafe void* GetDataPtr(ushort index);
        public abstract DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType);
        public abstract DataSystem.Common.StreamFile.IndexPointer GetDataPointerByIndex(int index);

        /// <summary>
        /// Factory that picks a reader by index version; currently always returns null.
        /// </summary>
        public static FileProtocolReader Init(ushort indexVer, byte[] buf, string fileFlag)
        {
            return null;
        }

        /// <summary>
        /// Reads file version, index version and total length from the header; the out values are
        /// zero and the result true for any input as written.
        /// </summary>
        public static bool ParseTotalLen(byte[] buf, string fileFlag, out byte fileVer, out ushort indexVer, out uint totalLen)
        {
            fileVer = 0;
            indexVer = 0;
            totalLen = 0;
            return true;
        }

        /// <summary>
        /// Header variant for version 5 files; currently reports zero lengths and success for any
        /// buffer.
        /// </summary>
        public static bool ParseFileV5(byte[] buf, out ushort indexVer, out uint totalLen)
        {
            indexVer = 0;
            totalLen = 0;
            return true;
        }

        public void Dispose()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Version of one parameter block; the base returns 0 and only the V5 reader overrides it.
        /// </summary>
        public virtual ushort GetDataVersionByType(ushort paramType)
        {
            return 0;
        }

        /// <summary>
        /// Element count of an array block; currently 0.
        /// </summary>
        public uint GetArrayCount(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return 0;
        }

        /// <summary>
        /// Pointer to one array element by position; currently null.
        /// </summary>
        public unsafe void* GetArrayItem(DataSystem.Common.StreamFile.IndexPointer ptr, int index)
        {
            return null;
        }

        public unsafe void* GetArrayBuf(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return null;
        }

        /// <summary>
        /// Byte size of the block behind the pointer; currently 0.
        /// </summary>
        public int GetBufSize(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return 0;
        }

        public unsafe void* GetDataPtr(DataSystem.Common.StreamFile.IndexPointer ptr)
        {
            return null;
        }

        /// <summary>
        /// Lookup by parameter type; currently returns null.
        /// </summary>
        public unsafe void* GetDataByType(ushort paramType)
        {
            return null;
        }
    }
}
