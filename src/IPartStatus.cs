using SeltaVel.Modding;

/// <summary>
/// Full module interface of the part status checker of a construct; it adds nothing to IPartStatusRestricted.
/// </summary>
public interface IPartStatus : IPartStatusRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
