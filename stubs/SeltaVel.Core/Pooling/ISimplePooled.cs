// Replacement for the framework's ISimplePooled (a plain object kept in a pool, knowing its pool), written from its callers.
namespace SeltaVel.Core.Pooling
{
	public interface ISimplePooled
	{
		ISimplePool Pool { get; set; }
	}
}
