using System;
using System.Windows.Forms;
using System.Drawing;


namespace PeltaRo.XDPLC.Plugins.Utility
{
    /// <summary>
    /// Caption and PluginName must not be null or empty; Icon may be null.
    /// </summary>
    public interface IPluginConfigUI
    {
        //插件配置界面的左上角的图标。一般图像大小为要32*32.　可以为null
        //- 主界面在左边按钮的Image属性实现
        Image Icon { get; }
        //插件配置界面的标题。不可以为null或者空
        //- 主界面在左边按钮的Text属性实现
        string Caption { get; }
        //插件名字。不可以为null或者空
        //- 主界面在右边插件树表示中实现
        string PluginName { get; }

        //把界面控件里的值拷贝到对象data里。
        // 建议使用Windows.Form.UserControl实现，得到控件后由XDPro供主程序布局和显示。
        //输出：是配置信息.
        void ControlsToVals(out IConfigData data);

        //把对象data的值拷贝到界面控件显示
        //输入：是配置信息
        void ValsToControls(IConfigData data);
        //Form or UserControl
        Control UI { get;}
        //IConfigData子类的类型
        Type ConfigDataType { get;}
    }
}
