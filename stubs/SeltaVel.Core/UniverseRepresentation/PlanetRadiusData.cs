// Replacement for the framework's PlanetRadiusData (a planet's radius, and whether it is treated as flat), written from its callers.
namespace SeltaVel.Core.UniverseRepresentation
{
	public struct PlanetRadiusData
	{
		public float Radius { get; }

		public bool FlatWorld { get; }

		public PlanetRadiusData(float radius, bool flatWorld)
		{
			Radius = radius;
			FlatWorld = flatWorld;
		}
	}
}
