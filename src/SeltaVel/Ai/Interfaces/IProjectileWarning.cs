using UnityEngine;

namespace SeltaVel.Ai.Interfaces
{
	/// <summary>
	/// An incoming projectile that the AI knows of: where it is, how it moves and how big it is,
	/// for as long as it is valid.
	/// </summary>
	public interface IProjectileWarning
	{
		bool IsValid { get; }

		Vector3 Position { get; }

		Vector3 Velocity { get; }

		float VelocityMagnitude { get; }

		float Length { get; }

		float Diameter { get; }
	}
}
