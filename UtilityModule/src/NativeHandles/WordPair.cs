namespace NativeHandles
{
    /// <summary>
    /// Two 16-bit words kept low word first.
    /// </summary>
    internal unsafe struct WordPair
    {
        internal ushort LowWord;
        internal ushort HighWord;
        /// <summary>
        /// Returns a byte view of the pair.
        /// </summary>
        internal static byte* GetBytePointer(WordPair* pair)
        {
            return (byte*)pair;
        }
    }
}
