namespace Support.Common
{
    /// <summary>
    /// Dll通信委托类
    /// </summary>
    public class DLL_Delegate
    {
        #region 泛型定义
        /// <summary>
        /// 带输出值的委托
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <returns></returns>
        public delegate TResult Func1<out TResult, in T1, T2>(T1 arg1, out T2 arg2);

        /// <summary>
        /// 两个输出的委托
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <param name="arg3"></param>
        /// <returns></returns>
        public delegate TResult Func1<out TResult, in T1, T2, T3>(T1 arg1, out T2 arg2, out T3 arg3);

        /// <summary>
        /// 一个输入、两个输出的委托
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <param name="arg3"></param>
        /// <returns></returns>
        public delegate TResult Ref3Func<out TResult, in T1, T2, T3>(T1 arg1, out T2 arg2, out T3 arg3);

        /// <summary>
        /// 带返回值的委托
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <returns></returns>
        public delegate TResult Func<out TResult>();

        /// <summary>
        /// 带入参和返回值的委托
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <typeparam name="T1"></typeparam>
        /// <param name="arg"></param>
        /// <returns></returns>
        public delegate TResult Func<out TResult, in T1>(T1 arg1);
        #endregion

        #region Fileds

        /// <summary>
        /// 变量检查
        /// </summary>
        public static Func1<bool, string, int> IdentifierSemChk;

        /// <summary>
        /// 字边界参数类型检查
        /// </summary>
        public static Func1<bool, string, POUInfoNS.ParamNodeInfo, int> GetParamNodeInfo;

        /// <summary>
        /// 取得错误描述
        /// </summary>
        public static Func<string, int> GetErrDescription;
        
        /// <summary>
        /// 词组翻译
        /// </summary>
        public static Func<string, string> GetLangTranslate;

        #endregion
    }
}
