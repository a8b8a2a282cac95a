// Types of the suite's data-system libraries that this part names.
namespace DataSystem.Common.StreamFile
{
    /// <summary>
    /// Locates one block of a parameter file: its type and version, and where its bytes lie
    /// (offset from the start of the file, length with the array head).
    /// </summary>
    public class IndexPointer
    {
        public ushort ParamType;
        public ushort ParamVer;
        public int Offset;
        public int Length;
    }
}

namespace DataSystem.Common.NetRW
{
}

namespace VisionDataSystem
{
    public static class SystemDefine
    {
        /// <summary>
        /// ESI name of the string base type.
        /// </summary>
        public const string SD_STRING = "STRING";
    }
}

namespace DataUitls
{
    /// <summary>
    /// ESI base type names: STRING or STRING(n); BOOL or BIT.
    /// </summary>
    public static class DataType
    {
        public static bool IsString(string baseType)
        {
            return baseType != null && System.Text.RegularExpressions.Regex.IsMatch(baseType, @"^STRING(\(\d+\))?$");
        }

        public static bool IsBoolean(string baseType)
        {
            return baseType == "BOOL" || baseType == "BIT";
        }
    }
}
