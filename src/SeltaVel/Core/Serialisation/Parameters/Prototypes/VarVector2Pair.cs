using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A pair of floats, lower in x and upper in y, changed in steps of Step. The lower one is kept
	/// no greater than the upper one.
	/// </summary>
	public class VarVector2Pair : Var<Vector2>
	{
		public float Step { get; set; }

		public VarVector2Pair(Vector2 initial, float step) : base(initial)
		{
			Step = step;
		}

		public float Lower
		{
			get { return Us.x; }
			set { Us = new Vector2(value, Mathf.Max(value, Us.y)); }
		}

		public float Upper
		{
			get { return Us.y; }
			set { Us = new Vector2(Mathf.Min(Us.x, value), value); }
		}

		/// <summary>
		/// A random value between the lower and the upper one.
		/// </summary>
		public float RndBetween
		{
			get { return Random.Range(Us.x, Us.y); }
		}
	}
}
