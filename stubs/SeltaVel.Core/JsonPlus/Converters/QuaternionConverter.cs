// Replacement for the framework's JSON converter of Quaternion (x, y, z, w), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public class QuaternionConverter : FloatComponentsConverter<Quaternion>
	{
		static readonly string[] ComponentNames = { "x", "y", "z", "w" };

		protected override string[] Names => ComponentNames;

		protected override float[] ToComponents(Quaternion value)
		{
			return new[] { value.x, value.y, value.z, value.w };
		}

		protected override Quaternion FromComponents(float[] c)
		{
			return new Quaternion(c[0], c[1], c[2], c[3]);
		}
	}
}
