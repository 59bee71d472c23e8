using SeltaVel.Modding;

/// <summary>
/// Full module interface of the passive signature manager of a construct; it adds nothing to IPassiveSignatureRestricted.
/// </summary>
public interface IPassiveSignature : IPassiveSignatureRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
