namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;

    /// <summary>
    /// 脉冲模块
    /// </summary>
    [Serializable]
    public class Pulse : FuncSupportInfo {
        /// <summary>
        /// 脉冲支持轴数
        /// </summary>
        public ushort AxisNum;
        
        /// <summary>
        /// 是否支持两个IO复用功能
        /// </summary>
        public bool IsABModule;
    
        /// <summary>
        /// 功能支持类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            // Pulse support is looked up by this tag; the axis count and the multiplexing flag
            // travel with it.
            get
            {
                return SupportFunctionTypeEnum.PULSE;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 转为原生数据
        /// </summary>
        /// <param name="fpw">文件编写器</param>
        /// <returns>原生数据</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null, so AxisNum and IsABModule are not written through this method.
            return null;
        }
        
        /// <summary>
        /// 从原生数据转换
        /// </summary>
        /// <param name="fpr">文件读取器</param>
        /// <param name="native">原生数据</param>
        /// <returns></returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Always succeeds and leaves AxisNum and IsABModule unchanged.
            return true;
        }
    }
}
