/*
 * Defines value display styles and an interface that converts raw bytes to and from text in a
 * chosen style.
 */
using System;
using System.Windows.Forms;
using Support.UI;
using Support.POUInfoNS;
using Support.Project;

namespace Support.Common
{
    /// <summary>
    /// 数据显示样式枚举
    /// </summary>
    public enum ShowValStyleEnum //显示数据方式
    {
        Decimal,
        Bin,
        /// <summary>
        /// Hex is fixed at 3, so NoSign, Char and Float become 4, 5 and 6, and no member has the
        /// value 2.
        /// </summary>
        Hex = 3,
        NoSign,
        Char,
        Float,
    }


    #region 
    interface IBaseTypeConvert
    {
        /// <summary>
        /// 符合标准库中的数据类型定义
        /// </summary>
        string Type { get; }
        string ToStringVal(byte[] data, int startIndex, ShowValStyleEnum fromBase);

        bool ToByteVal(string value, ShowValStyleEnum fromBase, out byte[] data);

        bool CheckValueIllegal(string value);
    }
    #endregion

}
