/*
 * Records Ethercat master limits for a model: three ushort counts, an unlimited flag and an int
 * cycle time, with constant Type and Version.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// The fields match EthercatMaster_V1 exactly; only the Type value separates the two, and
    /// Version is 0 in both.
    /// </summary>
    [Serializable]
    public class EthercatMaster_V2 : FuncSupportInfo
    {

		/// <summary>
		/// 可连接ECT轴数目
		/// </summary>
		public ushort ECTAxisMaxNum;
		/// <summary>
		/// AP指令可支持数目
		/// </summary>
		public ushort APMaxSupportNum;
		/// <summary>
		/// AP指令链接模块最大值
		/// </summary>
		public ushort APLinkMaxModuleNum;
		/// <summary>
		/// 同步单元周期是否无限制
		/// </summary>
		public bool UnlimitedSyncUnitCycle;
		/// <summary>
		/// 同步单元周期
		/// </summary>
		public int SyncUnitTime;

        /// <summary>
        /// Constant EthercatMaster_V2 tag. Because the field layouts match, code that tells V2 from
        /// V1 must use this value.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.EthercatMaster_V2;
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
