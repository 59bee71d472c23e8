// Replacement for the framework's ImportantPaths (the folders that both the game-wide and the profile paths give), written from its callers.
using System.IO;
using System.Text;

namespace SeltaVel.Core.Constants
{
	public interface ImportantPaths
	{
		DirectoryInfo RootModDir();

		StringBuilder WorkshopTempDir();
	}
}
