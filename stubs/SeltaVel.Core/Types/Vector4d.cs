// Replacement for the framework's Vector4d (four doubles, e.g. a minimum, maximum, default and step), written from its callers.
using System;

namespace SeltaVel.Core.Types
{
	[Serializable]
	public struct Vector4d
	{
		public double x;
		public double y;
		public double z;
		public double w;

		public Vector4d(double x, double y, double z = 0, double w = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public override string ToString() => "(" + x + ", " + y + ", " + z + ", " + w + ")";
	}
}
