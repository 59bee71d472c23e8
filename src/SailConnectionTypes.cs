/// <summary>
/// Two sail connection kinds: SailAttachment at 0 and Winches at 1.
/// </summary>
public enum SailConnectionTypes
{
	SailAttachment,
	Winches
}
