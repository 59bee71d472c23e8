// Replacement for the framework's CombatForce, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.Combat
{
	public class CombatForce : ICombatForce
	{
		public ObjectId Id { get; set; }

		public double MaxHealth { get; set; }

		public double Health { get; set; }

		public double VsFastAndHigh { get; set; }

		public double VsSlowAndLow { get; set; }

		/// <summary>How far (0 to 1) the force counts as fast and high.</summary>
		public double IsFastAndHigh { get; set; }

		public double IsSlowAndLow { get; set; }
	}
}
