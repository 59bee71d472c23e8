/*
 * Pairs an explosion master with a live block it has reached; CreateDamage keeps one such record
 * per block.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	public class ExplosionDamage
	{
		public ExplosionNodeMaster ENM;
		public Block B;

		public ExplosionDamage(ExplosionNodeMaster ENM, Block B)
		{
			this.ENM = ENM;
			this.B = B;
		}
	}

}
