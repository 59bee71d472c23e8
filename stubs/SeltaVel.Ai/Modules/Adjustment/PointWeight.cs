// Replacement for the framework's PointWeight, written from its callers.
using UnityEngine;

namespace SeltaVel.Ai.Modules.Adjustment
{
	/// <summary>
	/// A point an AI is drawn towards, and how strongly.
	/// </summary>
	public class PointWeight
	{
		public PointWeight(Vector3 point, float weight)
		{
			Point = point;
			Weight = weight;
		}

		public Vector3 Point { get; private set; }

		public float Weight { get; private set; }
	}
}
