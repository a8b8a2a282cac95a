/*
 * Sizes and codes for instruction operands. Data units start at 1, and the label and constant
 * types use NONE as 0, so a zero field means none is set.
 */
namespace Support.InstInfoNS
{
    public class OperandDefine
    {
        public const int MaxOperandCount = 9;
    }
}

namespace Support.InstInfoNS
{
    /// <summary>
    /// 操作数的数据单位
    /// </summary>
    public enum OperatorDataUnitEnum : byte
    {
        Bit = 1,
        Word,
        DWord,
        QWord
    }

    /// <summary>
    /// 操作数的标号类型
    /// </summary>
    public enum OperandLabelTypeEnum : byte
    {
        NONE,
        POU,
        LABEL
    }

    /// <summary>
    /// 操作数的常量类型
    /// </summary>
    public enum OperandConstTypeEnum : byte
    {
        NONE
    }
}
