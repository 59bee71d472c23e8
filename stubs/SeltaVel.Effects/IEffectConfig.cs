// Replacement for the framework's IEffectConfig, written from its callers.
namespace SeltaVel.Effects
{
	/// <summary>
	/// The settings an engine effect (a jet flame, a propeller wake) is started with.
	/// </summary>
	public interface IEffectConfig
	{
	}
}
