/*
 * Records which motion modes a model supports and which one is the default, with constant Type and
 * Version.
 */
using System;
using System.Collections.Generic;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// DefaultMode is a value type, so before assignment it holds the enum's zero value, which need
    /// not appear in MotionModeLst. The list itself starts null.
    /// </summary>
    [Serializable]
    public class MotionMode : FuncSupportInfo
    {
		/// <summary>
		/// 运动模式列表
		/// </summary>
		public List<MotionModeTypeEnum> MotionModeLst;
		/// <summary>
		/// 默认运动模式
		/// </summary>
		public MotionModeTypeEnum DefaultMode;

        /// <summary>
        /// Constant tag that reads neither field.
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.MotionMode;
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
