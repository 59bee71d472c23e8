/// <summary>
/// Block contract for scaling a mesh by a float size, and for a callback when the constructable's
/// colours change.
/// </summary>
public interface I_blockNeedingPaintAndSize
{
	void SetMeshScale(float size);

	void ConstructableColorsChanged();
}
