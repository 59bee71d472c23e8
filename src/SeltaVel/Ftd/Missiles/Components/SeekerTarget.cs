/*
 * Pairs a targetable object with a score; AimPoint is not set by the constructor and starts null.
 */
using SeltaVel.Core.Returns;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class SeekerTarget
	{
		public SeekerTarget(I_Targetable target, float score)
		{
			this.Target = target;
			this.Score = score;
		}


		public I_Targetable Target;


		public float Score;


		public IPositionReturn AimPoint;
	}
}
