/*
 * Enumeration with a single member, FL_EDS, whose underlying value is zero.
 */
namespace XNetClient
{
	public enum FL_No
	{
		FL_EDS
	}
}
