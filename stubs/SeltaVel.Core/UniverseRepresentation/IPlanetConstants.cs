// Replacement for the framework's IPlanetConstants (a planet's centre and radius), written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.Core.UniverseRepresentation
{
	public interface IPlanetConstants
	{
		Vector3d PlanetCentre { get; }

		float PlanetRadius { get; }

		PlanetRadiusData GetRadiusData();
	}
}
