/*
 * Predictor-line cannon component. In game it spawns a carried object that holds a
 * TrajectoryViewer. While the block belongs to a construct, a late-update callback redraws the
 * predicted shell path from the fire direction, shell speed and construct velocity. When no path
 * can be shown, the line is hidden once; the hidden flag stops repeated hide calls.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CannonPredictor : CannonComponent
{
	public static ILocFile _locFile;

	public TrajectoryViewer trajectoryViewer;

	public bool hidden;

	public override void ComponentStart()
	{
		// Outside the game no viewer is made, so trajectoryViewer stays null and LateVisualise
		// returns at once.
		if (Get.IsInGame)
		{
			SpawnObjects();
		}
	}

	private void SpawnObjects()
	{
		CarriedObjectReference carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, new GameObject(), base.LocalPosition, base.LocalRotation));
		trajectoryViewer = carriedObjectReference.ObjectItself.AddComponent<TrajectoryViewer>();
		// The object is added at the block's local pose, then its local position and rotation are
		// reset through the reference.
		carriedObjectReference.SetLocalPosition(Vector3.zero);
		carriedObjectReference.SetLocalRotation(Quaternion.identity);
	}

	protected override int ConnectionType => 2;

	public void LateVisualise()
	{
		if (trajectoryViewer == null)
		{
			return;
		}
		// A path is drawn only when linked up, a barrel exit exists and the governing block is in
		// use. Every other case falls through to hiding.
		if (base.LinkedUp && (bool)base.Node.BarrelExit && !base.Node.GoverningBlock.notInUse)
		{
			hidden = false;
			trajectoryViewer.UpdateStatus(base.Node.GoverningBlock.GetFireDirection(), GameWorldPosition, base.Node.GoverningBlock.GetSpeed(), this.MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector);
		}
		else if (!hidden)
		{
			hidden = true;
			trajectoryViewer.HideLine();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.SchedulerRestricted.RegisterForLateUpdate(LateVisualise);
		}
		// These are separate checks, not else-if. On loss the line is hidden before the callback
		// is removed, and the null check covers the case where no viewer was spawned.
		if (change.IsLostToConstructOrConstructLost)
		{
			trajectoryViewer?.HideLine();
			this.MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(LateVisualise);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Predictor line"), _locFile.Get("SpecialDescription", "Shows where the shell will go"));
	}

	static CannonPredictor()
	{
		_locFile = Loc.GetFile("CRAM_Predictor");
	}
}
