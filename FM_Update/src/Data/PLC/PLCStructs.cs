using System.Runtime.InteropServices;

namespace FM_Update.Data.PLC
{
    /// <summary>
    /// 段描述：文件内地址、内存地址、段长度（.sys 版本 1，12 字节）
    /// </summary>
    public struct SecInfo_Basic
    {
        /// <summary>
        /// Three uints, 12 bytes, in file order.
        /// </summary>
        public uint FileAddr;
        public uint MemAddr;
        public uint SecLen;
    }

    /// <summary>
    /// 段描述（.sys 版本 2，16 字节）：多一个段号
    /// </summary>
    public struct SecInfo_V2
    {
        /// <summary>
        /// The same first three fields as SecInfo_Basic; the fourth brings it to 16 bytes.
        /// </summary>
        public uint FileAddr;
        public uint MemAddr;
        public uint SecLen;
        public uint SecDescript;
    }

    /// <summary>
    /// 固件信息，按指针从文件中读出，布局即文件中的 9 个字节
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PLCFWInfo
    {
        /// <summary>
        /// Pack = 1 leaves no padding, so Marshal.SizeOf is 9 and the field order is the byte order
        /// in the file.
        /// </summary>
        public byte ModelLowestVerNo;
        public byte ModelHighestVerNo;
        public byte SeriesLowestVerNo;
        public byte SeriesHighestVerNo;
        public byte PLCLowestVerNo;
        public byte PLCHighestVerNo;
        public byte PLCType;
        public byte PLCSeries;
        public byte PLCModel;
    }
}
