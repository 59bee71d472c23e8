public class AIConstants
{
	/// <summary>
	/// Number of wireless channels the AI can choose from.
	/// </summary>
	public const int WirelessChannelCount = 9;
}
