namespace PeltaRo.XDPLC.Plugins.Utility
{
    /// <summary>
    /// ReadFromDevice runs before ValsToControls, and ControlsToVals runs before WriteToDevice.
    /// Both report failure by throwing.
    /// </summary>
    public interface IConfigData
    {
        //从XDPro主程序的数据编辑界面申请从PLC读配置信息. 本函数执行完成后接下来的几个函数可被调用：[ValsToControls, ControlsToVals]
        //如果读取出错，本函数抛异常
        void ReadFromDevice();

        //发送数据编辑界面的配置信息到PLC. 被调用时：ControlsToVals 函数已经被调用.
        //如果发送出错，本函数抛异常
        void WriteToDevice();


        /// <summary>
        /// Read-only flag exposed by the configuration data; the shown code does not set it.
        /// </summary>
        bool IsConfig { get;}

    }
}
