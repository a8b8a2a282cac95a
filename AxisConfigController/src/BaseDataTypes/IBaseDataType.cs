using TelleTo.ProtocolLayer;

namespace AxisConfigController.BaseDataTypes
{
    public interface IBaseDataType
    {
        BaseDataTypeEnum GetDataType();
        bool MacthDataType(string dataType);
        /// <summary>
        /// 数据长度
        /// </summary>
        int BitSize { get; }

        /// <summary>
        /// conv byte[] to string
        /// </summary>
        string ToStringVal(ShowStyleEnum style , byte[] value);

        /// <summary>
        /// conv string to byte[]
        /// </summary>
        byte[] ToByteArrayVal(ShowStyleEnum style, string value);

        /// <summary>
        /// conv sting to byte[] and check min max
        /// </summary>
        byte[] ToByteArrayVal(ShowStyleEnum style, string value, string min, string max);
    }

    /// <summary>
    /// Binary, Octal and Hex equal their radix, but Demicial is 0, not 10, so the value cannot be
    /// passed straight through as a radix for decimal.
    /// </summary>
    public enum ShowStyleEnum
    {
        Demicial = 0,
        Binary = 2,
        Octal = 8,
        Hex = 16,
    }

    public enum ObjectDictionaryBaseDataTypesErrEnum
    {
        UnsupprotDataType,
        UnsupportValue,
        ValueOutOfRange
    }
}
