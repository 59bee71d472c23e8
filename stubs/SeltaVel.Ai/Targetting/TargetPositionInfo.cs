// Replacement for the framework's TargetPositionInfo, written from its callers.
using UnityEngine;

namespace SeltaVel.Ai.Targetting
{
	/// <summary>
	/// Where a target is from a construct: its position, its range from the centre of mass, and its
	/// azimuth and elevation from the construct's forward direction, in degrees.
	/// </summary>
	public class TargetPositionInfo
	{
		/// <summary>
		/// No target.
		/// </summary>
		public TargetPositionInfo()
		{
		}

		public TargetPositionInfo(Vector3 position, Vector3 centreOfMass, Vector3 forward, Vector3 right, Vector3 velocity)
		{
			Valid = true;
			Position = position;
			Velocity = velocity;
			Vector3 offset = position - centreOfMass;
			Range = offset.magnitude;
			Vector3 up = Vector3.Cross(forward, right).normalized;
			if (Vector3.Dot(up, Vector3.up) < 0f)
			{
				up = -up;
			}
			Vector3 flat = offset - up * Vector3.Dot(offset, up);
			Azimuth = flat.sqrMagnitude > 0f ? Vector3.Angle(forward, flat) * Mathf.Sign(Vector3.Dot(flat, right)) : 0f;
			Elevation = Range > 0f ? Mathf.Asin(Mathf.Clamp(Vector3.Dot(offset, up) / Range, -1f, 1f)) * Mathf.Rad2Deg : 0f;
		}

		public bool Valid { get; private set; }

		public Vector3 Position { get; private set; }

		public Vector3 Velocity { get; private set; }

		public float Range { get; private set; }

		public float Azimuth { get; private set; }

		public float Elevation { get; private set; }
	}
}
