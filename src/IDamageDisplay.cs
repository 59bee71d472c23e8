using SeltaVel.Modding;

/// <summary>
/// Full module interface of the damage display of a construct; it adds nothing to IDamageDisplayRestricted.
/// </summary>
public interface IDamageDisplay : IDamageDisplayRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
