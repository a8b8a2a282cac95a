namespace Support.InstInfoNS
{
    internal class OperatorDefine
    {
        /// <summary>
        /// Longest operator text in the marshalled struct, not counting the terminator.
        /// </summary>
        public const int MaxOperatorByte = 19;
    }
}
