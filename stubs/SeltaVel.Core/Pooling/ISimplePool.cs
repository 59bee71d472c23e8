// Replacement for the framework's ISimplePool (a pool of plain objects), written from its callers.
namespace SeltaVel.Core.Pooling
{
	public interface ISimplePool
	{
		int PoolSize { get; }
	}
}
