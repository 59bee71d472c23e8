/*
 * A named point whose location comes from an IUniversePositionReturn.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;

namespace SeltaVel.Ftd.Avatar.Respawning
{
	public interface IPoint
	{
		string Name { get; }

		IUniversePositionReturn PointReturn { get; }
	}
}
