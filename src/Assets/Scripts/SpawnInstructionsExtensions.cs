namespace Assets.Scripts
{
	public static class SpawnInstructionsExtensions
	{
		/// <summary>
		///  No garbage replacement for HasFlag because HasFlag HURTS SO BAD It creates garbage FOR EVERY SINGLE USE.
		/// </summary>
		public static bool HasAFlagNoGarbage(this SpawnInstructions value, SpawnInstructions flags)
		{
			// True if any of the given flags is set, not all of them, which differs from
			// Enum.HasFlag when several flags are passed.
			return (value & flags) != 0;
		}
	}
}
