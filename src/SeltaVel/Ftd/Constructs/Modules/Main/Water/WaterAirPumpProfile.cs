/*
 * Sets up timing profiles for vehicle water handling, air-pump calculation, block add and remove,
 * and water level updates. All five are created when the module is added to a profile collection,
 * so the properties stay null until OnAdd runs.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;
namespace SeltaVel.Ftd.Constructs.Modules.Main.Water
{
	public class WaterAirPumpProfile : AbstractModule<WaterAirPumpProfile>
	{
		public IProfile VehicleWaterFixedUpdate { get; private set; }

		public IProfile AirpumpCalculation { get; private set; }

		public IProfile OnBlockAdd { get; private set; }

		public IProfile OnBlockRemove { get; private set; }

		public IProfile WaterLevelUpdate { get; private set; }

		public override void OnAdd(IProfileCollection collection)
		{
			// Every profile below is placed in this shared group, so they appear together under
			// the Water/Air label.
			Grouping waterAndAir = new Grouping(collection, "Water/Air");
			VehicleWaterFixedUpdate = new BasicProfileInDefault(collection, waterAndAir, "Water update");
			AirpumpCalculation = new BasicProfileInDefault(collection, waterAndAir, "AirpumpCalculation");
			OnBlockAdd = new BasicProfileInDefault(collection, waterAndAir, "OnBlockAdd");
			OnBlockRemove = new BasicProfileInDefault(collection, waterAndAir, "OnBlockRemove");
			WaterLevelUpdate = new BasicProfileInDefault(collection, waterAndAir, "Water level update");
		}
	}
}
