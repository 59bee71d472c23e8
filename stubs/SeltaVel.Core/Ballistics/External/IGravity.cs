// Replacement for the framework's IGravity (something that says how strong gravity is at a height), written from its implementers.
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.External
{
	public interface IGravity
	{
		Acceleration GetGravityForAltitude(float altitude);
	}
}
