// Replacement for the framework's AABB (a box along the world's axes fitted around a turned box, and grown to take in others), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
	public class AABB : IAABB
	{
		Vector3 _localMin;
		Vector3 _localMax;
		Vector3 _position;
		Quaternion _rotation = Quaternion.identity;

		/// <summary>A box with the given corners in its owner's own space, placed at the origin unturned.</summary>
		public AABB(Vector3 localMin, Vector3 localMax)
		{
			_localMin = localMin;
			_localMax = localMax;
			Recalculate();
		}

		public Vector3 m { get; private set; }

		public Vector3 M { get; private set; }

		public Vector3 size => M - m;

		public Vector3 center => (m + M) * 0.5f;

		/// <summary>The box around the points.</summary>
		public static AABB BuildFromVector3List(IEnumerable<Vector3> points)
		{
			Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			bool any = false;
			foreach (Vector3 point in points)
			{
				min = Vector3.Min(min, point);
				max = Vector3.Max(max, point);
				any = true;
			}
			return any ? new AABB(min, max) : new AABB(Vector3.zero, Vector3.zero);
		}

		public void UpdateSize(Vector3 localMin, Vector3 localMax)
		{
			_localMin = localMin;
			_localMax = localMax;
			Recalculate();
		}

		public void UpdateTransform(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
			Recalculate();
		}

		public void AddChild(IAABB child)
		{
			m = Vector3.Min(m, child.m);
			M = Vector3.Max(M, child.M);
		}

		public bool Contains(Vector3 point, float margin)
		{
			return point.x >= m.x - margin && point.x <= M.x + margin
				&& point.y >= m.y - margin && point.y <= M.y + margin
				&& point.z >= m.z - margin && point.z <= M.z + margin;
		}

		public bool Intersection(IAABB other, float margin)
		{
			return m.x - margin <= other.M.x && M.x + margin >= other.m.x
				&& m.y - margin <= other.M.y && M.y + margin >= other.m.y
				&& m.z - margin <= other.M.z && M.z + margin >= other.m.z;
		}

		/// <summary>The distance from the point to the box (0 inside it).</summary>
		public float ShortestDistanceFromPoint(Vector3 point)
		{
			Vector3 nearest = Vector3.Min(Vector3.Max(point, m), M);
			return Vector3.Distance(point, nearest);
		}

		/// <summary>A copy with the same local corners, position and rotation, to be moved on its own.</summary>
		public AABB Duplicate()
		{
			AABB copy = new AABB(_localMin, _localMax);
			copy.UpdateTransform(_position, _rotation);
			return copy;
		}

		public IAABB Duplicate(Vector3 offset)
		{
			return new AABB(m + offset, M + offset);
		}

		/// <summary>The world box around the eight corners of the turned and placed box.</summary>
		void Recalculate()
		{
			Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 local = new Vector3(
					(corner & 1) == 0 ? _localMin.x : _localMax.x,
					(corner & 2) == 0 ? _localMin.y : _localMax.y,
					(corner & 4) == 0 ? _localMin.z : _localMax.z);
				Vector3 world = _position + _rotation * local;
				min = Vector3.Min(min, world);
				max = Vector3.Max(max, world);
			}
			m = min;
			M = max;
		}
	}
}
