/// <summary>
/// The header that follows a parameter file's flag: file version, a byte neither side reads, index
/// version (low byte first), then total length, index entry count and data zone length.
/// </summary>
internal struct FlagsAndCounters
{
    /// <summary>
    /// Four bytes fill offsets 0 to 3, so the first counter lands aligned at offset 4 with no
    /// padding (16 bytes total).
    /// </summary>
    internal byte FileVer;
    internal byte SecondByte;
    internal byte IndexVerLow;
    internal byte IndexVerHigh;
    internal uint TotalLength;
    internal uint IndexCount;
    internal uint DataLength;
}
