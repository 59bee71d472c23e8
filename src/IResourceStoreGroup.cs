/// <summary>
/// A material packet, a query for what a cost can be afforded, and a take that happens only when
/// the material is available.
/// </summary>
public interface IResourceStoreGroup
{
	IResourcePacket iMaterial { get; }

	float Afford(float cost);

	bool TakeIfAvailable(float M);
}
