using SeltaVel.Modding;

/// <summary>
/// Full module interface of the local weapon controller processing of a construct; it adds nothing to ILwcProcessingRestricted.
/// </summary>
public interface ILwcProcessing : ILwcProcessingRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
