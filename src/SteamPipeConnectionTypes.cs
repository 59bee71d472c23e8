/// <summary>
/// Single connection kind, Pipes, equal to 0 and so the default value.
/// </summary>
public enum SteamPipeConnectionTypes
{
	Pipes
}
