// Replacement for the framework's JSON converter of Color (r, g, b, a), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
	public class ColorConverter : FloatComponentsConverter<Color>
	{
		static readonly string[] ComponentNames = { "r", "g", "b", "a" };

		protected override string[] Names => ComponentNames;

		protected override float[] ToComponents(Color value)
		{
			return new[] { value.r, value.g, value.b, value.a };
		}

		protected override Color FromComponents(float[] c)
		{
			return new Color(c[0], c[1], c[2], c[3]);
		}
	}
}
