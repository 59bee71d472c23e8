/*
 * Two purchase states; Working is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Constructs
{
	public enum PurchaseState
	{
		Working,
		Done
	}
}
