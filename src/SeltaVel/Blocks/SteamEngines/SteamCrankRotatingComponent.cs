/*
 * Provides the shared behaviour for crank members that turn with the shaft. During feeler flow,
 * each member adds its rpm and constant friction factors and its share of energy capacity to the
 * node, and registers its rotation callback. A member refuses a node that has a drill unless it is
 * a drill itself. Any non-member block it touches is handed to the node, which may attach it as a
 * propeller or a transmission.
 */
using System;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Core.Recursion;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;



namespace SeltaVel.Blocks.SteamEngines
{
	public abstract class SteamCrankRotatingComponent : SteamCrankComponent, IHasRotationDelegate
	{
		new public static ILocFile _locFile = Loc.GetFile("Steam_Crank_RotatingComponent");
		
		
		protected virtual bool IsDrill => false;

		public Action<float> RotationToExecute { get; protected set; }

		protected virtual float RpmLossFactor => 0f;

		protected virtual float ConstantLossFactor => 0f;

		protected virtual float EnergyFactor => 1f;

		public override void ItemSet()
		{
			base.ItemSet();
			// Re-reads Size without a fallback, replacing the value set by the base call.
			Size = SteamSize.GetByItemParameter(item.Code.Variables.GetInt("Size"));
		}

		public override void FeelerFlowDown(SteamCrankFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			feeler.Node.RpmFriction += RpmLossFactor;
			feeler.Node.ConstantFriction += ConstantLossFactor;
			feeler.Node.AttachRotatingComponent(this);
			// EnergyFactor scales the added capacity; for example, a factor of 5 adds five
			// components' worth.
			feeler.Node.BaseMaxKinetic += Size.MaxComponentEnergy * EnergyFactor;
		}

		protected override bool CheckAccessToFeeler(SteamCrankFeeler feeler)
		{
			if (!base.CheckAccessToFeeler(feeler)) return false;
			return !feeler.Node.HasDrill || IsDrill;
		}

		protected override void OtherBlockFound(Block link, Vector3i pointToCheck, Vector3i arrayDirection,
			Vector3i localDirection, int jumpSize)
		{
			// Passes the cell one step back along the search direction, which the node compares
			// against the propeller's forward point or the transmission's back point.
			Node.TryToAttachExternalBlock(link, pointToCheck - arrayDirection, arrayDirection);
		}

		public override string GetConnectionInstructions()
		{
			return _locFile.Get("Return_Connect", "Connect to a gearbox or a crank assembly attached to a gearbox", true);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats), item.Description.ToString());
			if (!LinkedUp) return;
			if (Node.GovernorType == SteamPartType.Motor)
			{
				SteamSharedUiHelper.AppendMotorCrankTips(tip, Node);
			}
			else
			{
				// Applies the node's friction formula to this part alone at the node's maximum
				// speed, so the tip shows the part's full rpm loss.
				float rpmLoss = RpmLossFactor * Size.CrankFrictionPerPart * (Node.MaxRotationHz / Size.MaxShaftRotationHz);
				float constLoss = ConstantLossFactor * Size.CrankFrictionPerPart;
				SteamSharedUiHelper.AppendSharedCrankTips(tip, Node, rpmLoss, constLoss);
			}
			if (Node.GovernorType == SteamPartType.Transmission)
				SteamSharedUiHelper.SetTransmissionQMenuTip(tip);
			else if (Stats != null) SteamSharedUiHelper.AppendQToSteamStatPrompt(tip);
		}
	}
}
