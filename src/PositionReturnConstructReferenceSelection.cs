/// <summary>
/// Which point of a construct a PositionReturnConstruct follows.
/// </summary>
public enum PositionReturnConstructReferenceSelection
{
	SafePosition,
	Gcom,
	MainConstruct,
	/// <summary>
	/// The construct's own origin, read on the main thread.
	/// </summary>
	Core
}
