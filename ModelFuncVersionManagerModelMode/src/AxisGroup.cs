/*
 * Records axis-group limits for a model: a ushort maximum and a list of Index and name entries.
 * Type and Version come from fixed getters rather than stored data.
 */
using System;
using System.Collections.Generic;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// DropDownLst stays null until something assigns it, so readers should check it before
    /// iterating.
    /// </summary>
    [Serializable]
    public class AxisGroup : FuncSupportInfo
    {
        /// <summary>
        /// 组轴的最大数量
        /// </summary>
		public ushort AxisGroupMaxNum;
		/// <summary>
		/// 轴组成员轴的最大数量
		/// </summary>
        public List<AxisDropDownItem> DropDownLst;

        /// <summary>
        /// Constant AxisGroup tag that does not depend on AxisGroupMaxNum or DropDownLst.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.AxisGroup;
            }
        }
        /// <summary>
        /// Always 0, whatever the list holds.
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            return null;
        }

        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            return true;
        }
    }
}
