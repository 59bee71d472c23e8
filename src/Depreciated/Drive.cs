/*
 * Five drive selections, valued 0 to 4 in declaration order.
 */
namespace Depreciated
{
	public enum Drive
	{
		Water,
		Air,
		Primary,
		Secondary,
		Tertiary
	}
}
