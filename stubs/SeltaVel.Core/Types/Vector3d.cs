// Replacement for the framework's Vector3d (a double-precision 3D vector for universe positions), written from its callers.
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	[Serializable]
	public struct Vector3d : IEquatable<Vector3d>
	{
		public double x;
		public double y;
		public double z;

		public static readonly Vector3d Zero = new Vector3d(0, 0, 0);
		public static readonly Vector3d One = new Vector3d(1, 1, 1);
		public static readonly Vector3d Up = new Vector3d(0, 1, 0);
		public static readonly Vector3d Down = new Vector3d(0, -1, 0);
		public static readonly Vector3d Left = new Vector3d(-1, 0, 0);
		public static readonly Vector3d Right = new Vector3d(1, 0, 0);
		public static readonly Vector3d Forward = new Vector3d(0, 0, 1);
		public static readonly Vector3d Backward = new Vector3d(0, 0, -1);

		public Vector3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3d(Vector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		[JsonIgnore]
		public double sqrMagnitude => x * x + y * y + z * z;

		[JsonIgnore]
		public double magnitude => Math.Sqrt(sqrMagnitude);

		[JsonIgnore]
		public Vector3d normalized
		{
			get
			{
				double m = magnitude;
				return m > 1E-15 ? this / m : Zero;
			}
		}

		[JsonIgnore]
		public double magnitudeNoY => Math.Sqrt(x * x + z * z);

		[JsonIgnore]
		public double sqrMagnitudeNoY => x * x + z * z;

		public bool HasNan() => double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z);

		public Vector3i ToInt() => new Vector3i((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(z));

		public string ToStringInteger() => "(" + Math.Round(x) + ", " + Math.Round(y) + ", " + Math.Round(z) + ")";

		public Vector3 ToVector3() => new Vector3((float)x, (float)y, (float)z);

		public Vector3 ToSingle() => new Vector3((float)x, (float)y, (float)z);

		public static double Distance(Vector3d a, Vector3d b) => (a - b).magnitude;

		public static double Dot(Vector3d a, Vector3d b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3d Cross(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>Angle between two vectors.</summary>
		public static SeltaVel.Core.Units.Angle Angle(Vector3d a, Vector3d b)
		{
			double d = Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude);
			if (d < 1E-15)
			{
				return new SeltaVel.Core.Units.Angle(0, SeltaVel.Core.Units.AngleUnit.Degrees);
			}
			double c = Math.Max(-1, Math.Min(1, Dot(a, b) / d));
			return new SeltaVel.Core.Units.Angle(Math.Acos(c) * 180.0 / Math.PI, SeltaVel.Core.Units.AngleUnit.Degrees);
		}

		public static Vector3d Lerp(Vector3d a, Vector3d b, double t)
		{
			t = Math.Max(0, Math.Min(1, t));
			return a + (b - a) * t;
		}

		public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3d operator +(Vector3d a, Vector3 b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3d operator -(Vector3d a, Vector3 b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3d operator +(Vector3 a, Vector3d b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3d operator -(Vector3 a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3d operator -(Vector3d a) => new Vector3d(-a.x, -a.y, -a.z);
		public static Vector3d operator *(Vector3d a, double d) => new Vector3d(a.x * d, a.y * d, a.z * d);
		public static Vector3d operator *(double d, Vector3d a) => new Vector3d(a.x * d, a.y * d, a.z * d);
		public static Vector3d operator /(Vector3d a, double d) => new Vector3d(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3d a, Vector3d b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);

		public static implicit operator Vector3d(Vector3 v) => new Vector3d(v.x, v.y, v.z);
		public static explicit operator Vector3(Vector3d v) => new Vector3((float)v.x, (float)v.y, (float)v.z);

		public bool Equals(Vector3d other) => this == other;

		public override bool Equals(object obj) => obj is Vector3d other && this == other;

		public override int GetHashCode() => HashCode.Combine(x, y, z);

		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}
}
