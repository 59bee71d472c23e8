namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	/// <summary>
	/// The fog of war manager every part of the game asks. No fog-of-war engine is part of the
	/// game here, so it is the one that leaves the whole map visible and nothing explored.
	/// </summary>
	public static class FoWManager
	{
		public static IFowManager Instance { get; } = new MockFowManager();
	}
}
