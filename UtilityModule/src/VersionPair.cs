/// <summary>
/// A block's parameter type and version, as the writer keeps them for its index.
/// </summary>
internal struct VersionPair
{
    /// <summary>
    /// ParamType sits at offset 0 and ParamVer at offset 2, making 4 bytes.
    /// </summary>
    internal ushort ParamType;
    internal ushort ParamVer;
}
