/// <summary>
/// Lets a steam part attach a SteamStats object.
/// </summary>
public interface ISteamStatsConnector
{
	void AttachStats(SteamStats stats);
}
