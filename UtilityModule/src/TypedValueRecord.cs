/// <summary>
/// Compact 8-byte record holding two identifiers and a 32-bit value.
/// </summary>
internal struct TypedValueRecord
{
    /// <summary>
    /// Two ushorts fill 4 bytes, so Value is aligned at offset 4 (8 bytes total).
    /// </summary>
    internal ushort PrimaryId;
    internal ushort SecondaryId;
    internal uint Value;
}
