/*
 * Register reference held as a type, number text and LowHigh part; GetRegName joins only the type
 * and number, leaving LowHigh out.
 */
using Support.InstInfoNS;
using System;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 数据映射信息
    /// </summary>
    public struct RegInfoStruct
    {
        public InternalRegTypeEnum Type;
        public string Num;
        public string LowHigh;

        /// <summary>
        /// 得到寄存器名称
        /// </summary>
        /// <returns></returns>
        public string GetRegName()
        {
            return string.Format("{0}{1}", Type.ToString(), Num);
        }
    }
}
