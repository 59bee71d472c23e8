/*
 * Helpers for shell flags: one tests whether any of the given flags is set, and the other turns a
 * single shell direction into its matching flag.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	public static class ShellFlagsExtension
	{
		public static bool HasAFlagNoGarbage(this ShellFlags value, ShellFlags flags)
		{
			// True if any of the flags is set, not only when all are: Front|Back against Front
			// gives true.
			return (value & flags) != ShellFlags.None;
		}

		public static ShellFlags DirectionToFlag(this ShellDirection value)
		{
			// Up maps to Top and Down to Bottom; a direction with no case here returns None.
			ShellFlags result = ShellFlags.None;
			switch (value)
			{
				case ShellDirection.Front:
					result = ShellFlags.Front;
					break;
				case ShellDirection.Back:
					result = ShellFlags.Back;
					break;
				case ShellDirection.Right:
					result = ShellFlags.Right;
					break;
				case ShellDirection.Left:
					result = ShellFlags.Left;
					break;
				case ShellDirection.Up:
					result = ShellFlags.Top;
					break;
				case ShellDirection.Down:
					result = ShellFlags.Bottom;
					break;
			}
			return result;
		}
	}
}
