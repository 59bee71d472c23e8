// Replacement for the framework's ReusableParticleSystems, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Effects.Regulation.Particles
{
	/// <summary>
	/// Particle systems shared by every source of one kind (such as "vented steam"), made the first
	/// time that kind is asked for and handed out again after.
	/// </summary>
	public class ReusableParticleSystems
	{
		private readonly Dictionary<string, ParticleSystemWrapper> _systems = new Dictionary<string, ParticleSystemWrapper>();

		public static ReusableParticleSystems Instance { get; } = new ReusableParticleSystems();

		public ParticleSystemWrapper Get(string name)
		{
			lock (_systems)
			{
				ParticleSystemWrapper wrapper;
				if (!_systems.TryGetValue(name, out wrapper))
				{
					GameObject gameObject = new GameObject(name);
					wrapper = new ParticleSystemWrapper(gameObject.AddComponent<ParticleSystem>(), false);
					_systems.Add(name, wrapper);
				}
				return wrapper;
			}
		}
	}
}
