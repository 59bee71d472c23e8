/// <summary>
/// Accepts a power scale value; the property has a setter and no getter.
/// </summary>
public interface IPowerScale
{
	float PowerScale { set; }
}
