/*
 * Base class for drill parts that spin and take their behaviour from the drill node. On start it
 * carries a model whose renderers can be turned. When the feeler flows down, the part adds itself
 * to the node's moving parts so it can be spun. The node's armour change and a warning tooltip
 * depend on whether the part is linked up.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Drills
{
	public abstract class DrillMoving : DrillComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Drills_Moving");

		protected ICarriedObjectReference drillModel;

		public override void ComponentStart()
		{
			this.drillModel = this.CarryThisWithUs(0, LevelOfDetail.Renderers);
		}

		public override void FeelerFlowDown(DrillFeeler feeler)
		{
			// Joining MovingParts is what lets the node call Rotate on this part.
			base.Node.MovingParts.Add(this);
		}

		public virtual void Rotate(float spinSpeed)
		{
			// The rotation is scaled by Time.deltaTime, so spinSpeed is a rate per second. At 90
			// and a 0.02 s frame, the model turns 1.8 units about its local forward axis.
			this.drillModel.RotateAroundLocalAxis(Vector3.forward, spinSpeed * Time.deltaTime);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			bool notLinkedUp = !this.LinkedUp;
			if (notLinkedUp)
			{
				// An unlinked part shows this warning so the player can see it gains nothing from
				// the drill.
				tip.SetSpecial(UniqueTipType.Extra, new ProTipSegment_TextAdjustable(500, DrillMoving._locFile.Get("Tip_NotConnected", "<!Not connected.!> Connect directly to drill, drill extension or drill bit", true)));
			}
		}

		public override float GetArmourClass()
		{
			float armourClass = base.GetArmourClass();
			bool linkedUp = this.LinkedUp;
			if (linkedUp)
			{
				// The node's armour change is added only while the part is linked. An unlinked
				// part keeps its base armour class.
				armourClass += base.Node.GetArmourClassChange();
			}
			return armourClass;
		}
	}
}
