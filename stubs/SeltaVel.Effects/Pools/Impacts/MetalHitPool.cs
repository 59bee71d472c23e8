// Replacement for the framework's MetalHitPool, written from its callers: it shows nothing.

namespace SeltaVel.Effects.Pools.Impacts
{
	/// <summary>
	/// Sparks where a shot hits metal. Nothing is shown here.
	/// </summary>
	public class MetalHitPool : HitPool
	{
	}
}
