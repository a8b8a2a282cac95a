/*
 * Describes the S block items a model supports as a list of SBlockItemTypeEnum values, reported as
 * SBlockSupportType at version 0. Conversion to a native structure returns null and conversion
 * back returns true without reading anything, so neither direction carries the item list.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model.ModelRW;
    
    /// <summary>
    /// S块
    /// </summary>
    [Serializable]
    public class SBlock : FuncSupportInfo {
        /// <summary>
        /// S块支持项目列表
        /// </summary>
        public List<Support.ModelVersionInfo.SBlockItemTypeEnum> SBlockItemLst; 

        /// <summary>
        /// 功能名称
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.SBlockSupportType;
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
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">文件存储对象</param>
        /// <returns>原生数据指针</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // No native structure is produced; SBlockItemLst is not written through fpw.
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
            // Success is reported without reading native, leaving SBlockItemLst as it was before
            // the call.
            return true;
        }
        
    }
}
