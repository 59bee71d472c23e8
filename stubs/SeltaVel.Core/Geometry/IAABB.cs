// Replacement for the framework's IAABB (a box along the world's axes around something, such as a construct and its sub-constructs), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
	public interface IAABB
	{
		/// <summary>The lowest corner.</summary>
		Vector3 m { get; }

		/// <summary>The highest corner.</summary>
		Vector3 M { get; }

		Vector3 size { get; }

		Vector3 center { get; }

		/// <summary>Sets the box's corners in its owner's own space.</summary>
		void UpdateSize(Vector3 localMin, Vector3 localMax);

		/// <summary>Places the owner's box in the world, making the world box fit around it.</summary>
		void UpdateTransform(Vector3 position, Quaternion rotation);

		/// <summary>Grows the box to take in another one.</summary>
		void AddChild(IAABB child);

		bool Contains(Vector3 point, float margin);

		bool Intersection(IAABB other, float margin);

		float ShortestDistanceFromPoint(Vector3 point);

		/// <summary>A copy of the box moved by the offset.</summary>
		IAABB Duplicate(Vector3 offset);
	}
}
