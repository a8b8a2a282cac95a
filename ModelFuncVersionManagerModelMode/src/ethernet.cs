/*
 * Marks Ethernet support in a model's function list: the class declares no fields and only reports
 * the ETHERNET type at version 0, so being present is all the information it carries.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;

    /// <summary>
    /// 以太网描述类
    /// </summary>
    [Serializable]
    public class Ethernet : FuncSupportInfo {
        
        /// <summary>
        /// CPU模块支持的以太网
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.ETHERNET;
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
