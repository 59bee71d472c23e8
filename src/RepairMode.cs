/// <summary>
/// Repair switch: Off as 0, which is the default, and Repairing as 1.
/// </summary>
public enum RepairMode
{
	Off,
	Repairing
}
