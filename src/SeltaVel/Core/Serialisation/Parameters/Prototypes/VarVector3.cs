using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class VarVector3 : Var<Vector3>
	{
		public VarVector3(Vector3 initial) : base(initial)
		{
		}
	}
}
