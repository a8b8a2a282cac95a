using Support.InstInfoNS;

namespace Support.RegInfo
{
    /// <summary>
    /// 存储寄存器相关信息
    /// 用于转换各类寄存器地址为Q0.0，偏移地址，位地址，实际主机地址
    /// </summary>
    public class RegInfo
    {

        /// <summary>
        /// 是否为位寄存器
        /// </summary>
        public bool Bit_Word;
        /// <summary>
        /// 位偏移值
        /// </summary>
        public int BitOffSet;
        /// <summary>
        /// 读写字节数
        /// </summary>
        public int Count;
        /// <summary>
        /// 截止字节
        /// </summary>
        public int EndAddr;
        /// <summary>
        /// 起始字节
        /// </summary>
        public int FirstAddr;
        /// <summary>
        /// 双精度
        /// </summary>
        public bool IsDouble;
        /// <summary>
        /// 浮点数
        /// </summary>
        public bool IsFloat;
        /// <summary>
        /// 字节偏移值
        /// </summary>
        public int OffSet;
        /// <summary>
        /// 偏移地址的寄存器类型
        /// </summary>
        public InternalRegTypeEnum OffsetRegType;
        /// <summary>
        /// 操作数字符串
        /// </summary>
        public string OperandString;
        /// <summary>
        /// 寄存器类型所支持的最大寄存器号添加
        /// </summary>
        public int RegNo;
        /// <summary>
        /// 寄存器类型
        /// </summary>
        public InternalRegTypeEnum RegType;
        /// <summary>
        /// 显示类型 true为 R100,false为R100:X数据类型
        /// </summary>
        public bool ShowBit_Word;

    }
}
