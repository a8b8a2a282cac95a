/// <summary>
/// Fixed-layout record of four single-byte values followed by three 32-bit counters.
/// </summary>
internal struct FlagsAndCounters
{
    /// <summary>
    /// Four bytes fill offsets 0 to 3, so the first counter lands aligned at offset 4 with no
    /// padding (16 bytes total).
    /// </summary>
    internal byte FirstByte;
    internal byte SecondByte;
    internal byte ThirdByte;
    internal byte FourthByte;
    internal uint FirstCounter;
    internal uint SecondCounter;
    internal uint ThirdCounter;
}
