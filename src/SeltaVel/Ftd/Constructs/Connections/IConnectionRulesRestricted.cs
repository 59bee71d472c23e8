/*
 * Connection-rule contract reporting whether rules are active, requested or can be deactivated,
 * with toggle and deactivation requests.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Connections
{
	public interface IConnectionRulesRestricted : IRestrictedModuleInterface
	{
		bool RulesCanBeDeactivated();

		bool RulesAreActive { get; }

		bool RulesAreRequested { get; }

		void WeAreBeingBuiltOn();

		bool ToggleRequest();

		void RequestRuleDeactivation();
	}
}
