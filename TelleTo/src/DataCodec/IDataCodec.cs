/*
 * Converts between strings and bytes for one BaseDataTypeEnum type; Decode reads a buffer from a
 * given start offset.
 */
using System.Collections.Generic;
using TelleTo.ProtocolLayer;

namespace DataCodec
{
    internal interface IDataCodec
    {
        BaseDataTypeEnum DataType { get; }

        List<string> SupportedNames { get; }

        byte[] Encode(string value);

        string Decode(byte[] data, int startIndex);

        int Version { get; }
    }
}
