// Replacement for the framework's Vector3i (a whole-number 3D vector), written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	[Serializable]
	public struct Vector3i : IEquatable<Vector3i>, IComparable<Vector3i>
	{
		public int x;
		public int y;
		public int z;

		public static readonly Vector3i zero = new Vector3i(0, 0, 0);
		public static readonly Vector3i one = new Vector3i(1, 1, 1);
		public static readonly Vector3i up = new Vector3i(0, 1, 0);
		public static readonly Vector3i down = new Vector3i(0, -1, 0);
		public static readonly Vector3i left = new Vector3i(-1, 0, 0);
		public static readonly Vector3i right = new Vector3i(1, 0, 0);
		public static readonly Vector3i forward = new Vector3i(0, 0, 1);
		public static readonly Vector3i back = new Vector3i(0, 0, -1);
		public static readonly Vector3i MaxValue = new Vector3i(int.MaxValue, int.MaxValue, int.MaxValue);
		public static readonly Vector3i MinValue = new Vector3i(int.MinValue, int.MinValue, int.MinValue);

		public Vector3i(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3i(float x, float y, float z)
		{
			this.x = Mathf.RoundToInt(x);
			this.y = Mathf.RoundToInt(y);
			this.z = Mathf.RoundToInt(z);
		}

		public Vector3i(Vector3 v)
			: this(v.x, v.y, v.z)
		{
		}

		public int this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("Vector3i index " + index);
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Vector3i index " + index);
				}
			}
		}

		public int sqrMagnitude => x * x + y * y + z * z;

		public float magnitude => Mathf.Sqrt(sqrMagnitude);

		public int ManhattanMagnitude => Math.Abs(x) + Math.Abs(y) + Math.Abs(z);

		/// <summary>The index (0 x, 1 y, 2 z) of the component with the largest size.</summary>
		public int axis
		{
			get
			{
				int ax = Math.Abs(x);
				int ay = Math.Abs(y);
				int az = Math.Abs(z);
				return ax >= ay && ax >= az ? 0 : ay >= az ? 1 : 2;
			}
		}

		public int totalAbsoluteValue => Math.Abs(x) + Math.Abs(y) + Math.Abs(z);

		public Vector3 ToVector3() => new Vector3(x, y, z);

		/// <summary>Words for a move by this vector, e.g. "2 forward" or "1 up, 3 right".</summary>
		public string DescribeVector()
		{
			List<string> parts = new List<string>();
			if (x != 0)
			{
				parts.Add(Math.Abs(x) + (x > 0 ? " right" : " left"));
			}
			if (y != 0)
			{
				parts.Add(Math.Abs(y) + (y > 0 ? " up" : " down"));
			}
			if (z != 0)
			{
				parts.Add(Math.Abs(z) + (z > 0 ? " forward" : " back"));
			}
			return parts.Count == 0 ? "nowhere" : string.Join(", ", parts);
		}

		public static bool Collinear(Vector3i a, Vector3i b)
		{
			return a.y * b.z - a.z * b.y == 0 && a.z * b.x - a.x * b.z == 0 && a.x * b.y - a.y * b.x == 0;
		}

		public static int Dot(Vector3i a, Vector3i b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3i Cross(Vector3i a, Vector3i b)
		{
			return new Vector3i(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3i Abs(Vector3i v)
		{
			return new Vector3i(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		public static Vector3i Min(Vector3i a, Vector3i b)
		{
			return new Vector3i(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		public static Vector3i Max(Vector3i a, Vector3i b)
		{
			return new Vector3i(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}

		public static Vector3i Scale(Vector3i a, Vector3i b)
		{
			return new Vector3i(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		/// <summary>0..5 for the six unit directions: right, left, up, down, forward, back.</summary>
		public static int DirectionToIndex(Vector3i direction)
		{
			if (direction.x > 0) return 0;
			if (direction.x < 0) return 1;
			if (direction.y > 0) return 2;
			if (direction.y < 0) return 3;
			if (direction.z > 0) return 4;
			return 5;
		}

		public static IEnumerable<Vector3i> PointsInCuboid(Vector3i a, Vector3i b)
		{
			Vector3i min = Min(a, b);
			Vector3i max = Max(a, b);
			for (int i = min.x; i <= max.x; i++)
			{
				for (int j = min.y; j <= max.y; j++)
				{
					for (int k = min.z; k <= max.z; k++)
					{
						yield return new Vector3i(i, j, k);
					}
				}
			}
		}

		/// <summary>Orders by x, then y, then z.</summary>
		public int CompareTo(Vector3i other)
		{
			int c = x.CompareTo(other.x);
			if (c != 0)
			{
				return c;
			}
			c = y.CompareTo(other.y);
			return c != 0 ? c : z.CompareTo(other.z);
		}

		public static Vector3i operator +(Vector3i a, Vector3i b) => new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3i operator -(Vector3i a, Vector3i b) => new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3i operator -(Vector3i a) => new Vector3i(-a.x, -a.y, -a.z);
		public static Vector3i operator *(Vector3i a, int d) => new Vector3i(a.x * d, a.y * d, a.z * d);
		public static Vector3i operator *(int d, Vector3i a) => new Vector3i(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(Vector3i a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		/// <summary>The cell offset turned by the rotation, rounded to whole cells (exact for the block rotations).</summary>
		public static Vector3i operator *(Quaternion rotation, Vector3i v)
		{
			Vector3 turned = rotation * new Vector3(v.x, v.y, v.z);
			return new Vector3i(Mathf.RoundToInt(turned.x), Mathf.RoundToInt(turned.y), Mathf.RoundToInt(turned.z));
		}
		public static Vector3 operator *(float d, Vector3i a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3i operator +(Vector3i a, int d) => new Vector3i(a.x + d, a.y + d, a.z + d);
		public static Vector3i operator -(Vector3i a, int d) => new Vector3i(a.x - d, a.y - d, a.z - d);
		public static Vector3i operator /(Vector3i a, int d) => new Vector3i(a.x / d, a.y / d, a.z / d);
		public static Vector3 operator +(Vector3i a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator +(Vector3 a, Vector3i b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3i a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a, Vector3i b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static bool operator ==(Vector3i a, Vector3i b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3i a, Vector3i b) => !(a == b);
		public static bool operator ==(Vector3i a, Vector3 b) => (Vector3)a == b;
		public static bool operator !=(Vector3i a, Vector3 b) => !(a == b);
		public static bool operator ==(Vector3 a, Vector3i b) => a == (Vector3)b;
		public static bool operator !=(Vector3 a, Vector3i b) => !(a == b);

		public static implicit operator Vector3(Vector3i v) => new Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3i(Vector3 v) => new Vector3i(v);

		public bool Equals(Vector3i other) => this == other;

		public override bool Equals(object obj) => obj is Vector3i other && this == other;

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = x;
				hash = hash * 397 ^ y;
				hash = hash * 397 ^ z;
				return hash;
			}
		}

		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}
}
