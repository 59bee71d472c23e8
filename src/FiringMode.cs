/// <summary>
/// Firing modes: Continuous is 0 and the default, Salvo is 1, FullSalvo is 2.
/// </summary>
public enum FiringMode
{
	Continuous,
	Salvo,
	FullSalvo
}
