//通用头描述
namespace NativeHandlesV2
{
    /// <summary>
    /// The head of a data block: its item count, then the size of one item.
    /// </summary>
    unsafe struct WordPairHandle
    {
        internal ushort ItemCount;
        internal ushort ItemSize;
        /// <summary>
        /// Untyped pointer to the handle.
        /// </summary>
        public static void* GetVoidPointer(WordPairHandle* handle)
        {
            return handle;
        }
    }
}
