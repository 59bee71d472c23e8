/// <summary>
/// Outcome with Loose at 0, Win at 1 and Unknown at 2, so the default value is Loose, not Unknown.
/// </summary>
public enum WinLoose
{
	Loose,
	Win,
	Unknown
}
