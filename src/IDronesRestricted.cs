using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the drones of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IDronesRestricted : IRestrictedModuleInterface
{
}
