namespace UtilityModule.CommonConfig
{
    /// <summary>
    /// Compact native structure storing module function type and data format version.
    /// </summary>
    public struct ModuleVersion_Native
    {
        /// <summary>
        /// Two ushorts make 4 bytes, with FuncType at offset 0; keep this order.
        /// </summary>
        public ushort FuncType;
        public ushort DataVersion;
    }
}
