/// <summary>
/// Three request origins: Player at 0, Game at 1 and Server at 2.
/// </summary>
public enum PlayPullRequestSource
{
	Player,
	Game,
	Server
}
