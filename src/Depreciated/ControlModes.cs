/*
 * Five control modes, valued 0 to 4 in declaration order.
 */
namespace Depreciated
{
	public enum ControlModes
	{
		water,
		land,
		air,
		spinblock,
		fortress,
	}
}
