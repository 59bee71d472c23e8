namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// The name or path of a file, cut to at most MaxLength characters.
	/// </summary>
	public class VarFile : VarString
	{
		public VarFile(string initial, int maxLength = 255) : base(initial, maxLength)
		{
		}
	}
}
