/*
 * Defines a profiling module with two profiles, one for APS firing and one for APS intakes. Both
 * are created only when the module is added.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class ApsProfile : AbstractModule<ApsProfile>
{
	public IProfile Fire { get; private set; }
	public IProfile Intake { get; private set; }

	public override void OnAdd(IProfileCollection collection)
	{
		Fire = new BasicProfile(collection, "Firing APS");
		Intake = new BasicProfile(collection, "APS Intakes");
	}
}
