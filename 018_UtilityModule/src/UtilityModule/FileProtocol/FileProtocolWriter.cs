using DataSystem.Common.StreamFile;
using DataSystem.Common.NetRW;
using UtilityModule.FileProtocol;

namespace UtilityModule.FileProtocol
{
    /// <summary>
    /// Base for writers that assemble file, index and data zones into one buffer.
    /// </summary>
    public abstract class FileProtocolWriter
    {
        protected abstract byte FileVer { get; }
        protected abstract byte IndexVer { get; }
        protected abstract byte[] CreateFileZone();
        protected abstract byte[] CreateIndexZone();
        protected abstract byte[] CreateDataZone();
        /// <summary>
        /// Adds a raw block under a parameter type; paramVer defaults to 0.
        /// </summary>
        protected abstract DataSystem.Common.StreamFile.IndexPointer AddBlock(ushort paramType, byte[] buf,
            ushort paramVer = 0);

        /// <summary>
        /// Factory by index version; currently returns null.
        /// </summary>
        public static FileProtocolWriter Init(ushort indexVer, string fileFlag)
        {
            return null;
        }

        /// <summary>
        /// Single struct values are serialised with a head; T must be a value type.
        /// </summary>
        public DataSystem.Common.StreamFile.IndexPointer AddWithHead<T>(ushort paramType, T val, 
            ushort paramVer = 0) where T : struct
        {
            return null;
        }

        protected byte[] CreateBuf<T>(T val) where T : struct
        {
            return null;
        }

        /// <summary>
        /// Array overload of the same call for struct arrays.
        /// </summary>
        public DataSystem.Common.StreamFile.IndexPointer AddWithHead<T>(ushort paramType, T[] val,
            ushort paramVer = 0) where T : struct
        {
            return null;
        }

        protected byte[] CreateBuf<T>(T[] arr) where T : struct
        {
            return null;
        }

        /// <summary>
        /// Intended to join the zones into the final file bytes; currently returns null.
        /// </summary>
        public byte[] TotalBuf()
        {
            return null;
        }
    }
}
