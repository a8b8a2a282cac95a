/*
 * Declares controllers that convert configuration data to and from stored data and read or write
 * it over a communication link, reporting success as a bool.
 */
namespace Interface.ConfigModule {
    public interface IConfigController {
        /// <summary>
        /// 将存储的数据转换到界面的配置文件数据
        /// </summary>
        bool SaveDataToCfgData(Common.ISaveData saveData, out ICfgData cfgData);
        /// <summary>
        /// 将界面的配置文件数据转换到存储的数据
        /// </summary>
        bool CfgDataToSaveData(ICfgData cfgData, out Common.ISaveData saveData);
        bool WriteData(Communication.IComm comm, ICfgData cfgData);
        bool ReadData(Communication.IComm comm, out ICfgData cfgData);
    }

    public interface IConfigController2 {
        /// <summary>
        /// Same read and write as IConfigController, but also hands back an error message.
        /// </summary>
        bool WriteData(Communication.IComm comm, ICfgData cfgData, out string errMsg);
        bool ReadData(Communication.IComm comm, out ICfgData cfgData, out string errMsg);
    }
}
