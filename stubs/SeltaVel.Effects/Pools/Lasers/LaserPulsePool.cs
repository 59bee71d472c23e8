// Replacement for the framework's LaserPulsePool, written from its callers: it shows nothing.
namespace SeltaVel.Effects.Pools.Lasers
{
	/// <summary>
	/// The fading beams of pulsed lasers. Nothing is shown here.
	/// </summary>
	public class LaserPulsePool
	{
		public void ActivateHere(LaserPulseSpecification specification)
		{
		}

		public void Reset()
		{
		}
	}
}
