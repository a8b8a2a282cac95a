/*
 * Marks ErrInfo support for a model. It declares no fields of its own, so its state is only what
 * it inherits from FuncSupportInfo, beside a constant Type and Version.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class ErrInfo : FuncSupportInfo
    {
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.ErrInfo;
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
