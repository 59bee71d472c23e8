using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A rotation kept as euler angles in degrees: pitch about x, yaw about y, roll about z.
	/// </summary>
	public class VarEulerAngles : Var<Vector3>
	{
		public VarEulerAngles(Vector3 initial) : base(initial)
		{
		}

		public float Pitch
		{
			get { return Us.x; }
			set { Us = new Vector3(value, Us.y, Us.z); }
		}

		public float Yaw
		{
			get { return Us.y; }
			set { Us = new Vector3(Us.x, value, Us.z); }
		}

		public float Roll
		{
			get { return Us.z; }
			set { Us = new Vector3(Us.x, Us.y, value); }
		}

		public Quaternion Rotation => Quaternion.Euler(Us);
	}
}
