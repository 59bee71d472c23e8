// Replacement for the framework's ICallback (work handed to the main thread), written from its callers.
namespace SeltaVel.Core.Threading.Callbacks
{
	public interface ICallback
	{
		void Do();
	}
}
