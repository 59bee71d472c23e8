using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the damage display of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IDamageDisplayRestricted : IRestrictedModuleInterface
{
}
