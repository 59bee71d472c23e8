/// <summary>
/// Use options: prescribed (0), none or own.
/// </summary>
public enum enumUseOption
{
	prescribed,
	none,
	own
}
