// Replacement for the framework's ICleanUp (something that lets go of what it holds when it is done with), written from its implementers.
namespace SeltaVel.Core.Help
{
	public interface ICleanUp
	{
		void CleanUp();
	}
}
