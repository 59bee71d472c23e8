/*
 * Gives a weapon-control block the behaviour of a wing by handing that work to a WingCommon
 * instance. The constructor gives that instance a reference back to this block. The lifecycle,
 * tooltip and tech-info overrides run the base behaviour first and then the shared wing code.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Wings;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class AILocalWeaponControlWing : AILocalWeaponControl, IWing, IBlock, IAlive, IFlagState
	{
		public WingCommon Common { get; set; } = new WingCommon(0u);

		public AILocalWeaponControlWing()
		{
			// Runs after the property initialiser has created Common, so the back-reference is set
			// before any other hook reaches Common.
			this.Common.Wing = this;
		}

		public override void ItemSet()
		{
			this.Common.ItemSet();
		}

		public override void ComponentStart()
		{
			base.ComponentStart();
			this.Common.BlockStart();
		}

		public override bool BlocksPropulsion(Block B)
		{
			// A block counts as blocking propulsion when its forward axis is collinear with this
			// block's up axis.
			return Vector3i.Collinear(B.LocalForward, this.LocalUp);
		}

		public Vector3 CenterOfLiftInVehicleSpace
		{
			get
			{
				return this.CenterBlockInLocalSpace();
			}
		}

		public Vector3 CenterOfLiftInGameWorldSpace
		{
			get
			{
				return this.CenterOfBlockInGameWorldSpace();
			}
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			this.Common.StateChanged(change);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			this.Common.AppendToolTip(tip);
		}

		public override void Secondary(Transform T)
		{
			new WingUi(this).ActivateGui(GuiActivateType.Normal);
		}

		public override BlockTechInfo GetTechInfo()
		{
			return this.Common.AppendTechInfo(base.GetTechInfo());
		}

		public static ILocFile _locFile = Loc.GetFile("ControlSurface_Wing_AILWC");
	}
}
