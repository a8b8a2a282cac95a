// Stand-in for the XNet socket client library (outside code): only the type names that
// PeltaRoXDPLCPluginsUtility names. No member of them is used.
namespace XNetSocketClient
{
    public enum PLCRegType
    {
    }

    public enum DeviceType
    {
    }

    public interface IXNetConfigReadWrite
    {
    }
}
