// Replacement for the framework's Vector2i (a whole-number 2D vector), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	[Serializable]
	public struct Vector2i : IEquatable<Vector2i>
	{
		public int x;
		public int y;

		public static readonly Vector2i zero = new Vector2i(0, 0);
		public static readonly Vector2i one = new Vector2i(1, 1);
		public static readonly Vector2i up = new Vector2i(0, 1);
		public static readonly Vector2i right = new Vector2i(1, 0);

		public Vector2i(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>x at 0, y at 1.</summary>
		public int this[int index]
		{
			get
			{
				switch (index)
				{
					case 0:
						return x;
					case 1:
						return y;
					default:
						throw new IndexOutOfRangeException("Vector2i has no element " + index);
				}
			}
			set
			{
				switch (index)
				{
					case 0:
						x = value;
						break;
					case 1:
						y = value;
						break;
					default:
						throw new IndexOutOfRangeException("Vector2i has no element " + index);
				}
			}
		}

		public static Vector2i operator +(Vector2i a, Vector2i b) => new Vector2i(a.x + b.x, a.y + b.y);
		public static Vector2i operator -(Vector2i a, Vector2i b) => new Vector2i(a.x - b.x, a.y - b.y);
		public static Vector2i operator -(Vector2i a) => new Vector2i(-a.x, -a.y);
		public static Vector2i operator *(Vector2i a, int d) => new Vector2i(a.x * d, a.y * d);
		public static Vector2i operator /(Vector2i a, int d) => new Vector2i(a.x / d, a.y / d);
		public static bool operator ==(Vector2i a, Vector2i b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2i a, Vector2i b) => !(a == b);

		public static implicit operator Vector2(Vector2i v) => new Vector2(v.x, v.y);
		public static explicit operator Vector2i(Vector2 v) => new Vector2i(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
		public static explicit operator Vector2i(Vector3 v) => new Vector2i(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));

		public bool Equals(Vector2i other) => this == other;
		public override bool Equals(object obj) => obj is Vector2i other && this == other;
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => "(" + x + ", " + y + ")";
	}
}
