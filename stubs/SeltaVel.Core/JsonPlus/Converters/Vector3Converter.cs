// Replacement for the framework's JSON converter of Vector3 (x, y, z), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public class Vector3Converter : FloatComponentsConverter<Vector3>
	{
		static readonly string[] ComponentNames = { "x", "y", "z" };

		protected override string[] Names => ComponentNames;

		protected override float[] ToComponents(Vector3 value)
		{
			return new[] { value.x, value.y, value.z };
		}

		protected override Vector3 FromComponents(float[] c)
		{
			return new Vector3(c[0], c[1], c[2]);
		}
	}
}
