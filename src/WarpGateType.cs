/// <summary>
/// Three gate kinds: Easier 0, Harder 1 and Alone 2.
/// </summary>
public enum WarpGateType
{
	Easier,
	Harder,
	Alone
}
