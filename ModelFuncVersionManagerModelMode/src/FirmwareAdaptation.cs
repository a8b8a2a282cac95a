/*
 * Pairs a ushort VersionId with one MVIFuncInfo. The class carries no Serializable attribute.
 */
namespace ModelFuncVersionManager.Model.ModelInfo
{
    public class FirmwareAdaptation
    {
        public ushort VersionId;

        public MVIFuncInfo SupportModuleFuncLst;
    }
}
