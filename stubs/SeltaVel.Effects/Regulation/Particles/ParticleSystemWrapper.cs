// Replacement for the framework's ParticleSystemWrapper, written from its callers.
using SeltaVel.Core.Unity.Rendering;
using UnityEngine;

namespace SeltaVel.Effects.Regulation.Particles
{
	/// <summary>
	/// Wraps a particle system so its emission, rate, size and speed are read and set in one place.
	/// A system that is missing is treated as switched off.
	/// </summary>
	public class ParticleSystemWrapper : IParticleSystemWrapper
	{
		private readonly ParticleSystem _system;

		public ParticleSystemWrapper(ParticleSystem system, bool enableEmission = true)
		{
			_system = system;
			if (_system != null)
			{
				_system.enableEmission = enableEmission;
			}
		}

		public ParticleSystem GetSystem()
		{
			return _system;
		}

		public Transform Transform
		{
			get { return _system == null ? null : _system.transform; }
		}

		public bool EnableEmission
		{
			get { return _system != null && _system.enableEmission; }
			set
			{
				if (_system != null)
				{
					_system.enableEmission = value;
				}
			}
		}

		public float EmissionRate
		{
			get { return _system == null ? 0f : _system.emissionRate; }
			set
			{
				if (_system != null)
				{
					_system.emissionRate = value;
				}
			}
		}

		public float StartSize
		{
			get { return _system == null ? 0f : _system.startSize; }
			set
			{
				if (_system != null)
				{
					_system.startSize = value;
				}
			}
		}

		public float StartSpeed
		{
			get { return _system == null ? 0f : _system.startSpeed; }
			set
			{
				if (_system != null)
				{
					_system.startSpeed = value;
				}
			}
		}

		public void Emit(int count = 1)
		{
			if (_system != null)
			{
				_system.Emit(count);
			}
		}
	}
}
