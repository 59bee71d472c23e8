/// <summary>
/// Four placements: Casing at 0, then ShellRear, ShellAny and ShellFront.
/// </summary>
public enum ShellPlacement
{
	Casing,
	ShellRear,
	ShellAny,
	ShellFront
}
