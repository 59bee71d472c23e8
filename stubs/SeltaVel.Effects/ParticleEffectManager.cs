// Replacement for the framework's ParticleEffectManager, written from its callers.

namespace SeltaVel.Effects
{
	/// <summary>
	/// Settings shared by the particle effects. ParticleAlphaConstant is the alpha every smoke
	/// particle is drawn with, whatever colour was chosen for it.
	/// </summary>
	public static class ParticleEffectManager
	{
		public static float ParticleAlphaConstant = 0.4f;
	}
}
