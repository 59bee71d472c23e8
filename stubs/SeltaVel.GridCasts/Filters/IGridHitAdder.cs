// Replacement for the framework's IGridHitAdder, written from its callers.
using UnityEngine;

namespace SeltaVel.GridCasts.Filters
{
	/// <summary>
	/// Collects the hits of a grid cast, and says which hits it wants.
	/// </summary>
	public interface IGridHitAdder<T> where T : IHit
	{
		bool ReturnLightBlocks { get; }
		bool IgnoreCutAwayBlocks { get; }
		bool IgnoreMeshes { get; }
		Vector3 Direction { get; }
		void AddHit(T hit);
	}
}
