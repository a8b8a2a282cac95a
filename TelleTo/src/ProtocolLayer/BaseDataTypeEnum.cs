using DataCodec;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 基础数据类型
    /// </summary>
    public enum BaseDataTypeEnum
    {
        /// <summary>
        /// 布尔
        /// </summary>
        BOOL = 1,

        /// <summary>
        /// 有符号字节
        /// </summary>
        INT8 = 2,

        /// <summary>
        /// 有符号字
        /// </summary>
        INT16 = 3,

        /// <summary>
        /// 有符号双字
        /// </summary>
        INT32 = 4,

        /// <summary>
        /// 有符号长字
        /// </summary>
        INT64 = 5,

        /// <summary>
        /// 无符号字节
        /// </summary>
        UINT8 = 6,

        /// <summary>
        /// 无符号字
        /// </summary>
        UINT16 = 7,

        /// <summary>
        /// 无符号双字
        /// </summary>
        UINT32 = 8,

        /// <summary>
        /// 无符号长字
        /// </summary>
        UINT64 = 9,

        /// <summary>
        /// 单精变浮点数
        /// </summary>
        FLOAT = 10,

        /// <summary>
        /// 双精度浮点数
        /// </summary>
        DOUBLE = 11
    }
}
