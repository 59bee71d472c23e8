// Replacement for the framework's IImageSource (a place images are found in), written from its callers.
namespace SeltaVel.Core.ImageFinder
{
	public interface IImageSource : IAssetSource<IImage>
	{
	}
}
