using DataCodec;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Values are sent over the wire, so existing numbers must stay fixed and new commands go below
    /// Max.
    /// </summary>
    public enum CMDType
    {
        Result = 0,                         //指令执行结果
        OpenProject = 1,                    //打开工程
        DownloadProject = 2,                //下载工程
        WriteClock = 3,                     //对调时
        ReleaseSerialPort = 4,              //释放当前通讯串口(初始化时会用到)
        PLCInit = 5,                        //按Init按钮
        WriteReg_short = 6,                 //写short类型寄存器
        WriteReg_ushort = 7,                //写ushort类型寄存器
        ReadReg_short = 8,                  //读short类型寄存器
        ReadReg_ushort = 9,                 //读ushort类型寄存器
        WriteCoil = 10,                     //写线圈
        ReadCoil = 11,                      //读线圈
        RunPLC = 12,                        //运行PLC
        StopPLC = 13,                       //停止PLC
        DownloadUserData = 14,              //下载断电数据
        Eth_Scan = 15,                      //以太网扫描
        Eth_Download = 16,                  //以太网下载
        Eth_Active = 17,                    //以太网激活
        Eth_Sel_FuncModule = 18,            //以太网选择功能模块
        ReadRegInitVal = 19,                //读取PLC的变量初值
        WriteRegInitVal = 20,               //写PLC的变量初值
        UpgradeFirmwarwithCom = 21,         //固件升级？升级固件（COM口）
        UpgradeFirmwareWithTcpIp = 22,      //固件升级？升级固件（TCPIP）

        /// <summary>
        /// Sent by the download tool to the test side rather than requested by it.
        /// </summary>
        NotifyCompleteInit = 23,            //DL工具通知TestTool完成所有初始化操作

        UploadProject = 24,          //反上载工程

        SaveAs = 25,                        // 另存工程

        /// <summary>
        /// Downloads without compiling first, so a compiled project must already exist.
        /// </summary>
        DownloadPrjByOnlyDownload = 26,     //不含编译过程的完整下载 只允许工程第一次中的指定在线模式下下载

        /// <summary>
        /// Upper bound marker and not a real command; keep new values below it.
        /// </summary>
        Max = 999,                          //最大
    }
}   //end namespace TelleTo.ProtocolLayer
