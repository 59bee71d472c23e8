// Replacement for the framework's Quaterniond (a rotation in double precision), written from its callers.
using System;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
	[Serializable]
	public struct Quaterniond
	{
		public double x;
		public double y;
		public double z;
		public double w;

		public Quaterniond(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public Quaterniond(Quaternion q)
			: this(q.x, q.y, q.z, q.w)
		{
		}

		public static Quaterniond identity => new Quaterniond(0, 0, 0, 1);

		public Quaternion ToSingle() => ToQuaternion();

		public Quaternion ToQuaternion() => new Quaternion((float)x, (float)y, (float)z, (float)w);

		/// <summary>Rotation by z degrees about z, then x about x, then y about y (the engine's order).</summary>
		public static Quaterniond Euler(double xDegrees, double yDegrees, double zDegrees)
		{
			double d2r = Math.PI / 180.0 / 2.0;
			Quaterniond qx = new Quaterniond(Math.Sin(xDegrees * d2r), 0, 0, Math.Cos(xDegrees * d2r));
			Quaterniond qy = new Quaterniond(0, Math.Sin(yDegrees * d2r), 0, Math.Cos(yDegrees * d2r));
			Quaterniond qz = new Quaterniond(0, 0, Math.Sin(zDegrees * d2r), Math.Cos(zDegrees * d2r));
			return qy * qx * qz;
		}

		/// <summary>The rotation that looks along forward with up as near up as it can be.</summary>
		public static Quaterniond LookRotation(Vector3d forward, Vector3d up)
		{
			Vector3d f = forward.normalized;
			Vector3d r = Vector3d.Cross(up, f).normalized;
			Vector3d u = Vector3d.Cross(f, r);
			double trace = r.x + u.y + f.z;
			if (trace > 0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2;
				return new Quaterniond((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25 * s);
			}
			if (r.x > u.y && r.x > f.z)
			{
				double s = Math.Sqrt(1.0 + r.x - u.y - f.z) * 2;
				return new Quaterniond(0.25 * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				double s = Math.Sqrt(1.0 + u.y - r.x - f.z) * 2;
				return new Quaterniond((u.x + r.y) / s, 0.25 * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			double t = Math.Sqrt(1.0 + f.z - r.x - u.y) * 2;
			return new Quaterniond((f.x + r.z) / t, (f.y + u.z) / t, 0.25 * t, (r.y - u.x) / t);
		}

		public static Quaterniond Inverse(Quaterniond q)
		{
			double n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaterniond(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaterniond operator *(Quaterniond a, Quaterniond b)
		{
			return new Quaterniond(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3d operator *(Quaterniond q, Vector3d v)
		{
			Quaterniond p = new Quaterniond(v.x, v.y, v.z, 0);
			Quaterniond r = q * p * Inverse(q);
			return new Vector3d(r.x, r.y, r.z);
		}

		public static implicit operator Quaternion(Quaterniond q) => q.ToQuaternion();

		public override string ToString() => "(" + x + ", " + y + ", " + z + ", " + w + ")";
	}
}
