// Replacement for the framework's IJetBalancing, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Controls.Thrusters
{
	/// <summary>
	/// A construct's thruster manager.
	/// </summary>
	public interface IJetBalancing : IJetBalancingRestricted
	{
		void SoundEffects(Vector3 velocity, float fractionOfPowerProvided);
	}
}
