/*
 * Holds one queued EMP hit: the local position struck, its energy and the logger credited with the
 * damage. CleanUp only drops the logger reference.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;

namespace SeltaVel.Ftd.Constructs.Modules.All.EMP
{
	public class EmpRequest : ICleanUp
	{
		public Vector3i LP { get; private set; }
		public float Energy { get; private set; }
		public IDamageLogger Gunner { get; private set; }

		public EmpRequest(Vector3i lp, float energy, IDamageLogger gunner)
		{
			LP = lp;
			Energy = energy;
			Gunner = gunner;
		}

		public void CleanUp()
		{
			Gunner = null;
		}
	}

}
