/*
 * Two OnTrigEnter overloads, one for a weapon and one for a controller, plus RemoveDistant and
 * GetConstructable.
 */
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar
{
	public interface IscControl
	{
		void OnTrigEnter(ConstructableWeapon c);

		void RemoveDistant();

		void OnTrigEnter(ConstructableController c);

		MainConstruct GetConstructable();
	}
}
