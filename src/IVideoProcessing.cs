/*
 * Full video-processing module contract that adds pause and unpause notifications on top of the
 * restricted interface.
 */
using SeltaVel.Modding;

public interface IVideoProcessing : IVideoProcessingRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void GamePaused();

	void GameUnPaused();
}
