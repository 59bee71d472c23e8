/*
 * Adds and removes ConstructableWeapon entries.
 */
using SeltaVel.Modding;
using SeltaVel.Ftd.Weapons;

public interface ILwcProcessingRestricted : IRestrictedModuleInterface
{
    void AddWeapon(ConstructableWeapon weapon);
    void RemoveWeapon(ConstructableWeapon weapon);
}
