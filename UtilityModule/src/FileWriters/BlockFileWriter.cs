using UtilityModule.FileProtocol;
using DataSystem.Common.StreamFile;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
        private readonly string fileFlag;
        private readonly ushort indexVer;
        private List<ObjectIndexRecord> indexRecords;
        /// <summary>
        /// Writes the format that the flag names ("GEN_ParamV2\0", "Pmac5AxisV2\0", "GEN_ParamV5\0").
        /// </summary>
        internal BlockFileWriter(string fileFlag, ushort indexVer = 0)
        {
            this.fileFlag = fileFlag;
            this.indexVer = indexVer;
            indexItems = new List<VersionPair>();
            dataBlocks = new List<byte[]>();
        }

        /// <summary>
        /// The digit at the end of the flag: 2 or 5.
        /// </summary>
        protected override byte FileVer { get { return (byte)(fileFlag[10] - '0'); } }
        protected override byte IndexVer { get { return (byte)indexVer; } }
        /// <summary>
        /// Adds a block under its type and version; the pointer's offset is within the data zone.
        /// </summary>
        protected override DataSystem.Common.StreamFile.IndexPointer AddBlock(ushort paramType, byte[] buf,
            ushort paramVer = 0)
        {
            int offset = 0;
            dataBlocks.ForEach(b => offset += b.Length);
            indexItems.Add(new VersionPair { ParamType = paramType, ParamVer = paramVer });
            dataBlocks.Add(buf);
            return new DataSystem.Common.StreamFile.IndexPointer { ParamType = paramType, ParamVer = paramVer, Offset = offset, Length = buf.Length };
        }

        /// <summary>
        /// Flag, then the header: file version, index version, total length, index count and data
        /// length, padded to the flag's header length.
        /// </summary>
        protected override byte[] CreateFileZone()
        {
            int headerLength = FileProtocolReader.HeaderLength(fileFlag);
            int indexLength = indexItems.Count * System.Runtime.InteropServices.Marshal.SizeOf(typeof(ObjectIndexRecord));
            uint dataLength = 0;
            dataBlocks.ForEach(b => dataLength += (uint)b.Length);
            flags = new FlagsAndCounters
            {
                FileVer = FileVer,
                IndexVerLow = (byte)indexVer,
                IndexVerHigh = (byte)(indexVer >> 8),
                TotalLength = (uint)(FileProtocolReader.FlagLength + headerLength + indexLength) + dataLength,
                IndexCount = (uint)indexItems.Count,
                DataLength = dataLength
            };
            byte[] zone = new byte[FileProtocolReader.FlagLength + headerLength];
            Encoding.ASCII.GetBytes(fileFlag).CopyTo(zone, 0);
            ToBytes(flags).CopyTo(zone, FileProtocolReader.FlagLength);
            return zone;
        }

        /// <summary>
        /// Builds index entries (type, version, block length) before the index zone is created.
        /// </summary>
        void BuildIndex()
        {
            indexRecords = new List<ObjectIndexRecord>();
            for (int i = 0; i < indexItems.Count; i++)
            {
                indexRecords.Add(new ObjectIndexRecord { ParamType = indexItems[i].ParamType, ParamVer = indexItems[i].ParamVer, DataLength = (uint)dataBlocks[i].Length });
            }
        }

        protected override byte[] CreateIndexZone()
        {
            BuildIndex();
            var stream = new MemoryStream();
            indexRecords.ForEach(r => stream.Write(ToBytes(r), 0, 8));
            return stream.ToArray();
        }

        protected override byte[] CreateDataZone()
        {
            var stream = new MemoryStream();
            dataBlocks.ForEach(b => stream.Write(b, 0, b.Length));
            return stream.ToArray();
        }
    }
}
