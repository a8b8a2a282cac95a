/*
 * Three allowed-type lists for one operand, each sized to 30 for marshaling. Smaller and Restore
 * trim and re-pad them, treating the first zero entry as the end of a list.
 */
using System;
using System.Runtime.InteropServices;

namespace Support.InstInfoNS
{
    [Serializable]
    public struct Object_InfoStruct
    {
        private const int MaxOperandTypeNum = 30;
        private const int MaxBitObjTypeNum = 30;
        private const int MaxWordObjTypeNum = 30;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxOperandTypeNum)]
        public OperandTypeEnum[] OperandType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxBitObjTypeNum)]
        public InternalRegTypeEnum[] BitObjType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxWordObjTypeNum)]
        public InternalRegTypeEnum[] WordObjType;

        /// <summary>
        /// Cuts each list at its first zero entry; a list with no zero keeps all its entries.
        /// </summary>
        public Object_InfoStruct Smaller()
        {
            for (int i = 0; i < OperandType.Length; i++)
            {
                if (OperandType[i] == 0)
                {
                    Array.Resize(ref OperandType, i);
                    break;
                }
            }
            for (int i = 0; i < BitObjType.Length; i++)
            {
                if (BitObjType[i] == 0)
                {
                    Array.Resize(ref BitObjType, i);
                    break;
                }
            }
            for (int i = 0; i < WordObjType.Length; i++)
            {
                if (WordObjType[i] == 0)
                {
                    Array.Resize(ref WordObjType, i);
                    break;
                }
            }

            return this;
        }

        /// <summary>
        /// Padding adds zero entries, so a round trip drops anything after a first zero: [3, 5, 0,
        /// 7] shrinks to [3, 5] and comes back as 3, 5 and 28 zeros.
        /// </summary>
        public Object_InfoStruct Restore()
        {
            Array.Resize(ref OperandType, MaxOperandTypeNum);
            Array.Resize(ref BitObjType, MaxBitObjTypeNum);
            Array.Resize(ref WordObjType, MaxWordObjTypeNum);
            return this;
        }
    }
}
