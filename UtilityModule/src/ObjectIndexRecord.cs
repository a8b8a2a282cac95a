/// <summary>
/// One index zone entry: a block's parameter type, its version and its length.
/// </summary>
internal struct ObjectIndexRecord
{
    /// <summary>
    /// Sequential order gives 8 bytes, with DataLength aligned at offset 4; reordering shifts
    /// offsets.
    /// </summary>
    internal ushort ParamType;
    internal ushort ParamVer;
    internal uint DataLength;
}
