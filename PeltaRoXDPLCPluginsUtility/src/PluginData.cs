namespace PeltaRo.XDPLC.Plugins.Utility
{
    /// <summary>
    /// A register that a plug-in asks the host to monitor (IRegComm.GatherRegs / PutMoniVals).
    /// </summary>
    public class RegMonitorInfo
    {
    }

    /// <summary>
    /// A configuration file on the device that IComm reads or writes.
    /// </summary>
    public class ConfigFileInfo
    {
    }
}
