using SeltaVel.Modding;

/// <summary>
/// Restricted multiplayer interface of a main construct; nothing is exposed to mods through it.
/// </summary>
public interface MainMultiplayerRestricted : IRestrictedModuleInterface
{
}
