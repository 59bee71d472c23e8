// Replacement for the framework's SpaceBox (the sky box seen from space, set up once at the game's start), written from its callers.
namespace SeltaVel.Core.SpaceBox
{
	public class SpaceBox
	{
		/// <summary>Sets the space sky box up; drawing is a stand-in, so there is nothing to set up.</summary>
		public void Run()
		{
		}
	}
}
