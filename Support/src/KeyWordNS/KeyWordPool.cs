/*
 * Keeps static, case-insensitive tables of names a user may not reuse. InitFixedPart fills the
 * fixed table from the built-in C, IEC ST and XDPPro lists plus the given instruction names, and
 * also fills a separate table of bit register names. UpdateUserPart swaps in user-defined names
 * one source at a time. Keys are stored upper-cased, and the first entry for a key wins. The
 * IsConflict overloads search the fixed table, then the user table, and finally call
 * DLL_Delegate.IdentifierSemChk directly, so that delegate must be assigned first; a false result
 * from it is reported as XDPPro_Reg.
 */
using System;
using System.Collections.Generic;
using Support.Common;
using Support.InstInfoNS;

namespace Support.KeyWordNS
{
    public class KeyWordPool
    {
        private static string[] C_KEYWORD =
        {
           "auto",
           "break",
           "case",
           "char",
           "const",
           "continue",
           "default",
           "do",
           "double",
           "else",
           "enum",
           "extern",
           "float",
           "for",
           "goto",
           "if",
           "int",
           "long",
           "register",
           "return",
           "short",
           "signed",
           "sizeof",
           "static",
           "struct",
           "switch",
           "typedef",
           "union",
           "unsigned",
           "void",
           "volatile",
           "while",
           "_Bool",
           "_Complex",
           "_Imaginary",
           "inline",
           "restrict",
           "_Alignas",
           "_Alignof",
           "_Atomic",
           "_Generic",
           "_Noreturn",
           "_Static_assert",
           "_Thread_local",
           "asm",
           "__attribute__"
        };

        /// <summary>
        /// Added before C_KEYWORD, so names found in both lists, such as INT, CHAR, STRUCT and
        /// RETURN, are recorded as IEC_ST with upper-case spelling.
        /// </summary>
        private static string[] IEC_ST_KEYWORD =
        {
            "BIT",
            "BOOL",
            "SINT",
            "USINT",
            "INT",
            "UINT",
            "DINT",
            "UDINT",
            "LINT",
            "ULINT",
            "REAL",
            "LREAL",
            "BYTE",
            "WORD",
            "DWORD",
            "LWORD",
            "TIME",
            "LTIME",
            "DATE",
            "LDATE",
            "TIME_OF_DAY",
            "LTIME_OF_DAY",
            "DATE_AND_TIME",
            "LDATE_AND_TIME",
            "STRING",
            "WSTRING",
            "CHAR",
            "WCHAR",
            "VAR",
            "VAR_INPUT",
            "VAR_OUTPUT",
            "VAR_IN_OUT",
            "VAR_EXTERNAL",
            "VAR_GLOBAL",
            "VAR_ACCESS",
            "VAR_TEMP",
            "VAR_CONFIG",
            "END_VAR",
            "RETAIN",
            "NON_RETAIN",
            "PROTECTED",
            "PUBLIC",
            "PRIVATE",
            "INTERNAL",
            "CONSTANT",
            "AT",
            "FUNCTION",
            "END_FUNCTION",
            "FUNCTION_BLOCK",
            "END_FUNCTION_BLOCK",
            "PROGRAM",
            "END_PROGRAM",
            "CLASS",
            "END_CLASS",
            "METHOD",
            "END_METHOD",
            "INTERFACE",
            "END_INTERFACE",
            "TYPE",
            "END_TYPE",
            "EXTENDS",
            "OVERRIDE",
            "ABSTRACT",
            "THIS",
            "SUPER",
            "IMPLEMENTS",
            "NAMESPACE",
            "USING",
            "CAL",
            "STRUCT",

            "EN",
            "ENO",
            "RETURN"
        };

        /// <summary>
        /// "true" and "TRUE" share the key TRUE; the lower-case one comes first, so its spelling is
        /// the one kept.
        /// </summary>
        private static string[] XDPPRO_KEYWORD =
        {
            //布尔类型
            "true",
            "false",

            //布尔常量
            "ON",
            "OFF",
            "TRUE",
            "FALSE",

            //关键字
            "BOOLEAN",
            "INT8U",
            "INT8S",
            "INT16U",
            "INT16S",
            "INT32U",
            "INT32S",
            "INT64U",
            "INT64S",
            "FP32",
            "FP64",

            //C语言中的类型
            "int8_t",
            "uint8_t",
            "int16_t",
            "uint16_t",
            "int32_t",
            "uint32_t",
            "int64_t",
            "uint64_t",
            "float32_t",
            "float64_t",

            //输入输出的数值表示
            "PINT8S",
            "PINT8U",
            "PINT16S",
            "PINT16U",
            "PINT32",
            "PINT32U",
            "PFP32",
            "PFP64",

            "ARM_BIT",
            "MBSReadBit",
            "MBSWriteBit"
        };

        /// <summary>
        /// These upper-case forms are compared with InternalRegTypeEnum names; only names found
        /// both here and in the enum enter the register table.
        /// </summary>
        private static List<string> XDPPRO_BIT_REG = new List<string>
        {
            "X",
            "Y",
            "M",
            "SM",
            "S",
            "T",
            "ET",
            "C",
            "HM",
            "HS",
            "HT",
            "HC",
            "HSC",
            "SEM",
        };		

        /// <summary>
        /// Tags where a reserved name came from. GetSourceErrString has no text for XDPPro_BitReg,
        /// so that source gets an empty string.
        /// </summary>
        public enum KeyWordSourceEnum
        {
            C_Language,
            IEC_ST,
            XDPPro,
            XDPPro_LD_INST,
            XDPPro_Reg,
            XDPPro_BitReg,
            XDPPro_CONSTANT,
            User_Type,
            User_GlobalVar,
            User_C,
            User_FC,
            User_FB
        }

        /// <summary>
        /// RealKeyword keeps the spelling first added, since the dictionary keys are upper-cased.
        /// </summary>
        private struct KeyInfoStruct
        {
            public KeyWordSourceEnum KeyWordSource;
            public String RealKeyword;
        }
        private static Dictionary<string, KeyInfoStruct> KeyWordFixedPartDic = new Dictionary<string, KeyInfoStruct>();
        private static Dictionary<string, KeyInfoStruct> KeyWordUserPartDic = new Dictionary<string, KeyInfoStruct>();
        /// <summary>
        /// Read only by CheckIsSameRegName; the IsConflict overloads and TryGetExistKeyword never
        /// look here.
        /// </summary>
        private static Dictionary<string, KeyInfoStruct> KeyWordrRegTypeDic = new Dictionary<string, KeyInfoStruct>();

        public static void InitFixedPart(List<string> insts)
        {
            // Clearing first makes repeated calls rebuild the table instead of keeping names from
            // an earlier instruction list. The order of the loops below decides which source a
            // shared name reports.
            KeyWordFixedPartDic.Clear();
            foreach (string k in IEC_ST_KEYWORD)
            {
                AddOneKeyInfo(KeyWordFixedPartDic, k, KeyWordSourceEnum.IEC_ST);
            }
            foreach (string k in C_KEYWORD)
            {
                AddOneKeyInfo(KeyWordFixedPartDic, k, KeyWordSourceEnum.C_Language);
            }
            foreach (string k in XDPPRO_KEYWORD)
            {
                AddOneKeyInfo(KeyWordFixedPartDic, k, KeyWordSourceEnum.XDPPro);
            }
            foreach (string k in insts)
            {
                AddOneKeyInfo(KeyWordFixedPartDic, k, KeyWordSourceEnum.XDPPro_LD_INST);
            }

            KeyWordrRegTypeDic.Clear();
            {
                string[] keyList = Enum.GetNames(typeof(InternalRegTypeEnum));
                foreach (String k in keyList)
                {
                    // Enum names are upper-cased to match the list, while RealKeyword keeps the
                    // enum's own spelling.
                    if (XDPPRO_BIT_REG.Contains(k.ToUpper()))
                    {
                        AddOneKeyInfo(KeyWordrRegTypeDic, k, KeyWordSourceEnum.XDPPro_BitReg);
                    }
                }
                foreach (string k in insts)
                {
                    AddOneKeyInfo(KeyWordFixedPartDic, k, KeyWordSourceEnum.XDPPro_LD_INST);
                }
            }
        }
        /// <summary>
        /// Replaces all names of one source: entries tagged srcMode are removed, then keys are
        /// added. A key already held by another source stays with that source; e.g. MOTOR held as
        /// User_GlobalVar is not retagged by an update for User_FB.
        /// </summary>
        public static void UpdateUserPart(List<string> keys, KeyWordSourceEnum srcMode)
        {
            List<string> removeKey = new List<string>();
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws.
            foreach (string k in KeyWordUserPartDic.Keys)
            {
                if (KeyWordUserPartDic[k].KeyWordSource == srcMode)
                {
                    removeKey.Add(k);
                }
            }
            foreach (string k in removeKey)
            {
                KeyWordUserPartDic.Remove(k);
            }
            foreach (string k in keys)
            {
                AddOneKeyInfo(KeyWordUserPartDic, k, srcMode);
            }
        }
        /// <summary>
        /// Duplicate keys are ignored rather than replaced, so the first source and spelling added
        /// for a name win. Keys are upper-cased, which makes lookups case-insensitive.
        /// </summary>
        private static void AddOneKeyInfo(Dictionary<string, KeyInfoStruct> dic, string key, KeyWordSourceEnum source)
        {
            string upperKey = key.ToUpper();
            if (!dic.ContainsKey(upperKey))
            {
                dic.Add(upperKey, new KeyInfoStruct { KeyWordSource = source, RealKeyword = key });
            }
        }
        /// <summary>
        /// The fixed and register tables are kept.
        /// </summary>
        public static void ClearUserPart()
        {
            KeyWordUserPartDic.Clear();
        }
        public static bool IsConflict(string input)
        {
            // The upper-cased name is also what IdentifierSemChk receives.
            input = input.ToUpper();
            int errCode;
            if (KeyWordFixedPartDic.ContainsKey(input) || KeyWordUserPartDic.ContainsKey(input)
                || !DLL_Delegate.IdentifierSemChk(input, out errCode))
            {
                // DLL_Delegate.IdentifierSemChk(input, out errCode)是判断当前变量名是否被占用
                return true;
            }
            return false;
        }
		/// <summary>
		/// 检查字符串是否与位寄存器类型名相同
		/// </summary>
		public static bool CheckIsSameRegName(string input)
		{
			// Only bit register names from XDPPRO_BIT_REG are stored, so any other name gives
			// false.
			if (String.IsNullOrEmpty(input))
			{
				//ex:工程创建初期注释为空字符串
				return false;
			}

			// Keys are upper-case, so the input is compared upper-cased.
			return KeyWordrRegTypeDic.ContainsKey(input.ToUpper());
		}
        /// <summary>
        /// 此重载全检查所有关键字
        /// </summary>
        public static bool IsConflict(string input, out KeyWordSourceEnum source )
        {
            input = input.ToUpper();
            int errCode;
            KeyInfoStruct keyInfo;
            // The fixed table is searched first, so a name present in both tables reports its
            // fixed source.
            if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo)
                || KeyWordUserPartDic.TryGetValue(input, out keyInfo))
            {
                source = keyInfo.KeyWordSource;
                return true;
            }
            // Reached only when neither table has the name; a false from the DLL check is reported
            // as XDPPro_Reg.
            if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
            {
                source = KeyWordSourceEnum.XDPPro_Reg;
                return true;
            }
            // A non-conflict also returns C_Language, so callers must test the result before
            // reading source.
            source = KeyWordSourceEnum.C_Language;
            return false;
        }

        public static bool IsConflict(String input, out String sourceString)
        {
            // Uses the same search order as the other overloads, but returns the source as display
            // text from GetSourceErrString, or an empty string when there is no conflict.
            input = input.ToUpper();
            int errCode;
            KeyInfoStruct keyInfo;
            if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo)
                || KeyWordUserPartDic.TryGetValue(input, out keyInfo))
            {
                sourceString = GetSourceErrString(keyInfo.KeyWordSource);
                return true;
            }
            if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
            {
                // keyInfo is reused only to carry XDPPro_Reg into the text lookup.
                keyInfo.KeyWordSource = KeyWordSourceEnum.XDPPro_Reg;
                sourceString = GetSourceErrString(keyInfo.KeyWordSource);
                return true;
            }
            sourceString = "";
            return false;
        }
        /// <summary>
        /// 此重载略过对指定枚举类的用户关键字检查。用于变量列表中重名。
        /// </summary>
        public static bool IsConflict(String input, KeyWordSourceEnum excludeSourceEnum, out String sourceString)
        {
            // A match tagged with excludeSourceEnum does not count, and the name still goes to the
            // DLL check. For example, with User_GlobalVar excluded, a name held only as
            // User_GlobalVar returns false unless IdentifierSemChk rejects it.
            input = input.ToUpper();
            int errCode;
            KeyInfoStruct keyInfo;
            if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo)
                || KeyWordUserPartDic.TryGetValue(input, out keyInfo))
            {
                if(excludeSourceEnum != keyInfo.KeyWordSource)
                {
                    sourceString = GetSourceErrString(keyInfo.KeyWordSource);
                    return true;
                }
            }
            if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
            {
                keyInfo.KeyWordSource = KeyWordSourceEnum.XDPPro_Reg;
                sourceString = GetSourceErrString(keyInfo.KeyWordSource);
                return true;
            }
            sourceString = "";
            return false;
        }
		/// <summary>
		/// 此重载略过对指定枚举类的用户关键字检查。用于变量列表中重名。
		/// </summary>
		public static bool IsConflict(string input, KeyWordSourceEnum excludeSourceEnum, out KeyWordSourceEnum source)
        {
			// Same as the string-returning overload with one excluded source, but returns the
			// source itself, or C_Language when there is no conflict.
			input = input.ToUpper();
			int errCode;
			KeyInfoStruct keyInfo;
			if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo)
				|| KeyWordUserPartDic.TryGetValue(input, out keyInfo))
			{
				if (excludeSourceEnum != keyInfo.KeyWordSource)
				{
					source = keyInfo.KeyWordSource;
					return true;
				}
			}
			if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
			{
				keyInfo.KeyWordSource = KeyWordSourceEnum.XDPPro_Reg;
				source = keyInfo.KeyWordSource;
				return true;
			}
			source = KeyWordSourceEnum.C_Language;
			return false;
		}

		/// <summary>
		/// 此重载略过对指定枚举类的用户关键字检查。用于变量列表中重名。
		/// </summary>
		public static bool IsConflict(string input, KeyWordSourceEnum excludeSourceEnum1, KeyWordSourceEnum excludeSourceEnum2, out KeyWordSourceEnum source)
		{
			// Two sources can be excluded; a match counts only if its source differs from both.
			input = input.ToUpper();
			int errCode;
			KeyInfoStruct keyInfo;
			if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo)
				|| KeyWordUserPartDic.TryGetValue(input, out keyInfo))
			{
                if (excludeSourceEnum1 != keyInfo.KeyWordSource
                    && excludeSourceEnum2 != keyInfo.KeyWordSource )
                {
					source = keyInfo.KeyWordSource;
					return true;
				}
			}
			if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
			{
				keyInfo.KeyWordSource = KeyWordSourceEnum.XDPPro_Reg;
				source = keyInfo.KeyWordSource;
				return true;
			}
			source = KeyWordSourceEnum.C_Language;
			return false;
		}

		/// <summary>
		/// 此函数仅在输入检测时使用。不需要检查变量和POU名了，因为变量和POU名会在输入确定的时候进行检查；
		/// 只检查ST编译固定项目里面有没有就行
		/// </summary>
		public static bool IsConflictFixPart(String input, out KeyWordSourceEnum source)
        {
			// Checks only the fixed table and the DLL rule, ignoring user names; no conflict
			// reports C_Language.
			input = input.ToUpper();
			int errCode;
			KeyInfoStruct keyInfo;
			if (KeyWordFixedPartDic.TryGetValue(input, out keyInfo))
			{
				source = keyInfo.KeyWordSource;
				return true;
			}
			if (!DLL_Delegate.IdentifierSemChk(input, out errCode))
			{
				source = KeyWordSourceEnum.XDPPro_Reg;
				return true;
			}
			source = KeyWordSourceEnum.C_Language;
			return false;
		}
		/// <summary>
		/// Display text for a source; XDPPro_BitReg and any value not listed give an empty string.
		/// </summary>
		public static string GetSourceErrString(KeyWordSourceEnum source)
        {
            switch (source)
            {
                case KeyWordSourceEnum.C_Language: return "C语言关键字";
                case KeyWordSourceEnum.IEC_ST: return "ST语言关键字";
                case KeyWordSourceEnum.XDPPro: return "XDPPro系统关键字";
				case KeyWordSourceEnum.XDPPro_LD_INST: return "XDPPro指令";
				case KeyWordSourceEnum.XDPPro_Reg: return "XDPPro系统寄存器语法";
                case KeyWordSourceEnum.XDPPro_CONSTANT: return "XDPPro系统常数语法";
                case KeyWordSourceEnum.User_Type: return "用户自定义类型";
                case KeyWordSourceEnum.User_GlobalVar: return "全局变量";
                case KeyWordSourceEnum.User_C: return "函数功能块";
                case KeyWordSourceEnum.User_FC: return "函数(FC)";
                case KeyWordSourceEnum.User_FB: return "函数块(FB)";

                default: return "";
            }
        }

        public static bool TryGetExistKeyword(string input, out string realKey)
        {
            // Searches the user table before the fixed one, the reverse of IsConflict, so a name
            // in both returns the user's spelling. For example, if only C_KEYWORD holds it,
            // "While" finds key WHILE and returns "while".
            input = input.ToUpper();
            KeyInfoStruct keyInfo;
            if (KeyWordUserPartDic.TryGetValue(input, out keyInfo)
                || KeyWordFixedPartDic.TryGetValue(input, out keyInfo))
            {
                realKey = keyInfo.RealKeyword;
                return true;
            }

            realKey = "";
            return false;
        }
    }
}
