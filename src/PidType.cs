/// <summary>
/// Six motion channels plus None at 0, which is the default.
/// </summary>
public enum PidType
{
	None,
	ForwardBackward,
	Strafe,
	Hover,
	Roll,
	Pitch,
	Yaw
}
