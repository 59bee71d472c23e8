/*
 * Exposes a vector variable's components as properties. Each setter copies the struct, changes one
 * component and assigns the whole vector back through Us.
 */
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class VarVector3 : Var<Vector3>
	{
		public VarVector3(Vector3 initial) : base(initial)
		{
		}

		public float x
		{
			get { return Us.x; }
			set { Vector3 v = Us; v.x = value; Us = v; }
		}

		public float y
		{
			get { return Us.y; }
			set { Vector3 v = Us; v.y = value; Us = v; }
		}

		public float z
		{
			get { return Us.z; }
			set { Vector3 v = Us; v.z = value; Us = v; }
		}
	}
}
