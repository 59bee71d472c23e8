using SeltaVel.Modding;

/// <summary>
/// Full module interface of the chaff manager of a construct; it adds nothing to IChaffRestricted.
/// </summary>
public interface IChaff : IChaffRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
