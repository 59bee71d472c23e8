/*
 * A straight shaft segment. It joins a node as a rotating component and drives a moving part from
 * that node, clears the node on unlatch, and registers or unregisters the part with the construct
 * as its state changes.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;
using SeltaVel.Constructs.Blocks.Parts;

namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankShaft : SteamCrankRotatingComponent
	{
		protected override int ConnectionType => 0;

		protected MovingPart _movingPart;

		public override void ComponentStart()
		{
			base.ComponentStart();
			_movingPart = FinaliseTheMovingPart(this);
		}

		public override void FeelerFlowDown(SteamCrankFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			// Points the moving part's speed and angle source at the node, so the part turns with
			// the assembly.
			AssignANode(_movingPart, feeler.Node);
		}

		public override void Unlatch()
		{
			base.Unlatch();
			AssignANode(_movingPart, null);
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			GetConstructableOrSubConstructable().MovingPartsRestricted.RegUnRegPart(_movingPart, change);
		}
	}
}
