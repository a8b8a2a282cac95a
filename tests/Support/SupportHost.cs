using System;
using Support.Common;
using Support.POUInfoNS;

namespace Tests.Support
{
    /// <summary>
    /// Sets the hooks that the IDE sets on 017 before it uses it: a literal parser for
    /// 2#/16# constants and TRUE/FALSE, an identifier check that refuses register names, error
    /// texts, and constants for array lengths.
    /// </summary>
    public static class SupportHost
    {
        public static void Install()
        {
            // TRUE/FALSE become Bool constants, and 16# and 2# pick the radix. Text that Convert
            // rejects with FormatException becomes a variable node under its original, untrimmed
            // text.
            DLL_Delegate.GetParamNodeInfo = (string text, out ParamNodeInfo node, out int err) =>
            {
                err = 0;
                string t = text.Trim().ToUpper();
                if (t == "TRUE" || t == "FALSE")
                {
                    node = new ConstantNode { Type = ParamNodeTypeEnum.Bool, Value = t == "TRUE" ? 1UL : 0UL };
                    return true;
                }
                int radix = t.StartsWith("16#") ? 16 : t.StartsWith("2#") ? 2 : 10;
                string digits = radix == 10 ? t : t.Substring(t.IndexOf('#') + 1);
                try
                {
                    node = new ConstantNode { Type = ParamNodeTypeEnum.Constant, Value = Convert.ToUInt64(digits, radix) };
                    return true;
                }
                catch (FormatException)
                {
                    node = new VarialbleNode { Type = ParamNodeTypeEnum.Variable, ParamName = text };
                    return true;
                }
            };
            DLL_Delegate.IdentifierSemChk = (string name, out int err) =>
            {
                err = 0;
                // Register names (D, M, X or Y followed only by digits, case-sensitive) are
                // refused with err 1.
                bool isRegister = System.Text.RegularExpressions.Regex.IsMatch(name, "^(D|M|X|Y)[0-9]+$");
                if (isRegister) err = 1;
                return !isRegister;
            };
            // The code is shown in hex, e.g. 0x10 gives "E10", as SupportTests expects.
            DLL_Delegate.GetErrDescription = code => "E" + code.ToString("X");
            SupportLang.GetInstHelpLanguage = key => key;
            SupportLang.GetInstHelpOperandTypeLanguage = (key, type) => key + type;
            ParseType.GetIsInit = () => false;
            ParseType.IsIntegerType = type => type == IECBaseTypeEnum.INT || type == IECBaseTypeEnum.DINT;
            ParseType.GetConstantValue = (string name, out IECBaseTypeEnum type, out string value) =>
            {
                type = IECBaseTypeEnum.INT;
                // Only N (INT 12) and R (REAL 1.5) are known constants. Any other name returns
                // false.
                value = name == "N" ? "12" : name == "R" ? "1.5" : "";
                if (name == "R") type = IECBaseTypeEnum.REAL;
                return value != "";
            };
        }
    }
}
