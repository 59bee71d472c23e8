/// <summary>
/// Two destroy reasons: Wiped is 0 and OutOfPlay is 1.
/// </summary>
public enum DestroyReason
{
	Wiped,
	OutOfPlay
}
