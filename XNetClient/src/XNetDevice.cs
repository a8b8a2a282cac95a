/*
 * Seven device kinds with implicit values 0 to 6 in declaration order.
 */
namespace XNetClient
{
	public enum XNetDevice
	{
		PLC_XD,
		PLC_XE,
		TouchWin,
		WBox,
		_4GBox,
		ABox,
		CanOpenConfig
	}
}
