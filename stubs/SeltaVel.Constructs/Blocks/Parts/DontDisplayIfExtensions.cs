// Replacement for the framework's flag test on DontDisplayIf, written from the callers of HasAFlagNoGarbage.

namespace SeltaVel.Constructs.Blocks.Parts
{
	public static class DontDisplayIfExtensions
	{
		/// <summary>
		/// True when any of the given flags is set, without boxing the enum.
		/// </summary>
		public static bool HasAFlagNoGarbage(this DontDisplayIf value, DontDisplayIf flags)
		{
			return (value & flags) != 0;
		}
	}
}
