// Replacement for the framework's IRequiredToRender, written from its callers.

namespace SeltaVel.Common.ChunkCreators
{
	/// <summary>
	/// What a construct offers the chunk makers that draw it; the constructs name it among their interfaces and nothing more is asked of them here.
	/// </summary>
	public interface IRequiredToRender
	{
	}
}
