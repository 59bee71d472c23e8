using SeltaVel.Modding;

/// <summary>
/// Full module interface of the size scaling of a construct; it adds nothing to IScalingRestricted.
/// </summary>
public interface IScaling : IScalingRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
