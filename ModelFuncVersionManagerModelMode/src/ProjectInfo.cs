/*
 * Marks project-info support for a model. It declares no fields of its own, and its Type tag is
 * PrjInfo rather than a name that matches the class.
 */
using System;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class ProjectInfo : FuncSupportInfo
    {
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.PrjInfo;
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
