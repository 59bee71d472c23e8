namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// The name a player gives a block. Besides naming it, the name can hold flags: a block whose
	/// name contains "NOPID" (case-sensitive) is not controlled by a general purpose PID.
	/// </summary>
	public class VarBlockName : VarString
	{
		public VarBlockName(string initial, int maxLength = 255) : base(initial, maxLength)
		{
		}

		public bool IsPidAllowed => Us == null || !Us.Contains("NOPID");
	}
}
