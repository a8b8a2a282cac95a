/*
 * Holds a ladder module's ID, entry name and instruction string, with no fixed-size string
 * marshaling.
 */
using System;
using Support.ConstDef;
using Support.ModelVersionInfo;

namespace Support.POUInfoNS.Trans
{
    /// <summary>
    /// 梯形图模块信息
    /// </summary>
    [Serializable]
    public struct Dll_LadModuleInfoStruct
    {
        public int LadModuleID; //模块ID,相当于标识
        public string EntryName; //类似于函数名
        public string InstStr; //指令字符串
    }
}
