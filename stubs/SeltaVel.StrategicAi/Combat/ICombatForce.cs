// Replacement for the framework's ICombatForce, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.Combat
{
	/// <summary>
	/// A fighting force as the strategic AI weighs it: its health and its strength against fast and
	/// high or slow and low targets.
	/// </summary>
	public interface ICombatForce
	{
		ObjectId Id { get; }

		double MaxHealth { get; }

		double Health { get; }

		double VsFastAndHigh { get; }

		double VsSlowAndLow { get; }

		double IsFastAndHigh { get; }

		double IsSlowAndLow { get; }
	}
}
