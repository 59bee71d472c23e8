using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class VarColor : Var<Color>
	{
		public VarColor(Color initial) : base(initial)
		{
		}
	}
}
