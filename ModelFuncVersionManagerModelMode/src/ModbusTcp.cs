/*
 * Records ModbusTcp limits for a model in three ushort fields, each ranging from 0 to 65535, with
 * Type and Version returned as constants.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// All three fields are 0 until assigned.
    /// </summary>
    [Serializable]
    public class ModbusTcp : FuncSupportInfo
    {

		/// <summary>
		/// 每台设备中实列的最大数目
		/// </summary>
		public ushort MTcpInstMaxNum;
		/// <summary>
		/// 最大设备数目
		/// </summary>
		public ushort MTcpDevMaxNum;
		/// <summary>
		/// 默认重试次数
		/// </summary>
		public ushort MTcpDefaultRepeatNum;

        /// <summary>
        /// Constant tag that reads none of the three limits.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.ModbusTcp;
            }
        }

        /// <summary>
        /// Always 0, whatever the limits hold.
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
