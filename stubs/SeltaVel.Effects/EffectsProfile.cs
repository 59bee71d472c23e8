// Replacement for the framework's EffectsProfile, written from its callers.
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Effects
{
	/// <summary>
	/// Profiles of the special effects, under an "Effects" group.
	/// </summary>
	public class EffectsProfile : AbstractModule<EffectsProfile>
	{
		public IProfile ParticleEffectSystemUpdate { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Effects");
			ParticleEffectSystemUpdate = new BasicProfileInDefault(collection, grouping, "Particle effect system update");
		}
	}
}
