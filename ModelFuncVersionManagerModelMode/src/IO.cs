/*
 * Defines three digital IO support descriptors that differ only in the SupportFunctionTypeEnum
 * value they report: IO for IO_V1, IO_PD for IO_V2 and IO_SS for IO_V3. Each reports version 0,
 * declares no fields and overrides no native conversion, so whatever the FuncSupportInfo base does
 * for those applies to all three unchanged.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;
    
    /// <summary>
    /// 数字量功能类
    /// </summary>
    [Serializable]
    public class IO_V1 : FuncSupportInfo {
        /// <summary>
        /// IO支持类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // The type value is what tells these three classes apart; changing it makes this
                // class describe a different function.
                return SupportFunctionTypeEnum.IO;
            }
        }
        
        /// <summary>
        /// IO描述
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }
    
    /// <summary>
    /// 数字量点动支持类型
    /// </summary>
    [Serializable]
    public class IO_V2 : FuncSupportInfo {/// <summary>
        /// 支持类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // IO_PD rather than IO; the version below matches IO_V1's, so only this value
                // separates the two.
                return SupportFunctionTypeEnum.IO_PD;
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
    }
 
    /// <summary>
    /// 数字量单步支持类型
    /// </summary>
 	[Serializable]
    public class IO_V3 : FuncSupportInfo {
        /// <summary>
        /// 支持类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.IO_SS;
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
    }
}
