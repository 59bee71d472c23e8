/// <summary>
/// Which point of a construct a PositionReturnConstruct follows.
/// </summary>
public enum PositionReturnConstructReferenceSelection
{
	SafePosition,
	Gcom,
	MainConstruct
}
