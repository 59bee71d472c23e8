using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the ACB processing of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IAcbProcessingRestricted : IRestrictedModuleInterface
{
}
