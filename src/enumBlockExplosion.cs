/// <summary>
/// Six explosion sizes, rising in declaration order from none at 0 to huge at 5.
/// </summary>
public enum enumBlockExplosion
{
	none,
	tiny,
	small,
	medium,
	large,
	huge
}
