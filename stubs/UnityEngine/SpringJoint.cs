// Stand-in for the engine's SpringJoint, written from its callers.
using System;

namespace UnityEngine
{
	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
		public float tolerance { get; set; } = 0.025f;
	}
}
