// Replacement for the framework's IMovingParts, written from its callers.

namespace SeltaVel.Common.MovingParts
{
	public interface IMovingParts : IMovingPartsRestricted
	{
	}
}
