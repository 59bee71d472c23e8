/*
 * An empty runtime placeholder with no state; InstancePersistence keeps one as an unsaved field.
 */
namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstanceRunTimeAnalysis
	{
		public InstanceRunTimeAnalysis()
		{
		}
	}
}
