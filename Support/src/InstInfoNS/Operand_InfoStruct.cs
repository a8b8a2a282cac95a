/*
 * One operand's constraints, which GetAllowInfo turns into numbered help lines. Five slots are
 * filled in turn: data unit or label kind, constant permission, operand types, bit registers and
 * word registers. The text comes from the SupportLang hooks, which must be set first. Empty slots
 * are dropped and the rest are numbered from 1, each line ending in "\r\n".
 */
using System;

namespace Support.InstInfoNS
{
    [Serializable]
    public struct Operand_InfoStruct
    {
        public byte DataUnit;       //bit/word
        public byte ConstantType;
        public Object_InfoStruct Object;
        public byte LabelType;

        public string GetAllowInfo()
        {
            string ret = "";
            string[] tempRet = new string[5];
            for (int i = 0; i < tempRet.Length; i++)
            {
                tempRet[i] = "";
            }

            // A DataUnit outside 1..4 leaves the first slot empty.
            switch (DataUnit)
            {
                case (byte)OperatorDataUnitEnum.Bit:
                    tempRet[0] = Common.SupportLang.GetInstHelpLanguage("BitOperator");
                    break;
                case (byte)OperatorDataUnitEnum.Word:
                    tempRet[0] = Common.SupportLang.GetInstHelpLanguage("WordOperator");
                    break;
                case (byte)OperatorDataUnitEnum.DWord:
                    tempRet[0] = Common.SupportLang.GetInstHelpLanguage("DWordOperator");
                    break;
                case (byte)OperatorDataUnitEnum.QWord:
                    tempRet[0] = Common.SupportLang.GetInstHelpLanguage("QWordOperator");
                    break;
            }

            // A label kind replaces the data-unit text in the same slot, so only one of the two is
            // shown.
            if (LabelType > (byte)OperandLabelTypeEnum.NONE)
            {
                switch (LabelType)
                {
                    case (byte)OperandLabelTypeEnum.POU:
                        tempRet[0] = Common.SupportLang.GetInstHelpLanguage("AllowPLabel");
                        break;
                    case (byte)OperandLabelTypeEnum.LABEL:
                        tempRet[0] = Common.SupportLang.GetInstHelpLanguage("AllowILabel");
                        break;
                }
            }

            if (ConstantType != (byte)OperandConstTypeEnum.NONE)
            {
                tempRet[1] = Common.SupportLang.GetInstHelpLanguage("AllowConstant");
            }

			#region 变量操作数

			// Entries equal to 不支持 are skipped; the rest are joined after one heading, as
			// "heading:a,b,c,".
			for (int i = 0; i < Object.OperandType.Length; i++)
			{
				if (Object.OperandType[i] != OperandTypeEnum.不支持)
				{
					if (tempRet[2] == "")
					{
						tempRet[2] = Common.SupportLang.GetInstHelpLanguage("OperatorType") + ":";
					}
					tempRet[2] += Common.SupportLang.GetInstHelpOperandTypeLanguage("OperandType", (byte)Object.OperandType[i]) + ",";
				}
			}
			// Drops the trailing comma added after the last entry; an empty slot stays empty.
			if(tempRet[2].Length > 0)
			{
				tempRet[2] = tempRet[2].Substring(0, tempRet[2].Length-1);
			}
			#endregion

			#region 位寄存器
			// A null register list leaves this slot empty; zero entries are skipped, and names
			// come from the enum's ToString.
			if (Object.BitObjType != null)
            {
                for (int i = 0; i < Object.BitObjType.Length; i++)
                {
                    if (Object.BitObjType[i] != 0)
                    {
                        if (tempRet[3] == "")
                        {
                            tempRet[3] = Common.SupportLang.GetInstHelpLanguage("BitOperator") + ":";
                        }
                        tempRet[3] += Object.BitObjType[i].ToString() + ",";
                    }
                }
            }
            if (tempRet[3].Length > 0)
            {
                tempRet[3] = tempRet[3].Substring(0, tempRet[3].Length - 1);
            }
            #endregion

            #region 字寄存器
            if (Object.WordObjType != null)
            {
                for (int i = 0; i < Object.WordObjType.Length; i++)
                {
                    if (Object.WordObjType[i] != 0)
                    {
                        if (tempRet[4] == "")
                        {
                            tempRet[4] = Common.SupportLang.GetInstHelpLanguage("WordOperator") + ":";
                        }
                        tempRet[4] += Object.WordObjType[i].ToString() + ",";
                    }
                }
            }
            if (tempRet[4].Length > 0)
            {
                tempRet[4] = tempRet[4].Substring(0, tempRet[4].Length - 1);
            }
            #endregion

            //全部加入
            int cur = 0;
            // Numbering counts only filled slots. With just a bit unit and a constant permission,
            // the result is "1.<bit text>\r\n2.<constant text>\r\n"; with nothing set, it is
            // empty.
            for (int i = 0; i < tempRet.Length; i++)
            {
                if (tempRet[i] != "")
                {
                    cur++;
                    ret += cur + "." + tempRet[i] + "\r\n";
                }
            }

            return ret;
        }
    }
}
