/*
 * Abstract ring shield block component. After the base status check, a linked-up component also
 * has its node report status against it.
 */
using SeltaVel.Common.StatusChecking;

namespace SeltaVel.Blocks.RingShields
{
	public abstract class RingShieldComponent : BlockComponent<RingShieldNode, RingShieldFeeler, RingShieldConnectedTypeInfo>
	{
		public override void CheckStatus(IStatusUpdate updater)
		{
			base.CheckStatus(updater);
			if (base.LinkedUp)
			{
				this.Node.CheckStatus(updater, this);
			}
		}
	}
}
