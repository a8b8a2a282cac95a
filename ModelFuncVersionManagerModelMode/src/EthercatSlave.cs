/*
 * Marks EthercatSlave support for a model. It declares no fields of its own, so its state is only
 * what it inherits from FuncSupportInfo, beside a constant Type and Version.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class EthercatSlave : FuncSupportInfo
    {
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.EthercatSlave;
            }
        }

        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }
}
