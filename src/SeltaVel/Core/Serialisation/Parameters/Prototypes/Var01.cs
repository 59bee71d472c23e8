namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A float held between 0 and 1.
	/// </summary>
	public class Var01 : VarFloatClamp
	{
		public Var01(float initial, PrototypeSystem owner = null) : base(initial, 0f, 1f, NoLimitMode.Clamped, owner)
		{
		}
	}
}
