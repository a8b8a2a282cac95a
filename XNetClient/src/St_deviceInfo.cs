/*
 * Mutable value type for device addressing; default instances leave both string fields null.
 */
namespace XNetClient
{
	public struct St_deviceInfo
	{
		public ushort net;
		public ushort station;
		public byte type;
		public byte serial;
		public byte model;
		public byte commNo;
		public string[] idArray;
		public string idStr;
	}
}
