// Replacement for the framework's IBasePooled (an object kept in a pool: its place in the pool and whether it is in use; each kind takes itself back in its own way), written from its callers.
namespace SeltaVel.Core.Pooling
{
	public interface IBasePooled
	{
		int IndexInPool { get; set; }

		bool IsActive { get; }
	}
}
