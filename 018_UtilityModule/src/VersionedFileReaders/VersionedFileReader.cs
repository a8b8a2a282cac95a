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
        /// Arguments are ignored by this constructor.
        /// </summary>
        internal VersionedFileReader(byte[] buf, string fileFlag)
        {
       }

        protected override byte FileVer { get{return 0;} }
        protected override byte IndexVer { get { return 0; } }

        /// <summary>
        /// Reports success without checking the flag or lengths.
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

        public override DataSystem.Common.StreamFile.IndexPointer GetDataPointerByType(ushort paramType)
        {
            return null;
        }

        /// <summary>
        /// Only reader that overrides the per-type version lookup; it still returns 0.
        /// </summary>
        public override ushort GetDataVersionByType(ushort paramType)
        {
            return 0;
        }
       
        /// <summary>
        /// Index and pointer lookups return null for any argument.
        /// </summary>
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
