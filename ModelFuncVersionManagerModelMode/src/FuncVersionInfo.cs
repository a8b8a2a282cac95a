/*
 * Wraps a list of FuncVersion_Native records in a class with no Serializable attribute. The list
 * is null until assigned.
 */
using System.Collections.Generic;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    #region for Native
    public class FuncVersionInfo
    {
        /// <summary>
        /// 支持功能
        /// </summary>
        public List<FuncVersion_Native> FuncLst;
    }
    #endregion
}
