using System;
using PeltaRo;

namespace PeltaRo.XDPLC.Plugins.Utility
{
    //插件需要调用XDPro的PLC通信服务，所以XDPro主程序提供以下功能给插件调用。
    //现在的插件都运行在主线程里，所以对于PLC通信接口的执行流程控制放在主程序。
    public interface IComm
    {
        //crudBytes data sum: (should not too big)
        void Write(XNetSocketClient.PLCRegType regType, int offset, Int16[] buf);

        //crudBytes data sum: (should not too big) 
        void Read(XNetSocketClient.PLCRegType regType, int offset, Int16[] buf);



        //crudFile data sum: (should not too big) 
        void ReadConfigFile(ConfigFileInfo cfgInfo, byte[] buf);

        //crudFile data sum: (should not too big) 
        void WriteConfigFile(ConfigFileInfo cfgInfo, byte[] buf);

        void ReadDeviceName(out string devName);

        /// <summary>
        /// Host-supplied configuration read/write access for the XNet connection.
        /// </summary>
        XNetSocketClient.IXNetConfigReadWrite XNetConfigRW { get; }

        void Disconnect();

        /// <summary>
        /// Tells whether this communication object goes through XNet.
        /// </summary>
        bool IsXNetComm { get;}
    }

    public interface IXDPProConfig
    {
        /// <summary>
        /// Connection settings parsed by the host from its configuration file.
        /// </summary>
        string ServerIP { get; }
        string ServerName { get; }
        /// <summary>
        /// Boolean check whose result the host decides.
        /// </summary>
        bool CheckSerial_Ethernet();
        string XNetIP { get; }
        int XNetPort { get; }
    }

    public interface IXDPProPluginEnv
    {
        /// <summary>
        /// Maps an error code to a message text for display.
        /// </summary>
        string ErrMsg(int errcode);

        //解析XDPro的配置文件, 同时通知用户错误原因
        //	- 通过传递配置信息方式
        //	  解除插件对MemLink的依赖，但解除插件对XDPro配置文件格式依赖是伪需求
        //	- 通过直接给予插件XDPro的配置文件解析功能
        //	  插件依赖XDPro的配置文件格式，通过插件加载XDPro的配置文件的方式，减少插件对XDPro配置信息结构的知识
        //	  对插件只提供设置查询界面的接口　
        IXDPProConfig Config { get;}

        IComm PLCComm { get;}

        /// <summary>
        /// Returns a communication object for a local device of the given type.
        /// </summary>
        IComm FindLocalDevice(XNetSocketClient.DeviceType devType);
    }
}
