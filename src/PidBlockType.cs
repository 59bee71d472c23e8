/// <summary>
/// Two values: Ai as 0, which is the default, and Gp as 1.
/// </summary>
public enum PidBlockType
{
	Ai,
	Gp
}
