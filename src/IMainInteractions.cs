using SeltaVel.Modding;

/// <summary>
/// Full module interface of the interactions with a main construct; it adds nothing to IMainInteractionsRestricted.
/// </summary>
public interface IMainInteractions : IMainInteractionsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
