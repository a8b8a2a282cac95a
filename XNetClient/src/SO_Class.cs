/*
 * Four-member enumeration whose members take implicit values 0 through 3 in order.
 */
namespace XNetClient
{
	public enum SO_Class
	{
		SO_SC,
		SO_UC,
		SO_PV,
		SO_FL
	}
}
