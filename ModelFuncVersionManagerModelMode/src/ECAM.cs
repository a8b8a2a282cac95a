/*
 * Marks ECAM support for a model. It adds no fields, so an instance carries only the constant Type
 * and Version plus whatever it inherits from FuncSupportInfo.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class ECAM : FuncSupportInfo
    {

        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.ECAM;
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
