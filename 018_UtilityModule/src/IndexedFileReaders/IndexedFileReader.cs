using UtilityModule.FileProtocol;
namespace IndexedFileReaders
{
    /// <summary>
    /// 数据仓库解析类(内存buffer数据；3个zone)
    /// </summary>
    class IndexedFileReader : FileProtocolReader
    {
        /// <summary>
        /// Header size for this format is 88 bytes, larger than the other readers.
        /// </summary>
        int headerLength = 88;
        /// <summary>
        /// File flag with trailing null, twelve characters.
        /// </summary>
        string fileFlag = "Pmac5AxisV2\0";
        /// <summary>
        /// Arguments are ignored; fields keep their initialisers.
        /// </summary>
        internal IndexedFileReader(byte[] buf, string fileFlag)
        {
        }

        protected override byte FileVer { get{return 0;} }
        protected override byte IndexVer { get { return 0; } }
        /// <summary>
        /// Always reports success, so callers cannot detect a bad buffer here.
        /// </summary>
        public override bool Parse()
        {
            return true;
        }

        bool ParseFileZone()
        {
            return true;
        }

        bool ParseIndexZone()
        {
            return true;
        }

        bool ParseDataZone()
        {
            return true;
        }

        bool ParseIndexItems()
        {
            return true;
        }

        /// <summary>
        /// Lookups return null or zero for every argument.
        /// </summary>
        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType)
        {
            return null;
        }

        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByIndex(int index)
        {
            return null;
        }

        public override unsafe void* GetDataPtr(ushort index)
        {
           return null;
        }

        public override uint GetDataCount()
        {
            return 0;
        }
    }
}
