namespace CanControlAPI.Model
{
    /// <summary>
    /// 访问类型API数据枚举
    /// </summary>
    public enum AccessTypeApiData
    {
        /// <summary>
        /// 读访问
        /// </summary>
        ReadAccess,
        /// <summary>
        /// 写访问
        /// </summary>
        WriteAccess,
    }

    /// <summary>
    /// CAN总线缓存位API数据枚举
    /// </summary>
    public enum CanBusCacheBitApiData : byte
    {
        /// <summary>
        /// 8位缓存
        /// </summary>
        CacheBit_8,
        /// <summary>
        /// 16位缓存
        /// </summary>
        CacheBit_16,
    }

    /// <summary>
    /// CanOpen设备类型API数据枚举
    /// </summary>
    public enum CanOpenDeviceTypeApiData
    {
        /// <summary>
        /// 从机
        /// </summary>
        Slave,
        /// <summary>
        /// 主机
        /// </summary>
        Master,
    }

    /// <summary>
    /// 设备类型API数据枚举
    /// </summary>
    public enum DeviceTypeApiData : byte
    {
        /// <summary>
        /// XDPRO设备
        /// </summary>
        XDPRO = 0x01,
        /// <summary>
        /// Xnet设备
        /// </summary>
        XnetToolConfig,
    }

    /// <summary>
    /// NMT API数据枚举
    /// </summary>
    public enum NMTApiData : byte
    {
        /// <summary>
        /// 应用重启
        /// </summary>
        Application_Reset = 0x02,
        /// <summary>
        /// 通信重启
        /// </summary>
        Communication_Reset = 0x03,
        /// <summary>
        /// 预操作阶段
        /// </summary>
        Pre_Operatianal = 0x04,
        /// <summary>
        /// 操作阶段
        /// </summary>
        Operatianal = 0x05,
        /// <summary>
        /// 停止
        /// </summary>
        Stopped = 0x06,
    }

    /// <summary>
    /// SO类型API数据枚举
    /// </summary>
    public enum SO_TypeApiData
    {
        /// <summary>
        /// 配置
        /// </summary>
        CO_SO_Cfg = 1,
        /// <summary>
        /// 开始
        /// </summary>
        CO_SO_Start,
        /// <summary>
        /// 停止
        /// </summary>
        CO_SO_Stop,
        /// <summary>
        /// SDO读
        /// </summary>
        CO_SO_SdoRead,
        /// <summary>
        /// SDO写
        /// </summary>
        CO_SO_SdoWrite,

        /// <summary>
        /// 下载数据
        /// </summary>
        USER_CANOPEN_CO_DOWNLOAD_FILE = 42,
        /// <summary>
        /// 开始数据
        /// </summary>
        USER_CANOPEN_CO_START_FILE,
        /// <summary>
        /// 停止数据
        /// </summary>
        USER_CANOPEN_STOP_FILE,
        /// <summary>
        /// SDO读数据
        /// </summary>
        USER_CANOPEN_SDOREAD_FILE,
        /// <summary>
        /// SDO写数据
        /// </summary>
        USER_CANOPEN_SDOWRITE_FILE,
        /// <summary>
        /// 响应数据
        /// </summary>
        USER_CANOPEN_RES_FILE,
    }
}
