/*
 * Groups an IsOK flag, an ErrStr message, and a value as both a string and a byte array.
 */
namespace EipExplicit.Model
{
    public struct MonitorValStatusExlicit
    {
        public string ErrStr;
        public bool IsOK;
        public string Val;
        public byte[] ValBytes;
    }
}
