using UtilityModule.FileProtocol;
namespace FlatFileReaders
{
    /// <summary>
    /// 数据仓库解析类(内存buffer数据；3个zone)
    /// </summary>
    class FlatFileReader : FileProtocolReader
    {
        /// <summary>
        /// Header size for this format is 64 bytes.
        /// </summary>
        int headerLength = 64;
        /// <summary>
        /// Expected file flag, including the trailing null byte, twelve characters in all.
        /// </summary>
        string fileFlag = "GEN_ParamV2\0";
        /// <summary>
        /// Keeps the buffer and the flag it is read with; Parse checks and indexes it.
        /// </summary>
        internal FlatFileReader(byte[] buf, string fileFlag)
        {
            buffer = buf;
            flag = this.fileFlag = fileFlag;
        }

        protected override byte FileVer { get { return 2; } }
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

        /// <summary>
        /// Lookups of the parsed blocks; null when there is none.
        /// </summary>
        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType)
        {
            return FindByType(paramType);
        }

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
