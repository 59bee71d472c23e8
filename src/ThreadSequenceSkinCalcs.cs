/// <summary>
/// Two stages: SkinCalc at 0 and Drag at 1.
/// </summary>
public enum ThreadSequenceSkinCalcs
{
	SkinCalc,
	Drag
}
