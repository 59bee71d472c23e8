// Replacement for the framework's IJetBalancingRestricted, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Thrusters
{
	/// <summary>
	/// A construct's propulsion modules, and the sets of them that push or turn it each way.
	/// </summary>
	public interface IJetBalancingRestricted
	{
		List<IPropulsionModule> Modules { get; }
		int WaterThrusters { get; }
		ThrusterBalance BalancedForwards { get; }
		ThrusterBalance BalancedBackwards { get; }
		ThrusterBalance BalancedUpwards { get; }
		ThrusterBalance BalancedDownwards { get; }
		ThrusterBalance BalancedSideStepLeft { get; }
		ThrusterBalance BalancedSideStepRight { get; }
		ThrusterBalance BalancedNoseUp { get; }
		ThrusterBalance BalancedNoseDown { get; }
		ThrusterBalance BalancedYawLeft { get; }
		ThrusterBalance BalancedYawRight { get; }
		ThrusterBalance BalancedRollLeft { get; }
		ThrusterBalance BalancedRollRight { get; }
		void AddPropulsion(IPropulsionModule module);
		void RemovePropulsion(IPropulsionModule module);
		float GetPropulsionScore();
	}
}
