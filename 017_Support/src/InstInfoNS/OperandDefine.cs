namespace Support.InstInfoNS
{
    public class OperandDefine
    {
        /// <summary>
        /// Fixed size of the operand array in the marshalled instruction layout.
        /// </summary>
        public const int MaxOperandCount = 9;
    }
}
