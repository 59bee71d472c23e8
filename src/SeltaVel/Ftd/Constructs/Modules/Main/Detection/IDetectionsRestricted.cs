/*
 * Gets a TargetTrackCollectionsAndDetections either for an ITrackable or by integer, and adds or
 * removes TrackCollection filter sets.
 */
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection
{
	public interface IDetectionsRestricted : IRestrictedModuleInterface
	{
		TargetTrackCollectionsAndDetections GetTrack(ITrackable constructWeWantATrackFor);

		TargetTrackCollectionsAndDetections GetTrack(int i);

		void AddFilterSet(TrackCollection set);

		void RemoveFilterSet(TrackCollection set);
	}
}
