/*
 * Records CANopen support for a model as three lists of ushort numbers, one each for CAN bus,
 * master and slave, plus the MAXNUM constant. Type and Version are fixed getters.
 */
using System;
using System.Collections.Generic;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// MAXNUM is const, so it is not instance data and is not serialized, and its value is compiled
    /// into any code that reads it. The three lists start null.
    /// </summary>
    [Serializable]
    public class CanOpen : FuncSupportInfo
    {
        /// <summary>
        /// 最大可用功能数
        /// </summary>
        public const int MAXNUM = 3;

		/// <summary>
		/// CAN总线支持编号
		/// </summary>
		public List<ushort> CANBusLst;
		/// <summary>
		/// 主站支持编号
		/// </summary>
		public List<ushort> CANopenMasterLst;
		/// <summary>
		/// 从站支持编号
		/// </summary>
		public List<ushort> CANopenSlaveLst;

        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.CANOpen;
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
            return null;
        }

        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            return true;
        }
    }
}
