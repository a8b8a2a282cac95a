/*
 * Parses data type text into a DataTypeCacheStruct that records the base name and whether the type
 * is plain, a pointer or an array; ToTypeString turns it back into text. Array lengths may be
 * numbers or named constants. Constants are resolved through the static delegates on ParseType,
 * which must be assigned before such text is parsed. While GetIsInit returns true, constant
 * lengths are accepted without being resolved; Refresh later resolves them and updates IsTrue.
 */
using Support.Common;
using System;
using System.Text.RegularExpressions;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 映射信息缓存
    /// </summary>
    [Serializable]
    public struct DataTypeCacheStruct
    {
        /// <summary>
        /// 对象是否正确，可以编译
        /// </summary>
        public bool IsTrue;
        /// <summary>
        /// 字符串原GT内容
        /// </summary>
        public string OriginalString;
        /// <summary>
        /// 对象类型名称
        /// </summary>
        public string DataTypeName;
        /// <summary>
        /// 数据类型是数值数据
        /// </summary>
        public DataTypeKindEnum DataTypeKind;
        /// <summary>
        /// 表示数组的字符串表达式是数字还是数值
        /// </summary>
        public ArrayLengthStruct DataArrayLengthInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="input"></param>
        public DataTypeCacheStruct(string input)
        {
            // Copies every field from the parsed result.
            ParseType.Parse(input, out DataTypeCacheStruct dataTypeInfo);
            this.IsTrue = dataTypeInfo.IsTrue;
            this.OriginalString = dataTypeInfo.OriginalString;
            this.DataTypeName = dataTypeInfo.DataTypeName;
            this.DataTypeKind = dataTypeInfo.DataTypeKind;
            this.DataArrayLengthInfo = dataTypeInfo.DataArrayLengthInfo;
        }

        /// <summary>
        /// 是否为常数的数组时，刷新其值
        /// </summary>
        public void Refresh()
        {
            // Only arrays with a constant length are resolved again; numeric lengths and all other
            // kinds keep their current IsTrue.
            if (DataTypeKind == DataTypeKindEnum.Array && DataArrayLengthInfo.ArrayLengthKind == ArrayLengthKindEnum.Constant)
            {
                // A failed lookup also resets ArrayLength to 0.
                if (ParseType.TryParseConstVal(DataArrayLengthInfo.ArrayLengthString, out DataArrayLengthInfo.ArrayLength))
                {
                    IsTrue = true;
                }
                else
                {
                    IsTrue = false;
                }
            }
        }

        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <returns></returns>
        public string ToTypeString()
        {
            if (!IsTrue)
            {
                return OriginalString;
            }
            else if (DataTypeKind == DataTypeKindEnum.Array)
            {
                // Array text is rebuilt from ArrayLengthString, so a constant name comes back
                // unchanged and a number comes back normalized, for example "INT[007]" becomes
                // "INT[7]".
                return $"{DataTypeName}[{DataArrayLengthInfo.ArrayLengthString}]";
            }
            else if (DataTypeKind == DataTypeKindEnum.Pointer)
            {
                // Whitespace around the star is dropped, so "INT *" becomes "INT*".
                return DataTypeName + "*";
            }
            else
            {
                return DataTypeName;
            }
        }
    }

    public class ParseType
    {
        /*****************数据类型字符串正则表达式********************/
        /*1.普通数据     --模板[BasisName]
         *                  如 Bool Int Byte等
         *2.自定义数据类型 --模板[BasisName]
         *                  如结构体等
         *3.数值类型      --模板[BasisName]*
         *                  如 Bool* Int* Byte*等
         *4.数组类型      --模板[BasisName][Number]、[BasisName][VarBasisName]
         *                  如 ST[1] ST[2] 其中 Number为数值 VarBasisName为常量的名称
         ************************************************************/
        static Regex regx = new Regex(@"^(?<BasisName>\w+)((?<IsPointer>\s*\*\s*)|(?<IsArray>\[(?<ArrayLength>\d+|\w+)\]))?$");

        /// <summary>
        /// These hooks are called without null checks. GetConstantValue takes the length text and
        /// reports success along with a base type and value text. IsIntegerType tests that base
        /// type. While GetIsInit returns true, constant lengths are not resolved during parsing.
        /// </summary>
        public static DLL_Delegate.Ref3Func<bool, string, IECBaseTypeEnum, string> GetConstantValue;
        public static DLL_Delegate.Func<bool, IECBaseTypeEnum> IsIntegerType;
        public static DLL_Delegate.Func<bool> GetIsInit;

        /// <summary>
        /// 解析数据类型字符串
        /// </summary>
        /// <param name="input"></param>
        /// <param name="dataTypeInfo"></param>
        public static void Parse(string input, out DataTypeCacheStruct dataTypeInfo)
        {
            dataTypeInfo = new DataTypeCacheStruct();
            dataTypeInfo.OriginalString = input;
            // Blank text is never a valid type.
            if (input.IsNullOrWhiteSpace())
            {
                dataTypeInfo.IsTrue = false;
                return;
            }
            Match m = regx.Match(input);
            if (m.Success)
            {
                dataTypeInfo.DataTypeName = m.Groups["BasisName"].Value;

                // The pointer and array groups are alternatives, so at most one of them is
                // non-empty.
                string isPointer = m.Groups["IsPointer"].Value.Trim();
                string isArray = m.Groups["IsArray"].Value.Trim();
                if (!string.IsNullOrEmpty(isPointer))
                {
                    dataTypeInfo.DataTypeKind = DataTypeKindEnum.Pointer;
                    dataTypeInfo.IsTrue = true;
                    return;
                }
                if (!string.IsNullOrEmpty(isArray))
                {
                    dataTypeInfo.DataTypeKind = DataTypeKindEnum.Array;
                    dataTypeInfo.DataArrayLengthInfo = new ArrayLengthStruct();
                    string arrayLenStr = m.Groups["ArrayLength"].Value;
                    if (!string.IsNullOrEmpty(arrayLenStr))
                    {
                        // A length of 0 matches the digit pattern but fails the positive check, so
                        // "INT[0]" goes on to the constant branch with "0" as the constant text.
                        if (Int32.TryParse(arrayLenStr, out dataTypeInfo.DataArrayLengthInfo.ArrayLength)
                            && dataTypeInfo.DataArrayLengthInfo.ArrayLength > 0)
                        {
                            dataTypeInfo.DataArrayLengthInfo.ArrayLengthKind = ArrayLengthKindEnum.Number;
                            dataTypeInfo.DataArrayLengthInfo.ArrayLengthString = dataTypeInfo.DataArrayLengthInfo.ArrayLength.ToString();
                            dataTypeInfo.IsTrue = true;
                            return;
                        }
                        else
                        {
                            dataTypeInfo.DataArrayLengthInfo.ArrayLengthKind = ArrayLengthKindEnum.Constant;
                            dataTypeInfo.DataArrayLengthInfo.ArrayLengthString = arrayLenStr;
                            // During initialization, constant names are accepted unresolved with
                            // ArrayLength 0, for Refresh to fill in later. Otherwise a constant
                            // that cannot be resolved falls through to the invalid result below.
                            if (!GetIsInit.Invoke())
                            {
                                if (TryParseConstVal(arrayLenStr, out dataTypeInfo.DataArrayLengthInfo.ArrayLength))
                                {
                                    dataTypeInfo.IsTrue = true;
                                    return;
                                }
                            }
                            else
                            {
                                dataTypeInfo.IsTrue = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    dataTypeInfo.DataTypeKind = DataTypeKindEnum.Common;
                    dataTypeInfo.IsTrue = true;
                    return;
                }
            }
            // Reached when the pattern does not match or an array length cannot be resolved.
            dataTypeInfo.IsTrue = false;
        }

        /// <summary>
        /// 获取常量的值
        /// </summary>
        /// <param name="arrLenStr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        internal static bool TryParseConstVal(string arrLenStr, out int len)
        {
            // All four checks must pass: the constant is found, its type is an integer type, its
            // value text parses as Int32, and that value is positive. For example, value text "10"
            // gives len 10, while "0" or "-3" return false with len 0.
            if (GetConstantValue(arrLenStr, out IECBaseTypeEnum baseType, out string realVal))
            {
                if (IsIntegerType(baseType))
                {
                    if (Int32.TryParse(realVal, out len))
                    {
                        if (len > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            len = 0;
            return false;
        }
    }

}
