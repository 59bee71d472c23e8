using SeltaVel.Modding;

/// <summary>
/// Restricted module interface of the video processing of a construct; nothing is exposed to mods through it.
/// </summary>
public interface IVideoProcessingRestricted : IRestrictedModuleInterface
{
}
