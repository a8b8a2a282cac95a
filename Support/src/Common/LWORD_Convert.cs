/*
 * Converts the IEC LWORD type between eight bytes and text in the same way DWORD_Convert does for
 * four. Decimal text is parsed with UInt64.TryParse, and other styles go through
 * DLL_Delegate.GetParamNodeInfo. A constant node's value is stored with no range check.
 * CheckValueIllegal returns true for text that parses as a decimal UInt64.
 */
using System;
using Support.POUInfoNS;
using ParamNodeType = Support.POUInfoNS.ParamNodeTypeEnum;

namespace Support.Common
{
    internal class LWORD_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get
            {
                return IECBaseTypeEnum.LWORD.ToString();
            }
        }
        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Needs eight bytes from startIndex, otherwise the result is "???".
            if (data.Length - startIndex < 8)
            {
                return "???";
            }
            UInt64 value = BitConverter.ToUInt64(data, startIndex);
            if (fromBase == ShowValStyleEnum.Bin)
            {
                // Convert.ToString has no unsigned 64-bit overload that takes a base, so the value
                // is cast to Int64. The bits stay the same, so values above Int64.MaxValue still
                // print as 64 binary digits.
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((Int64)value, 2)));
            }
            if (fromBase == ShowValStyleEnum.Hex)
            {
                return string.Format("16#{0:X}", value);
            }
            return value.ToString();
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            // Set first so data holds eight zero bytes on every false return.
            data = new byte[8];
            UInt64 result;
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!UInt64.TryParse(value, out result))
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
                if (!DLL_Delegate.GetParamNodeInfo(value, out node, out constantErrCode) ||  node.Type == ParamNodeType.Variable)
                {
                    return false;
                }
                result = ((ConstantNode)node).Value;//和double不同！
            }
            data = BitConverter.GetBytes(result);
            return true;
        }

        public bool CheckValueIllegal(string value)
        {
            UInt64 temp;
            return UInt64.TryParse(value, out temp);
        }
    }
}
