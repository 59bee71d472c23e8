using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the subconstruct projection of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IProjectorRestricted : IRestrictedModuleInterface
{
}
