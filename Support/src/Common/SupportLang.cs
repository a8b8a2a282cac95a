/*
 * Static hooks for localized instruction help text; these delegate types list the result type
 * first, unlike System.Func.
 */
using System;

namespace Support.Common
{
    public class SupportLang
    {
        public delegate TResult Func<TResult, T1>(T1 arg1);
        public delegate TResult Func1<TResult, T1, T2>(T1 arg1, T2 arg2);

        public static Func<string, string> GetInstHelpLanguage;
        public static Func1<string, string, int> GetInstHelpOperandTypeLanguage;
    }
}
