/*
 * Enumerates the value kinds a configuration item can take; NONE is the default.
 */
namespace AxisConfigController.AxisCfg
{
    public enum ConfigType
    {
        NONE, ENUM, INT16U, INT32U, INT64S, FP64, BOOL
    }
}
