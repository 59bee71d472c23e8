// Replacement for the framework's JSON converter of Vector2 (x, y), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public class Vector2Converter : FloatComponentsConverter<Vector2>
	{
		static readonly string[] ComponentNames = { "x", "y" };

		protected override string[] Names => ComponentNames;

		protected override float[] ToComponents(Vector2 value)
		{
			return new[] { value.x, value.y };
		}

		protected override Vector2 FromComponents(float[] c)
		{
			return new Vector2(c[0], c[1]);
		}
	}
}
