// Replacement for the framework's Vector4i (four whole numbers, e.g. a block position and an index), written from its callers.
using System;

namespace SeltaVel.Core.Types
{
	[Serializable]
	public struct Vector4i : IEquatable<Vector4i>
	{
		public int x;
		public int y;
		public int z;
		public int w;

		/// <summary>Stands for no block.</summary>
		public static readonly Vector4i InvalidBlock = new Vector4i(int.MinValue, int.MinValue, int.MinValue, -1);

		public Vector4i(int x, int y, int z, int w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static bool operator ==(Vector4i a, Vector4i b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
		public static bool operator !=(Vector4i a, Vector4i b) => !(a == b);

		public bool Equals(Vector4i other) => this == other;
		public override bool Equals(object obj) => obj is Vector4i other && this == other;
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => "(" + x + ", " + y + ", " + z + ", " + w + ")";
	}
}
