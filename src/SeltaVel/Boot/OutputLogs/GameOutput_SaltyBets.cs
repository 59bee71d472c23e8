/*
 * Carries the winning team index reported after a custom battle ends.
 */
namespace SeltaVel.Boot.OutputLogs
{
	public class GameOutput_SaltyBets : AbstractGameOutput
	{
		public int WinningTeam { get; set; } = 0;
	}
}
