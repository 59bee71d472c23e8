// Stand-in for the engine's SphereCollider, written from its callers.
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				float r = radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z);
				return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r);
			}
		}
	}
}
