/// <summary>
/// The enum has no [Flags], so AllTerrain is its own value, 3, not Air, Water and Land combined.
/// </summary>
public enum ForceTravelRestrictions
{
	Air,
	Water,
	Land,
	AllTerrain
}
