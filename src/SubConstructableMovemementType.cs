/// <summary>
/// Two movement modes: Precision at 0 as the default, and Rigidbody at 1.
/// </summary>
public enum SubConstructableMovemementType
{
	Precision,
	Rigidbody
}
