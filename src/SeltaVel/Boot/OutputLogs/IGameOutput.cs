namespace SeltaVel.Boot.OutputLogs
{
	/// <summary>
	/// One result the game reports to whoever started it, written out with the others in the game
	/// output file.
	/// </summary>
	public interface IGameOutput
	{
	}
}
