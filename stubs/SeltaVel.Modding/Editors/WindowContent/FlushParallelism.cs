// Replacement for the framework's FlushParallelism, written from its callers.
namespace SeltaVel.Modding.Editors.WindowContent
{
	/// <summary>
	/// Whether a container may be flushed at the same time as others.
	/// </summary>
	public enum FlushParallelism
	{
		NotParallel,
		ParallelWithDisplays
	}
}
