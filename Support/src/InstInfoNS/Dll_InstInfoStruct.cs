/*
 * Instruction description laid out for marshaling, with array sizes fixed by SizeConst. Smaller
 * trims Operand to OperandNum entries and each operand's lists at their first zero; Restore pads
 * all of them back to the declared sizes. Both change this value and return a copy of it.
 */
using System;
using System.Runtime.InteropServices;

namespace Support.InstInfoNS
{
    [Serializable]
    public struct Dll_InstInfoStruct
    {
        public UInt16 OperatorCode;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = OperatorDefine.MaxOperatorByte + 1)]
        public string UserOperatorStr;
        public OperatorClassEnum OperatorClass;
		public InstTypeEnum InstType;
        public InputTypeEnum InputType;
        public TriggerTypeEnum TriggerType;
        public byte ConditionNum;
        public byte OperandNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OperandDefine.MaxOperandCount)]
        public  Operand_InfoStruct[] Operand;
        public byte TGPos;
        public InstPermitType InstPermit;

        public Dll_InstInfoStruct Smaller()
        {
            Array.Resize(ref Operand, OperandNum);
            for (int i = 0; i < OperandNum; i++)
            {
                Operand[i].Object = Operand[i].Object.Smaller();
            }
            return this;
        }

        public Dll_InstInfoStruct Restore()
        {
            // Padded entries have null lists in Object. Array.Resize on a null array makes a new
            // one, so Object.Restore fills those lists with zeros too.
            Array.Resize(ref Operand, OperandDefine.MaxOperandCount);
            for (int i = 0; i < OperandDefine.MaxOperandCount; i++)
            {
                Operand[i].Object = Operand[i].Object.Restore();
            }

            return this;
        }
    }
}
