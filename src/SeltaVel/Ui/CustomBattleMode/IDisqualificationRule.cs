/*
 * A rule that also exposes a float penalty points per second.
 */
namespace SeltaVel.Ui.CustomBattleMode
{
	public interface IDisqualificationRule : IRule
	{
		float PenaltyPointsPerSecond { get; }
	}
}
