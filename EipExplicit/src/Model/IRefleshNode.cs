/*
 * Declares a contract for nodes with a RefleshValue method, a MapAdress, a read-only IsRead flag
 * and a TypeInfo, a struct pairing an EipDataTypeEnum with a size.
 */
using DataSystem.ModuleConfigData.EipExplicitConfig;

namespace EipExplicit.Model
{
    public interface IRefleshNode
    {
        void RefleshValue();

        string MapAdress { get; set; }

        bool IsRead { get; }

        TypeInfo DataCacheType { get; set; }
    }

    public struct TypeInfo
    {
        public EipDataTypeEnum Type;

        public int DataTypeSize;
    }
}
