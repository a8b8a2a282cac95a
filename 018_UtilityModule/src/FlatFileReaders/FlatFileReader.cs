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
        /// The buffer and flag arguments are not stored, so the flag field stays at its default.
        /// </summary>
        internal FlatFileReader(byte[] buf, string fileFlag)
        {
        }

        protected override byte FileVer { get{return 0;} }
        protected override byte IndexVer { get { return 0; } }

        /// <summary>
        /// Parses the three zones; currently reports success without reading anything.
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
        /// Lookups return null until parsing is implemented.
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
