// Replacement for the framework's IParticleSystemWrapper (a particle system whose emission is switched and rated in one place), written from its callers.
namespace SeltaVel.Core.Unity.Rendering
{
	public interface IParticleSystemWrapper
	{
		bool EnableEmission { get; set; }

		float EmissionRate { get; set; }
	}
}
