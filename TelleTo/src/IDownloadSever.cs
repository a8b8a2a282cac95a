/*
 * Declares project and device operations for a PLC download tool. Each returns a string, and reads
 * hand back their value through an out parameter. The Modbus choice is passed as a string, unlike
 * the bool download flags.
 */
namespace TelleTo
{
    public interface IDownloadSever
    {
        string OpenPrj(string filePath);
        string DownloadPrj(bool IsSerectDL, string IsModbusDL, bool IsOnlineDL, bool DLUserData);
        /// <summary>
        /// Takes the same four arguments as DownloadPrj, so callers can swap one for the other
        /// without changing the call.
        /// </summary>
        string DownloadPrjByOnlyDownload(bool IsSerectDL, string IsModbusDL, bool IsOnlineDL, bool DLUserData);
        string WriteClock(string IsModbusDL);
        string ReleaseSerialPort();
        string PLCInit(string IsModbusDL);
        string RunPLC(string IsModbusDL);
        string StopPLC(string IsModbusDL);
        string DownLoadUserData(string IsModbusDL, int DataIndex);
        /// <summary>
        /// These overloads differ only by value type; a plain literal such as 5 binds to the short
        /// one, because C# prefers a signed target over an unsigned one.
        /// </summary>
        string WriteReg(string IsModbusDL, int FstRegAddr, short Val);
        string WriteReg(string IsModbusDL, int FstRegAddr, ushort Val);
        /// <summary>
        /// The caller picks an overload by the declared type of its out variable, short or ushort.
        /// </summary>
        string ReadReg(string IsModbusDL, int FstRegAddr, out short Val);
        string ReadReg(string IsModbusDL, int FstRegAddr, out ushort Val);
        string WriteCoil(string IsModbusDL, int FstCoilAddr, bool Val);
        string ReadCoil(string IsModbusDL, int FstCoilAddr, out bool Val);
        string Eth_Scan();
        string Eth_Download();
        string Eth_Active();
        string Eth_Sel_Functionmodule(ushort slaveIndex, ushort val);
        string ReadRegInitVal(string IsModbusDL);
        string WriteRegInitVal(string IsModbusDL);
        string UpgradeFirmwareWithCom(string firmwareFilePath, string comNo);
        string UpgradeFirmwareWithTcpIp(string firmwareFilePath, string ip);
        string UploadPrj(string IsModbusDL);
        string SaveAs(string saveFileName);
    }
}
