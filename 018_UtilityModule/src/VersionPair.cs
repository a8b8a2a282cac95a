/// <summary>
/// Fixed-layout record holding a major and a minor version number.
/// </summary>
internal struct VersionPair
{
    /// <summary>
    /// Major sits at offset 0 and Minor at offset 2, making 4 bytes.
    /// </summary>
    internal ushort Major;
    internal ushort Minor;
}
