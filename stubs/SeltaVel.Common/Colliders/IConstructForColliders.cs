// Replacement for the framework's IConstructForColliders, written from its callers.

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// What a construct offers the collider modules; the constructs name it among their interfaces and nothing more is asked of them here.
	/// </summary>
	public interface IConstructForColliders
	{
	}
}
