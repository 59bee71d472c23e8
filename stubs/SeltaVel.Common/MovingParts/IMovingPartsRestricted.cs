// Replacement for the framework's IMovingPartsRestricted, written from its callers.
using SeltaVel.Common.MovingParts.Axes.Parts;

namespace SeltaVel.Common.MovingParts
{
	/// <summary>
	/// Where blocks register their moving parts.
	/// </summary>
	public interface IMovingPartsRestricted
	{
		void RegUnRegPart(IMovingPart part, IBlockStateChange change);
	}
}
