/*
 * Defines three enumeration values, numbered 0, 1 and 2 in order.
 */
namespace EipExplicit.Crtl
{
    public enum MapConflictEnum
    {
        EnableFlag = 0,
        /// <summary>
        /// Takes 1 implicitly, one past EnableFlag's explicit 0.
        /// </summary>
        ConnectionFlag,
        TriggerMethod,
    }
}
