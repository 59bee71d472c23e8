/// <summary>
/// Quantity and maximum of a stored resource level, with take and give operations that return
/// floats.
/// </summary>
public interface IResourceStoreGroupLevel
{
	double Quantity { get; }

	float Maximum { get; }

	string ToString();

	float TakeAsMuchAsPossible(float f);

	float Give(float f);
}
