namespace FM_Update.Data
{
    /// <summary>
    /// 升级的设备类型；Appconfig.Tool 保存其名称
    /// </summary>
    public enum E_ProgressType
    {
        /// <summary>
        /// Stored in the config by name, so renaming a member breaks saved files.
        /// </summary>
        PLC,
        Servo,
        LD,
        StepDriver,
        VFDEtherCAT,
        VFDCANopen,
        ServoMotor,
        ServoPanel,
        VFD,
        AllInOneServo,
        EtherCATSlave,
        StandAlone
    }

    /// <summary>
    /// 通讯方式；其值是固件 downMode 掩码的位号
    /// </summary>
    public enum E_CommMode
    {
        /// <summary>
        /// Bit n of downMode allows mode n: Eth is 0x01, Com 0x02 and Ch1_232 0x04. E.g. 0x05
        /// allows Eth and Ch1_232.
        /// </summary>
        Eth = 0,
        Com = 1,
        Ch1_232 = 2
    }

    /// <summary>
    /// 升级结果
    /// </summary>
    public enum UpdateErr
    {
        Success,
        UnSupportFileType,
        UnsupportedComm,
        SoftResetFail,
        ConnectFail,
        NoResponse,
        DeviceRefused,
        CheckFail,
        Stopped
    }

    public enum E_FileType
    {
        None,
        Sys,
        Bin,
        Fwd
    }

    /// <summary>
    /// PLC 下载模式，即 Appconfig.PLC_DownloadMode 的 0/1/2
    /// </summary>
    public enum E_DownloadMode
    {
        Factory = 0,
        User = 1,
        Expert = 2
    }
}
