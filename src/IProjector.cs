using SeltaVel.Modding;

/// <summary>
/// Full module interface of the subconstruct projection of a construct; it adds nothing to IProjectorRestricted.
/// </summary>
public interface IProjector : IProjectorRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
