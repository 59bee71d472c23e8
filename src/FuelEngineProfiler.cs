/*
 * Registers four timing profiles for fuel engine work under one shared group: power cache
 * building, power creation, exhaust venting checks and exhaust gas path calculation.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class FuelEngineProfiler : AbstractModule<FuelEngineProfiler>
{
	public IProfile Precalculation { get; private set; }

	public IProfile PowerCreation { get; private set; }

	public IProfile ExhaustVentingCheck { get; private set; }

	public IProfile ExhaustGasPaths { get; private set; }

	/// <summary>
	/// The profile properties stay null until the module is added to a collection, so they must not
	/// be read before OnAdd runs.
	/// </summary>
	public override void OnAdd(IProfileCollection collection)
	{
		Grouping grouping = new Grouping(collection, "Fuel engines");
		this.Precalculation = new BasicProfileInDefault(collection, grouping, "Power cache building");
		this.PowerCreation = new BasicProfileInDefault(collection, grouping, "Power creation");
		this.ExhaustVentingCheck = new BasicProfileInDefault(collection, grouping, "Exhaust venting check");
		this.ExhaustGasPaths = new BasicProfileInDefault(collection, grouping, "Exhaust gas path calculation");
	}
}
