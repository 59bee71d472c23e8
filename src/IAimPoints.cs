using SeltaVel.Modding;

/// <summary>
/// Full module interface of the aim point choice of a construct; it adds nothing to IAimPointsRestricted.
/// </summary>
public interface IAimPoints : IAimPointsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
