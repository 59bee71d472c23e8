/// <summary>
/// A steam consumer with part type, pressure, capacity, amount and vent pressure. It accepts added
/// steam and keeps a settable last flow frame.
/// </summary>
public interface ISteamConsumer : ISteamStatsConnector
{
	SteamPartType PartType { get; }

	float Pressure { get; }

	float Capacity { get; }

	float Amount { get; }

	float VentPressure { get; }

	void AddSteam(float amountAdded);

	ulong LastFlowFrame { get; set; }
}
