/*
 * The full owner module interface, which adds a crew score to the restricted owner contract.
 */
using SeltaVel.Modding;

public interface IOwner : IOwnerRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	float GetCrewScore();
}
