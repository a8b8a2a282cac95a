//通用头描述
namespace NativeHandlesV2
{
    /// <summary>
    /// Two 16-bit values in declaration order.
    /// </summary>
    unsafe struct WordPairHandle
    {
        internal ushort FirstValue;
        internal ushort SecondValue;
        /// <summary>
        /// Untyped pointer to the handle.
        /// </summary>
        public static void* GetVoidPointer(WordPairHandle* handle)
        {
            return handle;
        }
    }
}
