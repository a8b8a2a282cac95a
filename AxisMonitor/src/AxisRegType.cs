/*
 * Names the register kinds; None is zero, so it is the default value.
 */
using AxisConfigController;

namespace AxisMonitor
{
    public enum AxisRegType { None, Bit, Word,HoldWord }
}
