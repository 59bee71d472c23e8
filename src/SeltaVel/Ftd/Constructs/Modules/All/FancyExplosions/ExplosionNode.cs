/*
 * A cell an explosion has reached, together with its owning master; it is stored both in the
 * master's queue and in the shared position grid.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	public class ExplosionNode
	{
		public ExplosionNodeMaster ENM;
		public Vector3i AP;
		public ExplosionNode(ExplosionNodeMaster ENM, Vector3i AP)
        {
            this.ENM = ENM;
            this.AP = AP;
        }
	}
}
