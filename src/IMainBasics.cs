using SeltaVel.Modding;

/// <summary>
/// Full module interface of the basic block bookkeeping of a main construct; it adds nothing to IMainBasicsRestricted.
/// </summary>
public interface IMainBasics : IMainBasicsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
