/*
 * Five lower-case player types; cc is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Avatar
{
	public enum enumPlayerType
	{
		cc,
		sc,
		unnetworked,
		co,
		so
	}
}
