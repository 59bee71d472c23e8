namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How advanced a block or inventory tab is, from what a new player needs on day one to end-game
	/// parts. Simple and Technical are other names for the simple and end-game tiers.
	/// </summary>
	public enum Complexity
	{
		dayOne,
		simple,
		complex,
		endGame,
		Simple = simple,
		Technical = endGame
	}
}
