/// <summary>
/// Four kinds of design change; BlockAddRemove is 0 and the default.
/// </summary>
public enum DesignChangeType
{
	BlockAddRemove,
	SubConstructChange,
	Refit,
	DroneChanged
}
