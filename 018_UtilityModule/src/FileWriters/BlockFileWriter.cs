using UtilityModule.FileProtocol;
using DataSystem.Common.StreamFile;
using System.Collections.Generic;
using DataSystem.Common.NetRW;

namespace FileWriters
{
    /// <summary>
    /// Writer that keeps index entries and data blocks in parallel lists.
    /// </summary>
    class BlockFileWriter : FileProtocolWriter
    {
        /// <summary>
        /// Index entries, expected to line up one to one with dataBlocks.
        /// </summary>
        private List<VersionPair> indexItems;
        private List<byte[]> dataBlocks;
        private FlagsAndCounters flags;
        /// <summary>
        /// The flag argument is ignored and the lists stay null.
        /// </summary>
        internal BlockFileWriter(string fileFlag)
        {
        }

        protected override byte FileVer { get { return 0; } }
        protected override byte IndexVer { get { return 0; } }
        /// <summary>
        /// Currently adds nothing and returns null.
        /// </summary>
        protected override DataSystem.Common.StreamFile.IndexPointer AddBlock(ushort paramType, byte[] buf,
            ushort paramVer = 0)
        {
            return null; 
        }

        protected override byte[] CreateFileZone()
        {
            return null;
        }

        /// <summary>
        /// Builds index entries before the index zone is created; it is empty as written.
        /// </summary>
        void BuildIndex()
        {
        }

        protected override byte[] CreateIndexZone()
        {
            return null;
        }

        protected override byte[] CreateDataZone()
        {
            return null;
        }
    }
}
