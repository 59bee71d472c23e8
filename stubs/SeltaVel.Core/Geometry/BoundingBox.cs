// Replacement for the framework's BoundingBox (a box turned in space: a position, a rotation and local minimum and maximum corners), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Geometry
{
	public class BoundingBox
	{
		/// <summary>Position.</summary>
		public Vector3 P;

		/// <summary>Rotation.</summary>
		public Quaternion R = Quaternion.identity;

		/// <summary>Local minimum corner.</summary>
		public Vector3 m;

		/// <summary>Local maximum corner.</summary>
		public Vector3 M;

		public BoundingBox()
		{
		}

		public BoundingBox(Vector3 position, Quaternion rotation, Vector3 min, Vector3 max)
		{
			P = position;
			R = rotation;
			m = min;
			M = max;
		}

		public BoundingBox(Vector3 position, Quaternion rotation, float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
			: this(position, rotation, new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ))
		{
		}

		public void Update(Vector3 position, Quaternion rotation, Vector3 min, Vector3 max)
		{
			P = position;
			R = rotation;
			m = min;
			M = max;
		}

		Vector3 Global(float x, float y, float z) => P + R * new Vector3(x, y, z);

		public Vector3 GlobalCentre => Global((m.x + M.x) / 2f, (m.y + M.y) / 2f, (m.z + M.z) / 2f);
		/// <summary>The centre of the front face, moved the given distance further forward.</summary>
		public Vector3 GlobalFrontCentreCentre(float forwardDistance) => Global((m.x + M.x) / 2f, (m.y + M.y) / 2f, M.z + forwardDistance);

		public Vector3 GlobalFrontCentreLeft => Global(m.x, (m.y + M.y) / 2f, M.z);
		public Vector3 GlobalFrontCentreRight => Global(M.x, (m.y + M.y) / 2f, M.z);
		public Vector3 GlobalBackCentreLeft => Global(m.x, (m.y + M.y) / 2f, m.z);
		public Vector3 GlobalBackCentreRight => Global(M.x, (m.y + M.y) / 2f, m.z);

		/// <summary>The world-space lowest corner of the box's world-aligned bounds.</summary>
		public Vector3 Min
		{
			get
			{
				GetWorldBounds(out Vector3 min, out Vector3 _);
				return min;
			}
		}

		/// <summary>The world-space highest corner of the box's world-aligned bounds.</summary>
		public Vector3 Max
		{
			get
			{
				GetWorldBounds(out Vector3 _, out Vector3 max);
				return max;
			}
		}

		public void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = Global((i & 1) == 0 ? m.x : M.x, (i & 2) == 0 ? m.y : M.y, (i & 4) == 0 ? m.z : M.z);
				min = Vector3.Min(min, corner);
				max = Vector3.Max(max, corner);
			}
		}

		/// <summary>Scales the corners (not the position) by a factor.</summary>
		public void ScaleEverything(float scale)
		{
			m *= scale;
			M *= scale;
		}

		/// <summary>
		/// True when the world-aligned bounds of the two boxes, each widened by the margin, overlap. With
		/// disallowVerticalStacking, boxes whose footprints overlap count as meeting whatever their heights.
		/// </summary>
		public bool Intersection(BoundingBox other, float margin, bool disallowVerticalStacking = false)
		{
			GetWorldBounds(out Vector3 aMin, out Vector3 aMax);
			other.GetWorldBounds(out Vector3 bMin, out Vector3 bMax);
			bool x = aMin.x - margin <= bMax.x + margin && bMin.x - margin <= aMax.x + margin;
			bool z = aMin.z - margin <= bMax.z + margin && bMin.z - margin <= aMax.z + margin;
			bool y = disallowVerticalStacking || (aMin.y - margin <= bMax.y + margin && bMin.y - margin <= aMax.y + margin);
			return x && y && z;
		}
	}
}
