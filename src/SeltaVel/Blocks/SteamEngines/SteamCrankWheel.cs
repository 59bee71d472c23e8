/*
 * A crank member that adds rpm friction and five times the standard component capacity to its
 * node, and drives a moving part the same way a shaft does. Its faces limit which connection types
 * may attach.
 */
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Types;


namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankWheel : SteamCrankRotatingComponent
	{
		protected override int ConnectionType => 0;

		protected override float RpmLossFactor => 1f;

		/// <summary>
		/// With a factor of 5, the base FeelerFlowDown adds five components' worth of capacity per
		/// wheel.
		/// </summary>
		protected override float EnergyFactor => 5f;

		private MovingPart _movingPart;

		public override void ComponentStart()
		{
			base.ComponentStart();
			_movingPart = FinaliseTheMovingPart(this);
		}

		public override void TagFeelerConnectRules(IConnectionTypes feeler)
		{
			base.TagFeelerConnectRules(feeler);
			// The forward and back faces refuse connection type 2, the type generators declare.
			// The side faces refuse type 0, the type shafts, wheels and axis shifts declare.
			if (feeler.LocalOutDirection == Vector3i.forward || feeler.LocalOutDirection == Vector3i.back)
			{
				feeler.SetNoConnection(2);
				return;
			}
			feeler.SetNoConnection(0);
		}

		public override void FeelerFlowDown(SteamCrankFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			// Points the moving part's speed and angle source at the node, so the wheel turns with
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
