using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    //下载命令参数结构体
    public struct DLParams
    {
        //通用
        public string ProjectPath;          //工程文件绝对路径    
        /// <summary>
        /// The mode flags here are passed as separate arguments to IDownloadSever.DownloadPrj.
        /// </summary>
        public bool IsSerectDL;             //下载模式(按密钥下载：true 完整下载：false)
        /// <summary>
        /// A string rather than a bool: the text Modbus selects Modbus and any other value selects
        /// serial.
        /// </summary>
        public string IsModbusDL;           //下载模式(按EtherNetIP Modbus方式下载：Modbus 串口方式下载：其他)
        public bool IsOnlineDL;             //下载模式(在线模式下载：true 离线模式下载：false)
        public bool DLUserData;             //下载数据（true 数据+工程 false 仅下载工程）
        /// <summary>
        /// The comment says download, but this flag controls upload.
        /// </summary>
        public bool UpUserData;             //上载数据（true 数据+工程 false 仅下载工程）

        // 新工厂信息下载
        public int WriteAddr;
        public int WriteValue;

        //EtherNetIP特有
        public ushort Eth_StationID;        //站点号
        /// <summary>
        /// A bit mask in which each bit selects one function module.
        /// </summary>
        public ushort Eth_Sel_Functionmodule;   //底27个bit 分别表示22￥1固件升级

        //升级固件
        public string UpgradeFirmwareComNo;         //升级固件(COM口方式) Com口号   
        public string UpgradeFirmwareTcpIp;         //升级固件(TCP/IP口方式) IP地址   
        public string FirmwareFilePath;             //升级固件(TCP/IP口方式) 固件文件路径


        /// <summary>
        /// The direction depends on this flag, so one struct serves both read and write of initial
        /// values.
        /// </summary>
        public bool IsReadInitVal;              //读取方向（true 将内存的变量值初值写入 PLC false 读取PLC的变量初值保存为内存的变量值初值）
    }
}
