/*
 * A boolean variable; Toggle flips its value by writing through the Us setter.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class VarBool : Var<bool>
	{
		public VarBool(bool initial) : base(initial)
		{
		}

		public void Toggle()
		{
			Us = !Us;
		}
	}
}
