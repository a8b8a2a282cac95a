/*
 * Describes which configuration block kinds a model supports, as a public list of
 * ConfigBlockTypeEnum values reported under the MVIConfigBlock function type at version 0. Its
 * native conversion overrides carry no data: writing yields null and reading reports success
 * without changing the list.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;
    
    /// <summary>
    /// MMI的配置块支持描述信息结构
    /// </summary>
    [Serializable]
    public class MVIConfigBlock:FuncSupportInfo {
        /// <summary>
        /// 配置块项目列表
        /// </summary>
        public List<Support.ModelVersionInfo.ConfigBlockTypeEnum> CfgBlockItemLst; 
        
        /// <summary>
        /// 描述说明中的功能名称
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.MVIConfigBlock;
            }
        }
        
        /// <summary>
        /// 描述说明之版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">文件存储对象</param>
        /// <returns>原生数据指针</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Nothing from CfgBlockItemLst is written through fpw; callers receive null instead of
            // a native structure.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构转为当前类
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Returns true without reading fpr or native, so CfgBlockItemLst keeps its prior
            // value, which is null if it was never assigned.
            return true;
        }
    }
}
