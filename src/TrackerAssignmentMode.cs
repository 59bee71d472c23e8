/// <summary>
/// Two tracker modes: PrimaryTarget at 0 as the default, and TwoPerTarget at 1.
/// </summary>
public enum TrackerAssignmentMode
{
	PrimaryTarget,
	TwoPerTarget
}
