/*
 * A colour variable with single-channel setters. Because Color is a struct, each setter copies the
 * value, changes one channel and assigns the whole colour back through Us.
 */
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class VarColor : Var<Color>
	{
		public VarColor(Color initial) : base(initial)
		{
		}

		public void SetRed(float value)
		{
			Color c = Us;
			c.r = value;
			Us = c;
		}

		public void SetGreen(float value)
		{
			Color c = Us;
			c.g = value;
			Us = c;
		}

		public void SetBlue(float value)
		{
			Color c = Us;
			c.b = value;
			Us = c;
		}

		public void SetAlpha(float value)
		{
			Color c = Us;
			c.a = value;
			Us = c;
		}
	}
}
