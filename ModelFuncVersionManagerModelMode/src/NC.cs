/*
 * Records the NC axis limit for a model in a single ushort, ranging from 0 to 65535, with constant
 * Type and Version.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// MaxAxisNum is 0 until assigned.
    /// </summary>
    [Serializable]
    public class NC : FuncSupportInfo
    {
		/// <summary>
		/// 最大轴数量
		/// </summary>
		public ushort MaxAxisNum;

        /// <summary>
        /// Constant NC tag that reads no field.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.NC;
            }
        }

        /// <summary>
        /// Always 0.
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
