namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	/// <summary>
	/// The fog of war manager every part of the game asks.
	/// </summary>
	public static class FoWManager
	{
		public static IFowManager Instance { get; } = new FoWEngine();
	}
}
