// Replacement for the framework's IPooled (a scene object kept in a pool, knowing its pool), written from its callers.
namespace SeltaVel.Core.Pooling
{
	public interface IPooled
	{
		IPool Pool { get; set; }
	}
}
