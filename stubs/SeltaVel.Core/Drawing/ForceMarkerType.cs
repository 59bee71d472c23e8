// Replacement for the framework's ForceMarkerType (the shape of a force's map symbol), written from its callers.
namespace SeltaVel.Core.Drawing
{
	public enum ForceMarkerType
	{
		Triangle,
		Plane,
		AllTerrain,
		Rock,
		Structure,
		Fortress,
		Blueprint,
		TriangleMarked,
		PlaneMarked,
		StructureMarked,
		FortressMarked,
		AllTerrainMarked,
		RockMarked,
		Surface,
		Submarine,
		Flagship,
		FlagshipSub,
		NoExtraInformation,
		Elevated,
		IndicatesFlagship,
		FlagshipAndElevated
	}
}
