using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	/// <summary>
	/// Profiles of the strategic map, under a "Map" group.
	/// </summary>
	public class MapProfiling : AbstractModule<MapProfiling>
	{
		public IProfile StrategicMap_FleetMarkers { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Map");
			StrategicMap_FleetMarkers = new BasicProfileInDefault(collection, grouping, "Strategic map fleet markers");
		}
	}
}
