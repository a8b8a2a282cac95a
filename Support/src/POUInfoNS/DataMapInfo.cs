/*
 * Parses register mapping text such as "X17" or "[X10,X17]" into start and end DataMapInfo values
 * and turns them back into text. DataMapCacheStruct's constructor passes the text to
 * ParseMap.Parse and copies the result. ToMapString returns the original text when parsing failed,
 * and otherwise rebuilds the text from the parsed values. Blank input is treated as a system area.
 * Its text instead comes from the virtual start and end that SetSysVirtualMap sets and
 * GetSysVirtualMapString reads.
 */
using System;
using System.Text.RegularExpressions;
using Support.InstInfoNS;
using Support.Common;
using Ast;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 数据映射信息
    /// </summary>
    [Serializable]
    public struct DataMapInfo
    {
        public InternalRegTypeEnum RegAreaType;             //寄存器类型
        public int RegAreaNumber;                           //寄存器号
        public string LowHigh;                             //高8位低8位

        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <returns></returns>
        public string ToMapString()
        {
            // X and Y numbers are stored as decimal values and printed in octal, so a
            // RegAreaNumber of 15 prints as "X17".
            if (RegAreaType == InternalRegTypeEnum.X || RegAreaType == InternalRegTypeEnum.Y)
            {
                return RegAreaType.ToString() + Convert.ToString(RegAreaNumber, 8);
            }

            // Other types print the number in decimal followed by LowHigh, which may be empty.
            return RegAreaType.ToString() + RegAreaNumber.ToString() + LowHigh;
        }

        public void Clear()
        {
            RegAreaType = InternalRegTypeEnum.None;
            RegAreaNumber = 0;
            LowHigh = "";
        }

        /// <summary>
        /// 比较寄存器类型的不相等
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public bool Compare(DataMapInfo map)
        {
            // Returns true when the two values differ. LowHigh counts only when both sides have
            // one, so entries with the same type and number, one with "L" and one with no LowHigh,
            // return false.
            if (RegAreaType != map.RegAreaType
                || RegAreaNumber != map.RegAreaNumber
                || (!string.IsNullOrEmpty(LowHigh) && !string.IsNullOrEmpty(map.LowHigh) && LowHigh != map.LowHigh))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 映射信息缓存
    /// </summary>
    [Serializable]
    public struct DataMapCacheStruct
    {
        public bool IsTrue;                                     //映射的字符串对应的数据是否正确
        public string OriginalString;                           //字符串对应的数据
        public bool IsSysArea;                                  //是否是系统区
        public DataMapInfo StartMapInfo;                        //起始位置
        public DataMapInfo EndMapInfo;                          //结束位置
        public DataMapInfo SysVirtualStartMapInfo;              //虚拟系统区起始位置
        public DataMapInfo SysVirtualEndMapInfo;                //虚拟系统区结束位置

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="input"></param>
        public DataMapCacheStruct(string input)
        {
            // Parse fills a new struct; the virtual system fields are not taken from it but reset
            // to empty values instead.
            ParseMap.Parse(input, out DataMapCacheStruct mapInfo);
            this.IsTrue = mapInfo.IsTrue;
            this.OriginalString = mapInfo.OriginalString;
            this.IsSysArea = mapInfo.IsSysArea;
            this.StartMapInfo = mapInfo.StartMapInfo;
            this.EndMapInfo = mapInfo.EndMapInfo;
            this.SysVirtualStartMapInfo = new DataMapInfo();
            this.SysVirtualEndMapInfo = new DataMapInfo();
        }

        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <returns></returns>
        public string ToMapString()
        {
            if (!IsTrue)
            {
                return OriginalString;
            }
            else if (IsSysArea)
            {
                // Blank input was parsed as a system area, whose text comes from
                // GetSysVirtualMapString instead.
                return "";
            }
            else
            {
                string startMap = StartMapInfo.ToMapString();
                // An end of type None means a single address. Otherwise the result is bracketed,
                // for example "[X10,X17]".
                if (EndMapInfo.RegAreaType != InternalRegTypeEnum.None)
                {
                    startMap = $"[{startMap},{EndMapInfo.ToMapString()}]";
                }
                return startMap;
            }
        }

        /// <summary>
        /// 系统虚拟地址转换为字符串类型
        /// </summary>
        /// <returns></returns>
        public string GetSysVirtualMapString()
        {
            if (!IsTrue)
            {
                return OriginalString;
            }
            else if (IsSysArea)
            {
                string startMap = SysVirtualStartMapInfo.ToMapString();
                if (SysVirtualEndMapInfo.RegAreaType != InternalRegTypeEnum.None)
                {
                    startMap = $"[{startMap},{SysVirtualEndMapInfo.ToMapString()}]";
                }
                return startMap;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 转换为系统虚拟地址
        /// </summary>
        /// <param name="regAreaType">R~U寄存器</param>
        /// <param name="regAreaNumber">起始地址</param>
        /// <param name="lowHigh"></param>
        public void SetSysVirtualMap(InternalRegTypeEnum regAreaType, int regAreaNumber, string lowHigh)
        {
            // Marks the cache as a valid system area, so ToMapString returns empty and
            // GetSysVirtualMapString starts from the new values; the virtual end is left
            // unchanged.
            this.IsTrue = true;                                     //映射的字符串对应的数据是否正确
            this.OriginalString = "";                           //字符串对应的数据
            this.IsSysArea = true;                                  //是否是系统区
            this.SysVirtualStartMapInfo = new DataMapInfo
            {
                RegAreaType = regAreaType,              //寄存器类型
                RegAreaNumber = regAreaNumber,                           //寄存器号
                LowHigh = lowHigh
            };
        }
    }

    class ParseMap
    {
        public static void Parse(string input, out DataMapCacheStruct dataMapInfo)
        {
            dataMapInfo = new DataMapCacheStruct();
            dataMapInfo.OriginalString = input;
            // Blank text counts as a valid system area with no start or end.
            if (input.IsNullOrWhiteSpace())
            {
                dataMapInfo.IsSysArea = true;
                dataMapInfo.IsTrue = true;
                return;
            }

            dataMapInfo.IsSysArea = false;
            dataMapInfo.StartMapInfo = new DataMapInfo();
            dataMapInfo.EndMapInfo = new DataMapInfo();
            input = input.Trim();
            // Uppercase letters only. An optional range end ",TYPE NUM]" fills EndMapInfo.
            Regex regx = new Regex(@"^\s*\[?(?<RegType>[A-Z]+)(?<RegNumber>\d+)(?<RegLowHigh>L|H)?\s*(,(?<EndType>[A-Z]+)(?<EndNumber>\d+)(?<EndLowHigh>L|H)?\])?\s*$");
            Match m = regx.Match(input);
            if (m.Success)
            {
                string regType = m.Groups["RegType"].Value;
                string regNumber = m.Groups["RegNumber"].Value;
                string lowHigh = m.Groups["RegLowHigh"].Value;
                // Only letters that name an enum member exactly are accepted; anything else marks
                // the text invalid.
                if (Enum.IsDefined(typeof(InternalRegTypeEnum), regType))
                {
                    dataMapInfo.StartMapInfo.RegAreaType = (InternalRegTypeEnum)Enum.Parse(typeof(InternalRegTypeEnum), regType);
                }
                else
                {
                    dataMapInfo.IsTrue = false;
                    return;
                }
                // TryParse also fails when the digits overflow Int32, and that marks the text
                // invalid.
                if (!Int32.TryParse(regNumber, out dataMapInfo.StartMapInfo.RegAreaNumber))
                {
                    dataMapInfo.IsTrue = false;
                    return;
                }
                // X and Y digits are read as octal. "X17" parses to 17, is checked to hold only
                // digits 0-7, and is stored as 15. "X18" is rejected.
                if (dataMapInfo.StartMapInfo.RegAreaType == InternalRegTypeEnum.X || dataMapInfo.StartMapInfo.RegAreaType == InternalRegTypeEnum.Y)
                {
                    if (Regex.IsMatch(dataMapInfo.StartMapInfo.RegAreaNumber.ToString(), "^[0-7]+$"))
                    {
                        dataMapInfo.StartMapInfo.RegAreaNumber = Convert.ToInt32(dataMapInfo.StartMapInfo.RegAreaNumber.ToString(), 8);
                    }
                    else
                    {
                        dataMapInfo.IsTrue = false;
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(lowHigh))
                {
                    dataMapInfo.StartMapInfo.LowHigh = lowHigh;
                }
                if (m.Groups["EndType"].Success)
                {
                    // The range end is rebuilt as plain text and parsed by the same rules. For
                    // example, "[X10,X17]" parses "X17" on its own, and that result's start
                    // becomes EndMapInfo.
                    Parse(m.Groups["EndType"].Value + m.Groups["EndNumber"].Value + m.Groups["EndLowHigh"].Value, out DataMapCacheStruct end);
                    if (!end.IsTrue)
                    {
                        dataMapInfo.IsTrue = false;
                        return;
                    }
                    dataMapInfo.EndMapInfo = end.StartMapInfo;
                }
                dataMapInfo.IsTrue = true;
            }
            else
            {
                dataMapInfo.IsTrue = false;
                return;
            }
        }
    }
}
