/// <summary>
/// Fixed-layout record holding an index, a sub-index and a data length.
/// </summary>
internal struct ObjectIndexRecord
{
    /// <summary>
    /// Sequential order gives 8 bytes, with DataLength aligned at offset 4; reordering shifts
    /// offsets.
    /// </summary>
    internal ushort Index;
    internal ushort SubIndex;
    internal uint DataLength;
}
