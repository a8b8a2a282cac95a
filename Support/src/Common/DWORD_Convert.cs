/*
 * Converts the IEC DWORD type between four bytes and text. ToStringVal reads an unsigned 32-bit
 * value in BitConverter's byte order and shows it as decimal, "16#" hex, or "2#" binary grouped by
 * Utility.FormatBinString. ToByteVal parses decimal text itself and hands any other style to
 * DLL_Delegate.GetParamNodeInfo, accepting only a constant node whose value fits in 32 bits.
 * CheckValueIllegal returns true when the text parses as a decimal UInt32.
 */
using System;
using Support.POUInfoNS;
using ParamNodeType = Support.POUInfoNS.ParamNodeTypeEnum;

namespace Support.Common
{
    internal class DWORD_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get
            {
                return IECBaseTypeEnum.DWORD.ToString();
            }
        }
        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Fewer than four bytes from startIndex give "???" instead of an exception; e.g. a
            // 6-byte array read at index 3 leaves only 3.
            if (data.Length - startIndex < 4)
            {
                return "???";
            }
            UInt32 value = BitConverter.ToUInt32(data, startIndex);
            if (fromBase == ShowValStyleEnum.Bin)
            {
                // No leading zeros are kept: 10 becomes "2#1010", and 300 becomes "2#1_0010_1100".
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString(value, 2)));
            }
            if (fromBase == ShowValStyleEnum.Hex)
            {
                return string.Format("16#{0:X}", value);
            }
            return Convert.ToString(value);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            // Set first so data holds four zero bytes on every false return.
            data = new byte[4];
            UInt32 result;
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!UInt32.TryParse(value, out result))
                {
                    return false;
                }
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                {
                    return false;
                }
                ParamNodeInfo node;
                int constantErrCode;
                // A parse failure or a variable node is rejected; any other node is cast to
                // ConstantNode.
                if (!DLL_Delegate.GetParamNodeInfo(value, out node, out constantErrCode) || node.Type == ParamNodeType.Variable)
                {
                    return false;
                }
                UInt64 temp = ((ConstantNode)node).Value;
                // The constant is read as 64-bit, so values above UInt32.MaxValue, such as
                // 4294967296, are refused rather than cut down.
                if (temp > UInt32.MaxValue || temp < 0)
                {
                    return false;
                }
                result = (UInt32)((ConstantNode)node).Value;
            }
            data = BitConverter.GetBytes(result);
            return true;
        }

        public bool CheckValueIllegal(string value)
        {
            UInt32 temp;
            return UInt32.TryParse(value, out temp);
        }
    }
}
