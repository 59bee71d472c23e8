// Replacement for the framework's IReallySimpleRecycle (an object a ring pool hands out again after clearing it), written from its callers and implementers.
namespace SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple
{
	public interface IReallySimpleRecycle
	{
		/// <summary>Clears the object for reuse; calledProperly is false when the pool takes it back without its user having let go.</summary>
		void Recycle(bool calledProperly);
	}
}
