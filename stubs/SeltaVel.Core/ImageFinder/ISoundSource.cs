// Replacement for the framework's ISoundSource (a place sounds are found in), written from its callers.
namespace SeltaVel.Core.ImageFinder
{
	public interface ISoundSource : IAssetSource<ISound>
	{
	}
}
