// Replacement for the framework's ICastableParent, written from its callers.
using UnityEngine;

namespace SeltaVel.GridCasts.Interfaces
{
	/// <summary>
	/// A construct that grid casts can hit, and how fast it moves.
	/// </summary>
	public interface ICastableParent
	{
		Vector3 Velocity { get; }
	}
}
