/// <summary>
/// Eight movement commands numbered 0 to 7, starting with Forward.
/// </summary>
public enum FortressCommands
{
	Forward,
	Backward,
	Right,
	Left,
	YawLeft,
	YawRight,
	Up,
	Down
}
