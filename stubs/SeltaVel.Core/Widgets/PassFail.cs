// Replacement for the framework's PassFail, written from its callers.
namespace SeltaVel.Core.Widgets
{
	/// <summary>Counts how often something passed and how often it failed.</summary>
	public class PassFail
	{
		public int Pass;

		public int Fail;
	}
}
