/*
 * Holds serial port support limits for a model, reported as the SERIALPORT function at version 0;
 * its port count and two flags are public fields that neither conversion override reads or writes.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;
    
    /// <summary>
    /// 串口数据类
    /// </summary>
    [Serializable]
    public class SerialPort: FuncSupportInfo {
        /// <summary>
        /// 支持串口个数, 在老的功能说明中IIC模块的CPU端口长度为10byte
        /// 可以用这种方法判断 SerialPortNum == 0
        /// </summary>
        public ushort SerialPortNum;
        
        /// <summary>
        /// COM起始核为Core0, 默认为true
        /// </summary>
        public bool COMStart0;
        
        /// <summary>
        /// IIC模块支持从站配置
        /// </summary>
        public bool IICModelConfig;
        
        /// <summary>
        /// Fixed type value that identifies this record as serial port support.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.SERIALPORT;
            }
        }
        
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; SerialPortNum, COMStart0 and IICModelConfig are not written.
            return null;
        }
        
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Returns true without reading native, so the three fields keep their prior values.
            return true;
        }
    }
}
