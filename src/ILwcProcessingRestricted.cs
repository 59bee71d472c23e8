using SeltaVel.Modding;

/// <summary>
/// Weapons are added and removed as pairs.
/// </summary>
public interface ILwcProcessingRestricted : IRestrictedModuleInterface
{
    void AddWeapon(ConstructableWeapon weapon);
    void RemoveWeapon(ConstructableWeapon weapon);
}
