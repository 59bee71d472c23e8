using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the extra block info of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IExtraInfoRestricted : IRestrictedModuleInterface
{
}
