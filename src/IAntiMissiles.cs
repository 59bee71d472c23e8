/// <summary>
/// Exposes a single read-only bool, IsAA.
/// </summary>
public interface IAntiMissiles
{
	bool IsAA { get; }
}
