/*
 * Six shell sides; Front is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	public enum ShellDirection
	{
		Front,
		Back,
		Right,
		Left,
		Up,
		Down
	}
}
