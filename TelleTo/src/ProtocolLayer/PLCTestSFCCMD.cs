/*
 * Holds the requests for the SFC test steps. One sets the test, Temp and TPT directories. The
 * other nine carry only an ID: five create the map, command, check, node-tree and Transed files,
 * and four test all of these but the map.
 */
using Support.POUInfoNS;
using Support.POUInfoNS.Base;
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 初始化SFC测试路径
    /// </summary>   
    public struct Init_SFC_TestPathCMD
    {
        public int ID;
        public string TestFilePath;                 //测试路径
        public string TempFilePath;                 //Temp目录
        public string TPTFilePath;                  //TPT目录 
    }

    #region NULL
    /// <summary>
    /// 创建Map文件
    /// </summary>
    public struct Create_SFC_Map_FileCMD
    {
        /// <summary>
        /// Each ID-only struct matches an IPLCTestServer method that takes no arguments.
        /// </summary>
        public int ID;
    }

    public struct Create_SFC_Cmd_FileCMD
    {
        public int ID;
    }

    public struct Create_SFC_Chk_FileCMD
    {
        public int ID;
    }

    public struct Create_SFC_NodeTree_FileCMD
    {
        public int ID;
    }

    public struct Create_SFC_Transed_FileCMD
    {
        public int ID;
    }

    public struct Test_SFC_Cmd_FileCMD
    {
        public int ID;
    }

    public struct Test_SFC_Chk_FileCMD
    {
        public int ID;
    }

    public struct Test_SFC_NodeTree_FileCMD
    {
        public int ID;
    }

    public struct Test_SFC_Transed_FileCMD
    {
        public int ID;
    }
    #endregion
}
