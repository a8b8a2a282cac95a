using System.Collections.Generic;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// One base type of the test protocol: its code, the type names that map to it, and its
    /// conversion between register bytes and text.
    /// </summary>
    internal interface IBaseDataType
    {
        BaseDataTypeEnum DataType { get; }

        List<string> DataTypeStrLst { get; }

        string ToStringVal(byte[] value, int startIndex);

        byte[] ToByteArrayVal(string value);

        int BitSize { get; }
    }
}
