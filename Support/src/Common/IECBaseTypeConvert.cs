/*
 * Converts values of IEC 61131-3 elementary types between raw byte buffers and display strings,
 * and checks typed text input. The static IECBaseTypeConvert class holds a registry that its
 * static constructor fills once, mapping each type name to an IBaseTypeConvert implementation. Its
 * three public methods normalise the type name, treating any name containing '*' as UDINT, then
 * look up the converter and forward the call. Each converter reads or writes its own fixed width
 * and formats according to ShowValStyleEnum: decimal, 2#/16# prefixed binary or hex, characters,
 * or float. Most non-decimal input is parsed through the DLL_Delegate.GetParamNodeInfo hook, which
 * the host must assign before such input can succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Support.POUInfoNS;
using DataNodeType = Support.POUInfoNS.ParamNodeTypeEnum;
using System.Windows.Forms;

namespace Support.Common
{
    /// <summary>
    /// Facade over the per-type converters. Callers pass the type name as text, for example "DINT",
    /// and get "???" or false when the name, the data or the value does not fit.
    /// </summary>
    public class IECBaseTypeConvert
    {
        /// <summary>
        /// 显示浮点数使用的小数位数
        /// </summary>
        public static int FloatDigits = 0;
        /// <summary>
        /// 显示双精度浮点数使用的小数位数
        /// </summary>
        public static int DoubleDigits = 0;

        /// <summary>
        /// Keyed by the exact enum name returned by each converter's Type property. The default
        /// string comparer is case-sensitive, so "dint" finds nothing. The dictionary is filled
        /// only in the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, IBaseTypeConvert> BaseTypeConvertDic = new Dictionary<string, IBaseTypeConvert>();

        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws on a repeated key, so
        /// every registered converter must report a distinct Type. A throw here would surface as a
        /// TypeInitializationException on every later use of the class.
        /// </summary>
        static IECBaseTypeConvert()
        {
            BIT_Convert bit = new BIT_Convert();
            BOOL_Convert boolConvert = new BOOL_Convert();
            SINT_Convert sint_t = new SINT_Convert();
            USINT_Convert usint_t = new USINT_Convert();
            INT_Convert int_t = new INT_Convert();
            UINT_Convert uint_t = new UINT_Convert();
            DINT_Convert dint_t = new DINT_Convert();
            UDINT_Convert udint_t = new UDINT_Convert();
            LINT_Convert lint_t = new LINT_Convert();
            ULINT_Convert ulint_t = new ULINT_Convert();
            REAL_Convert real_t = new REAL_Convert();
            LREAL_Convert lreal_t = new LREAL_Convert();
            BYTE_Convert byte_t = new BYTE_Convert();
            WORD_Convert word_t = new WORD_Convert();
            DWORD_Convert dword_t = new DWORD_Convert();
            LWORD_Convert lword_t = new LWORD_Convert();

            BaseTypeConvertDic.Add(bit.Type,bit);
            BaseTypeConvertDic.Add(boolConvert.Type, boolConvert);
            BaseTypeConvertDic.Add(sint_t.Type, sint_t);
            BaseTypeConvertDic.Add(usint_t.Type,usint_t);
            BaseTypeConvertDic.Add(int_t.Type,int_t);
            BaseTypeConvertDic.Add(uint_t.Type,uint_t);
            BaseTypeConvertDic.Add(dint_t.Type,dint_t);
            BaseTypeConvertDic.Add(udint_t.Type,udint_t);
            BaseTypeConvertDic.Add(lint_t.Type,lint_t);
            BaseTypeConvertDic.Add(ulint_t.Type,ulint_t);
            BaseTypeConvertDic.Add(real_t.Type,real_t);
            BaseTypeConvertDic.Add(lreal_t.Type,lreal_t);
            BaseTypeConvertDic.Add(byte_t.Type,byte_t);
            BaseTypeConvertDic.Add(word_t.Type,word_t);
            BaseTypeConvertDic.Add(dword_t.Type,dword_t);
            BaseTypeConvertDic.Add(lword_t.Type,lword_t);
        }

        /// <summary>
        /// 把Byte数据转换为字符串
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <param name="startIndex"></param>
        /// <param name="fromBase"></param>
        /// <returns></returns>
        public static string ToStringVal(string type, byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Null data or a start index at or past the end gives the placeholder "???" instead of
            // an exception. The BIT and BOOL converters read one byte and rely on this check. The
            // wider converters also check that their own width remains.
            if (data == null)
                return "???";
            if (startIndex >= data.Length)
                return "???";

            // type must not be null, because Contains is called on it. A pointer type name such as
            // "INT*" is read as UDINT, which is four bytes.
            if (type.Contains("*"))//IEC61131-3中有*的内容，都为指针，则强制批准为UDINT类型
                type = IECBaseTypeEnum.UDINT.ToString();

            IBaseTypeConvert convert;
            if (BaseTypeConvertDic.TryGetValue(type, out convert))
            {
                // The converter decides how many bytes it reads from startIndex and how it honours
                // fromBase. A name with no registered converter falls through to "???".
                return convert.ToStringVal(data, startIndex, fromBase);
            }

            return "???";
        }

        /// <summary>
        /// 把字符串转换为对应的Byte数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool ToByteVal(string type, string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            // Starts as an empty array, so callers get a non-null buffer when the type is unknown.
            // After a failed conversion, data holds whatever the converter assigned, such as a
            // zeroed buffer of the type's width.
            data = new byte[0];


            if (type.Contains("*"))//IEC61131-3中有*的内容，都为指针，则强制批准为UDINT类型
                type = IECBaseTypeEnum.UDINT.ToString();

            // Digit separators are stripped only for binary and hex, so "16#12_34" becomes
            // "16#1234". A decimal "1_000" is left as is and then fails the converter's TryParse.
            if (fromBase == ShowValStyleEnum.Bin || fromBase == ShowValStyleEnum.Hex)
                value = value.Replace("_", "");//二进制和16进制的下划线没有意义

            IBaseTypeConvert convert;
            if (!BaseTypeConvertDic.TryGetValue(type, out convert))
                return false;

            // Returns true only when both the lookup and the conversion succeed. For multi-byte
            // types, data then holds the value in BitConverter's byte order.
            if (!convert.ToByteVal(value, fromBase, out data))
                return false;

            return true;
        }

        /// <summary>
        /// 检查值是否合法
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool CheckValueIllegal(string type,string value)
        {
            // Returns true when the value is accepted for the type. A null or empty type or value,
            // an unknown type, or text the converter rejects all give false.
            if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(value))
                return false;

            if (type.Contains("*"))//IEC61131-3中有*的内容，都为指针，则强制批准为UDINT类型
                type = IECBaseTypeEnum.UDINT.ToString();

            IBaseTypeConvert convert;
            if (!BaseTypeConvertDic.TryGetValue(type, out convert))
                return false;

            // Converters check only plain decimal text here, or keywords and 0/1 for BIT and BOOL.
            // So "16#FF" gives false even where ToByteVal with the Hex style would take it.
            if (!convert.CheckValueIllegal(value))
                return false;

            return true;
        }
    }

    #region 以下为各种基本数据类型的转换类

    #region BIT转换类
    /// <summary>
    /// Single bit held in one byte and shown as ON or OFF.
    /// </summary>
    class BIT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.BIT.ToString(); }
        }

        /// <summary>
        /// Any non-zero byte shows as ON. The byte at startIndex must exist, which the facade's
        /// length check guarantees.
        /// </summary>
        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data[startIndex] == 0x00)
                return "OFF";
            return "ON";
        }

        /// <summary>
        /// Accepts only the exact uppercase words ON and OFF, whatever fromBase is. Input such as
        /// "on" or an empty string gives false, with data left as one zero byte.
        /// </summary>
        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[1];
            if (string.IsNullOrEmpty(value))
                return false;

            if (value == "ON")
                data[0] = 0x01;
            else if (value == "OFF")
                data[0] = 0x00;
            else
                return false;

            return true;
        }


        /// <summary>
        /// Accepts the keywords ON and OFF and the digits 1 and 0. Any other text, including
        /// lowercase, gives false.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            if (value == "ON" || value == "1")
                return true;
            else if (value == "OFF" || value == "0")
                return true;

            return false;
        }
    }
    #endregion

    #region BOOL转换类
    /// <summary>
    /// Boolean held in one byte and shown as TRUE or FALSE.
    /// </summary>
    class BOOL_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.BOOL.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Any non-zero byte shows as TRUE, not only 0x01.
            if (data[startIndex] == 0x00)
                return "FALSE";
            return "TRUE";
        }

        /// <summary>
        /// Exact uppercase TRUE or FALSE only; fromBase plays no part. Other text gives false, with
        /// data left as one zero byte.
        /// </summary>
        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[1];
            if (string.IsNullOrEmpty(value))
                return false;

            if (value == "TRUE")
                data[0] = 0x01;
            else if (value == "FALSE")
                data[0] = 0x00;
            else
                return false;
            return true;
        }



        /// <summary>
        /// Accepts TRUE, FALSE, 1 or 0, matched exactly.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            if (value == "TRUE" || value == "1")
                return true;
            else if (value == "FALSE" || value == "0")
                return true;

            return false;
        }
    }
    #endregion

    #region SINT转换类
    /// <summary>
    /// Signed 8-bit integer held in one byte.
    /// </summary>
    class SINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.SINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Needs one byte at startIndex, otherwise the placeholder "???" is returned.
            if (data.Length - startIndex < 1)
                return "???";

            // Maps the stored byte to its two's-complement value. For example, 0xFE is 254, and
            // 254 minus 256 gives -2.
            sbyte value = data[startIndex] > 0x7f ? (sbyte)(data[startIndex] - 256) : (sbyte)data[startIndex];
            // Binary is built from the value cast back to byte, so -2 gives the digits 11111110
            // before Utility.FormatBinString. Hex formats the sbyte, which also yields FE. Decimal
            // widens to short and prints -2.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((byte)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString((short)value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[1];
            sbyte val;

            // Decimal text is parsed directly, for example "-2". Every other style goes through
            // the GetParamNodeInfo hook, and the call fails if the host has not assigned it.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!sbyte.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                // The hook turns the literal text into a parsed node. A parse failure or a boolean
                // result rejects the input, and any other result is read as a ConstantNode.
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                // Literals with a 2# or 16# prefix are range-checked as unsigned bytes, so 16#FF
                // (255) passes the check. Unprefixed literals must lie in -128..127.
                if (value.Contains("2#") || value.Contains("16#"))
                {
                    var tmp = ((ConstantNode)info).Value;
                    if (tmp > byte.MaxValue || tmp < byte.MinValue)
                        return false;
                    val = (sbyte)((ConstantNode)info).Value;
                }
                else
                {
                    var tmp = (long)((ConstantNode)info).Value;
                    if (tmp > sbyte.MaxValue || tmp < sbyte.MinValue)
                        return false;
                    val = (sbyte)((ConstantNode)info).Value;
                }
            }

            // One byte holding the two's-complement pattern of val.
            data = new byte[1] { (byte)val };

            return true;
        }



        /// <summary>
        /// Decimal text only, within -128..127.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            sbyte val;
            if (!sbyte.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region USINT转换类
    /// <summary>
    /// Unsigned 8-bit integer held in one byte.
    /// </summary>
    class USINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.USINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 1)
                return "???";

            // Convert.ToByte on a byte returns it unchanged. For example, 0xFE prints as 254 in
            // decimal, as 16#FE in hex, and as binary digits 11111110 after
            // Utility.FormatBinString.
            byte value = Convert.ToByte(data[startIndex]);

            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((byte)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString(value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[1];
            byte val;

            // Decimal text must fit 0..255. Other styles use the GetParamNodeInfo hook, reject
            // boolean results, and check the constant against 0..255 whether or not it has a
            // prefix.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!byte.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                var tmp = ((ConstantNode)info).Value;
                if (tmp > byte.MaxValue || tmp < byte.MinValue)
                    return false;
                val = (byte)((ConstantNode)info).Value;
            }

            data = new byte[1] { val };

            return true;

        }



        /// <summary>
        /// Decimal text only, within 0..255.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            byte val;
            if (!byte.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region INT转换类
    /// <summary>
    /// Signed 16-bit integer held in two bytes.
    /// </summary>
    class INT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.INT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Needs two bytes from startIndex, otherwise "???".
            if (data.Length - startIndex < 2)
                return "???";

            // Reads in BitConverter's byte order. On a little-endian machine, bytes 34 12 give
            // 0x1234, which is 4660.
            short value = BitConverter.ToInt16(data, startIndex);

            // Binary and hex use the 16-bit pattern, so -1 shows as 16#FFFF. The Float style
            // widens the value to int and passes it with the shared FloatDigits to
            // Utility.ShowFormatFloatByInt.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((short)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else if (fromBase == ShowValStyleEnum.Char)
            {
                // A value above 0xFF shows as two characters, high byte first, so 0x4142 shows as
                // "AB". A value up to 0xFF shows as a single character.
                if (value > 0xff)
                    return string.Format("{0}{1}", (char)(value >> 8), (char)(value & 0xff));
                else
                    return string.Format("{0}", (char)value);
            }
            else if (fromBase == ShowValStyleEnum.Float)
                return Utility.ShowFormatFloatByInt((int)value, IECBaseTypeConvert.FloatDigits);
            else
                return Convert.ToString((short)value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[2];
            short val = 0;

            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!short.TryParse(value, out val))
                    return false;
            }
            else if (fromBase == ShowValStyleEnum.Char)
            {
                // Packs up to the first two characters, with the first one in the high byte. "AB"
                // gives 0x41 shifted left 8 OR 0x42, which is 0x4142, matching the Char display. A
                // lone "A" gives 0x41, and extra characters are ignored.
                if (string.IsNullOrEmpty(value))
                    return false;
                var loop = value.Length < 2 ? value.Length : 2;//最多读2个字符
                for (var i = 0; i < loop; i++)
                {
                    val |= (short)(char.Parse(value.Substring(i, 1)) << ((loop - i - 1) * 8));
                }
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                // Prefixed literals are checked against 0..65535, so 16#FFFF is accepted.
                // Unprefixed literals must fit -32768..32767.
                if (value.Contains("2#") || value.Contains("16#"))
                {
                    var tmp = ((ConstantNode)info).Value;
                    if (tmp > ushort.MaxValue || tmp < ushort.MinValue)
                        return false;
                    val = (short)((ConstantNode)info).Value;
                }
                else
                {
                    var tmp = (long)((ConstantNode)info).Value;
                    if (tmp > short.MaxValue || tmp < short.MinValue)
                        return false;
                    val = (short)((ConstantNode)info).Value;
                }
            }

            // GetBytes writes the two bytes in the same order that ToStringVal reads them, so a
            // written value reads back unchanged.
            data = BitConverter.GetBytes(val);

            return true;
        }


        /// <summary>
        /// Decimal text only, within -32768..32767.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            short val;
            if (!short.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region UINT转换类
    /// <summary>
    /// Unsigned 16-bit integer held in two bytes.
    /// </summary>
    class UINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.UINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 2)
                return "???";

            // Reads two bytes in BitConverter order. Binary goes through a short cast so Convert
            // yields the full 16-bit pattern, and 65535 gives sixteen ones. Decimal widens to int,
            // so values above 32767 print as positive.
            ushort value = BitConverter.ToUInt16(data, startIndex);

            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((short)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString((int)value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[2];
            ushort val;

            // Decimal text must fit 0..65535. Other styles check the hook's constant against the
            // same range, prefixed or not.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!ushort.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                var tmp = ((ConstantNode)info).Value;
                if (tmp > ushort.MaxValue || tmp < ushort.MinValue)
                    return false;
                val = (ushort)((ConstantNode)info).Value;
            }

            data = BitConverter.GetBytes(val);

            return true;
        }


        /// <summary>
        /// Decimal text only, within 0..65535.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            ushort val;
            if (!ushort.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region DINT转换类
    /// <summary>
    /// Signed 32-bit integer held in four bytes.
    /// </summary>
    class DINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.DINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            // Needs four bytes from startIndex, otherwise "???".
            if (data.Length - startIndex < 4)
                return "???";
            // Reads four bytes in BitConverter order. On a little-endian machine, bytes 78 56 34
            // 12 give 0x12345678.
            int value = BitConverter.ToInt32(data, startIndex);

            switch (fromBase)
            {
                case ShowValStyleEnum.Bin:
                    return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString(value, 2)));
                case ShowValStyleEnum.Hex:
                    return string.Format("16#{0:X}", value);
                case ShowValStyleEnum.Char:
                    // Shows all four bytes as characters, high byte first, so 0x41424344 gives
                    // "ABCD". Zero bytes still produce characters: 0x41 gives three NUL characters
                    // followed by "A".
                    return string.Format("{0}{1}{2}{3}", (char)(value >> 24), (char)(value >> 16 & 0xff), (char)(value >> 8 & 0xff), (char)(value & 0xff));
                case ShowValStyleEnum.Float:
                    // Passes the raw 32 bits with the shared FloatDigits to
                    // Utility.ShowFormatFloatByInt, with no numeric conversion first.
                    return Utility.ShowFormatFloatByInt(value, IECBaseTypeConvert.FloatDigits);
                default:
                    return Convert.ToString(value, 10);
            }
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[4];
            int val = 0;

            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!int.TryParse(value, out val))
                    return false;
            }
            else if (fromBase == ShowValStyleEnum.Char)
            {
                // Takes up to four characters, with the first in the highest used byte. "ABCD"
                // gives 0x41424344. Because the shift depends on how many characters are used,
                // "AB" gives 0x4142.
                if (string.IsNullOrEmpty(value))
                    return false;
                var loop = value.Length < 4 ? value.Length : 4;//最多读4个字符
                for (var i = 0; i < loop; i++)
                {
                    val |= (char.Parse(value.Substring(i, 1)) << ((loop - i - 1) * 8));
                }
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                // Prefixed literals are checked against 0..uint.MaxValue, so 16#FFFFFFFF is
                // accepted. Unprefixed literals must fit the int range.
                if (value.Contains("2#") || value.Contains("16#"))
                {
                    var tmp = ((ConstantNode)info).Value;
                    if (tmp > uint.MaxValue || tmp < uint.MinValue)
                        return false;
                    val = (int)((ConstantNode)info).Value;
                }
                else
                {
                    var tmp = (long)((ConstantNode)info).Value;
                    if (tmp > int.MaxValue || tmp < int.MinValue)
                        return false;
                    val = (int)((ConstantNode)info).Value;
                }
            }

            // Four bytes in the same order that ToStringVal reads them.
            data = BitConverter.GetBytes(val);

            return true;
        }



        /// <summary>
        /// Decimal text only, within the int range.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            int val;
            if (!int.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region UDINT转换类
    /// <summary>
    /// Unsigned 32-bit integer held in four bytes. The facade also uses it for every type name that
    /// contains '*'.
    /// </summary>
    class UDINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.UDINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 4)
                return "???";

            uint value = BitConverter.ToUInt32(data, startIndex);

            // Binary goes through an int cast to get the 32-bit pattern. Decimal widens to long,
            // so 4294967295 prints as positive.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((int)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString((long)value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[4];
            uint val;

            // Decimal text must fit the uint range. Other styles check the hook's constant against
            // 0..uint.MaxValue.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!uint.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                var tmp = ((ConstantNode)info).Value;
                if (tmp > uint.MaxValue || tmp < uint.MinValue)
                    return false;
                val = (uint)((ConstantNode)info).Value;
            }

            data = BitConverter.GetBytes(val);

            return true;

        }



        /// <summary>
        /// Decimal text only, within the uint range.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            uint val;
            if (!uint.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region LINT转换类
    /// <summary>
    /// Signed 64-bit integer held in eight bytes.
    /// </summary>
    class LINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.LINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 8)
                return "???";

            long value = BitConverter.ToInt64(data, startIndex);

            // Char shows eight characters, high byte first. Float passes the raw 64 bits with the
            // shared DoubleDigits to Utility.ShowFormatDoubleByInt.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString(value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else if (fromBase == ShowValStyleEnum.Char)
                return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", (char)(value >> 56), (char)(value >> 48 & 0xff), (char)(value >> 40 & 0xff), (char)(value >> 32 & 0xff)
                                                                , (char)(value >> 24 & 0xff), (char)(value >> 16 & 0xff), (char)(value >> 8 & 0xff), (char)(value & 0xff));
            else if (fromBase == ShowValStyleEnum.Float)
                return Utility.ShowFormatDoubleByInt(value, IECBaseTypeConvert.DoubleDigits);
            else
                return Convert.ToString(value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[8];
            long val = 0;

            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!long.TryParse(value, out val))
                    return false;
            }
            else if (fromBase == ShowValStyleEnum.Char)
            {
                if (string.IsNullOrEmpty(value))
                    return false;
                // Takes up to eight characters. Each char is widened to long before the shift,
                // because an int shift uses only five bits of the count and could not reach bits
                // 32 to 63. "ABCDEFGH" gives 0x4142434445464748.
                var loop = value.Length < 8 ? value.Length : 8;//最多读8个字符
                for (var i = 0; i < loop; i++)
                {
                    val |= ((long)char.Parse(value.Substring(i, 1)) << ((loop - i - 1) * 8));
                }
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                val = (long)((ConstantNode)info).Value;
            }

            data = BitConverter.GetBytes(val);

            return true;
        }



        /// <summary>
        /// Decimal text only, within the long range.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            long val;
            if (!long.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region ULINT转换类
    /// <summary>
    /// Unsigned 64-bit integer held in eight bytes.
    /// </summary>
    class ULINT_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.ULINT.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 8)
                return "???";

            ulong value = BitConverter.ToUInt64(data, startIndex);

            // Binary goes through a long cast to get the 64-bit pattern. Decimal uses
            // ulong.ToString, so values above long.MaxValue print as positive.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((long)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return value.ToString();
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[8];
            ulong val;

            // Decimal text must fit the ulong range. Other styles take the hook's constant
            // converted to ulong.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!ulong.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                val = (ulong)((ConstantNode)info).Value;
            }

            data = BitConverter.GetBytes(val);

            return true;

        }


        /// <summary>
        /// Decimal text only, within the ulong range.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            ulong val;
            if (!ulong.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region REAL转换类
    /// <summary>
    /// 32-bit IEEE float held in four bytes.
    /// </summary>
    class REAL_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.REAL.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 4)
                return "???";

            // fromBase is ignored. The raw 32 bits are handed, with FloatDigits, to
            // Utility.ShowFormatFloatByInt for display.
            int value = BitConverter.ToInt32(data, startIndex);

            return Utility.ShowFormatFloatByInt(value, IECBaseTypeConvert.FloatDigits);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[4];
            float val;

            // The Decimal and Float styles parse with float.TryParse under the current culture.
            // For example, "1.5" becomes bytes of the pattern 0x3FC00000.
            if (fromBase == ShowValStyleEnum.Decimal || fromBase == ShowValStyleEnum.Float)
            {
                if (!float.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                // For other styles, the hook's constant is taken as the 64-bit pattern of a
                // double. It is then narrowed to float after a check against plus or minus
                // float.MaxValue.
                var tmp = GetDouble((long)((ConstantNode)info).Value);
                if (tmp > float.MaxValue || tmp < float.MinValue)
                    return false;
                val = (float)tmp;
            }

            data = BitConverter.GetBytes(val);

            return true;
        }

        /// <summary>
        /// Reinterprets the 64 bits of val as a double with no numeric conversion, so
        /// 0x3FF0000000000000 gives 1.0. The project must allow unsafe code to compile this.
        /// </summary>
        private unsafe double GetDouble(long val)
        {
            return *(double*)&val;
        }

        /// <summary>
        /// Float text parsed under the current culture.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            float val;
            if (!float.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region LREAL转换类
    /// <summary>
    /// 64-bit IEEE double held in eight bytes.
    /// </summary>
    class LREAL_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.LREAL.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 8)
                return "???";

            // fromBase is ignored. The raw 64 bits go with DoubleDigits to
            // Utility.ShowFormatDoubleByInt.
            long value = BitConverter.ToInt64(data, startIndex);

            return Utility.ShowFormatDoubleByInt(value, IECBaseTypeConvert.DoubleDigits);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[8];
            double val;

            // The Decimal and Float styles parse with double.TryParse under the current culture.
            // Other styles reinterpret the hook's constant as the bits of a double.
            if (fromBase == ShowValStyleEnum.Decimal || fromBase == ShowValStyleEnum.Float)
            {
                if (!double.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                val = GetDouble((long)((ConstantNode)info).Value);
            }

            data = BitConverter.GetBytes(val);

            return true;
        }

        /// <summary>
        /// Same bit reinterpretation as in REAL_Convert: the long's 64 bits are read as a double.
        /// </summary>
        private unsafe double GetDouble(long val)
        {
            return *(double*)&val;
        }

        /// <summary>
        /// Double text parsed under the current culture.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            double val;
            if (!double.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #region BYTE转换类
    /// <summary>
    /// 8-bit bit string held in one byte and shown as an unsigned number.
    /// </summary>
    class BYTE_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.BYTE.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 1)
                return "???";

            byte value = Convert.ToByte(data[startIndex]);

            // For example, 0xA5 prints as 165 in decimal, as 16#A5 in hex, and as digits 10100101
            // handed to Utility.FormatBinString.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString(value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString(value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[1];
            byte val;

            // Decimal text must fit 0..255. Other styles use the GetParamNodeInfo hook and check
            // the constant against 0..255.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!byte.TryParse(value, out val))
                    return false;

            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                var tmp = ((ConstantNode)info).Value;
                if (tmp > byte.MaxValue || tmp < byte.MinValue)
                    return false;
                val = (byte)((ConstantNode)info).Value;
            }

            data = new byte[1] { val };

            return true;

        }



        /// <summary>
        /// Decimal text only, within 0..255.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            byte val;
            if (!byte.TryParse(value, out val))
                return false;
            return true;

        }
    }
    #endregion

    #region WORD转换类
    /// <summary>
    /// 16-bit bit string held in two bytes, read and written like UINT.
    /// </summary>
    class WORD_Convert : IBaseTypeConvert
    {
        public string Type
        {
            get { return IECBaseTypeEnum.WORD.ToString(); }
        }

        public string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase)
        {
            if (data.Length - startIndex < 2)
                return "???";

            ushort value = BitConverter.ToUInt16(data, startIndex);

            // Binary goes through a short cast to get the 16-bit pattern. Decimal widens to int so
            // the value prints unsigned.
            if (fromBase == ShowValStyleEnum.Bin)
                return string.Format("2#{0}", Utility.FormatBinString(Convert.ToString((short)value, 2)));
            else if (fromBase == ShowValStyleEnum.Hex)
                return string.Format("16#{0:X}", value);
            else
                return Convert.ToString((int)value, 10);
        }

        public bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data)
        {
            data = new byte[2];
            ushort val;

            // Decimal text must fit 0..65535. Other styles check the hook's constant against the
            // same range.
            if (fromBase == ShowValStyleEnum.Decimal)
            {
                if (!ushort.TryParse(value, out val))
                    return false;
            }
            else
            {
                if (DLL_Delegate.GetParamNodeInfo == null)
                    return false;

                ParamNodeInfo info;
                int chr;
                if (!DLL_Delegate.GetParamNodeInfo(value, out info, out chr))
                    return false;

                if (info.Type == DataNodeType.Bool)
                    return false;

                var tmp = ((ConstantNode)info).Value;
                if (tmp > ushort.MaxValue || tmp < ushort.MinValue)
                    return false;
                val = (ushort)((ConstantNode)info).Value;
            }

            data = BitConverter.GetBytes(val);

            return true;
        }

        /// <summary>
        /// Decimal text only, within 0..65535.
        /// </summary>
        public bool CheckValueIllegal(string value)
        {
            ushort val;
            if (!ushort.TryParse(value, out val))
                return false;
            return true;
        }
    }
    #endregion

    #endregion
}
