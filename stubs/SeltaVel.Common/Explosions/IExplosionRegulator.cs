// Replacement for the framework's IExplosionRegulator, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Explosions
{
	/// <summary>
	/// Takes the pushes of explosions on an object and applies them, no harder than the object can take.
	/// </summary>
	public interface IExplosionRegulator
	{
		void AddExplosiveForce(float force, Vector3 position, float radius);
		void DisposeOf();
	}
}
