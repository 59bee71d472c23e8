/// <summary>
/// A steam source with pressure, capacity and amount; TakeSteam returns a float, and it keeps a
/// last flow frame.
/// </summary>
public interface ISteamProvider : ISteamStatsConnector
{
	SteamPartType PartType { get; }

	float Pressure { get; }

	float Capacity { get; }

	float Amount { get; }

	float TakeSteam(float amountGiven);

	ulong LastFlowFrame { get; set; }
}
