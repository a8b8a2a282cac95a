/*
 * Register codes count up from 128, skip 132, end SFD at 142; TX is 240.
 */
namespace XNetClient
{
	public enum XNetRegs
	{
		D = 128,
		TD,
		CD,
		SD,
		ETD = 133,
		ID,
		QD,
		HD,
		HTD,
		HCD,
		HSCD,
		HSD,
		FD,
		SFD,
		TX = 240
	}
}
