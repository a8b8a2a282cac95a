using System.Collections.Generic;
using PeltaRo;

namespace PeltaRo.XDPLC.Plugins.Utility
{
    //要监控的信息. Xnet同名接口NetInfo
    public interface IRegComm
    {
        //传入传出，==true时，插件需要访问XDPro的通信服务　
        bool IsMonitor { get; set; }

        //输出：采集配置信息.
        List<RegMonitorInfo> GatherRegs();

        //输入：要显示的信息
        void PutMoniVals(List<RegMonitorInfo> vals);
    }
}
