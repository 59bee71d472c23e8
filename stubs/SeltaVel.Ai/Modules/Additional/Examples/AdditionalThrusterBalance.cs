// Replacement for the framework's AdditionalThrusterBalance, written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Ai.Modules.Additional.Examples
{
	/// <summary>
	/// Keeps the vehicle's thrusters balanced each update.
	/// </summary>
	public class AdditionalThrusterBalance : AdditionalAbsract
	{
		public override void Run(ISectorTimeStep dt)
		{
			if (C != null)
			{
				C.BalanceThrusters(false);
			}
		}
	}
}
