using UtilityModule.FileProtocol;
namespace VersionedFileReaders
{
    /// <summary>
    /// 数据仓库解析类(内存buffer数据；3个zone)
    /// </summary>
    class VersionedFileReader : FileProtocolReader
    {
        /// <summary>
        /// Header is only 16 bytes in this format.
        /// </summary>
        private int headerLength = 16;
        /// <summary>
        /// Version 5 file flag, twelve characters with the null terminator.
        /// </summary>
        private string fileFlag = "GEN_ParamV5\0";
        /// <summary>
        /// Keeps the buffer and the flag it is read with; Parse checks and indexes it.
        /// </summary>
        internal VersionedFileReader(byte[] buf, string fileFlag)
        {
            buffer = buf;
            flag = this.fileFlag = fileFlag;
        }

        protected override byte FileVer { get { return 5; } }
        protected override byte IndexVer { get { return (byte)indexVersion; } }

        /// <summary>
        /// Checks and indexes the file, index and data zones; false on a wrong flag or version or a short
        /// or broken buffer.
        /// </summary>
        public override bool Parse()
        {
            return buffer != null && ParseFileZone() && ParseIndexZone() && ParseIndexItems() && ParseDataZone();
        }

        bool ParseFileZone()
        {
            return ParseFileZone(headerLength, FileVer);
        }

        bool ParseIndexZone()
        {
            return base.ParseIndexZone();
        }

        bool ParseDataZone()
        {
            return base.ParseDataZone();
        }

        bool ParseIndexItems()
        {
            return base.ParseIndexItems();
        }

        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType)
        {
            return FindByType(paramType);
        }

        /// <summary>
        /// Only reader that overrides the per-type version lookup.
        /// </summary>
        public override ushort GetDataVersionByType(ushort paramType)
        {
            DataSystem.Common.StreamFile.IndexPointer ptr = FindByType(paramType);
            return ptr == null ? (ushort)0 : ptr.ParamVer;
        }
       
        /// <summary>
        /// Lookups of the parsed blocks; null when there is none.
        /// </summary>
        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByIndex(int index)
        {
            return FindByIndex(index);
        }

        public override unsafe void* GetDataPtr(ushort index)
        {
            return GetDataPtr(FindByIndex(index));
        }

        public override uint GetDataCount()
        {
            return (uint)items.Count;
        }
    }
}
