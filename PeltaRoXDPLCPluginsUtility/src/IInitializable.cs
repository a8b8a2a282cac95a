namespace PeltaRo.XDPLC.Plugins.Utility
{
    //给个钩子以便做多语言资源的初始化。　在XDPLC的Plugin class实现就行。
    public interface IInitializable
    {
        /// <summary>
        /// Hook for setting up localized resources.
        /// </summary>
        void Init();
    }
}
