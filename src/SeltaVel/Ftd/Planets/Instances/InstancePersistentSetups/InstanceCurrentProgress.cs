/*
 * Holds an instance's win/lose state, which starts as WinLoose.Unknown until set.
 */
namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstanceCurrentProgress
	{
		public WinLoose WinLose { get; set; }
		public InstanceCurrentProgress()
		{
			WinLose = WinLoose.Unknown;
		}

	}
}
