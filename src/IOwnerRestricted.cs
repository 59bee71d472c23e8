/*
 * Owner module surface: the team protection flag with its list of protectors, a settable damage
 * log, and a call that sets everything up for the team.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Modding;

public interface IOwnerRestricted : IRestrictedModuleInterface
{
	bool TeamProtected { get; }

	List<object> TeamProtectors { get; }

	DamageLog DamageLog { get; set; }

	void SetEverythingUpForTeam();
}
