/// <summary>
/// Where a name comes from: blank, the flagship, or custom.
/// </summary>
public enum enumNameSource
{
	blank,
	flagship,
	custom
}
