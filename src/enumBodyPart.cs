/// <summary>
/// Seven body part values, with NA at 0 as the default, then head through hollistic at 6.
/// </summary>
public enum enumBodyPart
{
	NA,
	head,
	body,
	leftarm,
	rightarm,
	pack,
	hollistic
}
