/*
 * Describes configuration data by a type code and a version number.
 */
namespace Interface.ConfigModule {
    /// <summary>
    /// 配置文件数据接口
    /// </summary>
    public interface ICfgData {
        ushort DataType { get; }
        ushort DataVersion { get; }
    }
}
