/*
 * Draws the expected path of a shell from the linked firing piece. In game only, it spawns a
 * carried object holding a TrajectoryViewer at the block. While the block is available, a
 * late-update callback feeds the viewer the fire direction, block position, projectile speed and
 * construct velocity. When the link is lost or the firing piece goes stale, it hides the line
 * once.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AdvCannonTargetPredictor : AdvCannonComponent
{
    public static ILocFile _locFile;

    static AdvCannonTargetPredictor()
    {
        _locFile = Loc.GetFile("APS_CannonTargetPredictor");
    }

    public TrajectoryViewer trajectoryViewer;

    public bool hidden = false;

    protected override int ConnectionType { get { return AdvCannonConnectionType.ClassSpecificBlock; } }

    public override void ComponentStart()
    {
        // Outside the game no viewer is created; LateVisualiseLine then returns early, and the
        // StateChanged hide is skipped by its null check.
        if (Get.IsInGame)
        {
            SpawnObject();
        }
    }

    private void SpawnObject()
    {
        var carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(((IAlive)this), new GameObject(), LocalPosition, LocalRotation));
        trajectoryViewer = carriedObjectReference.ObjectItself.AddComponent<TrajectoryViewer>();
        carriedObjectReference.SetLocalPosition(Vector3.zero);
        carriedObjectReference.SetLocalRotation(Quaternion.identity);
    }

    private void LateVisualiseLine()
    {
        if (trajectoryViewer == null) return;
        // The line is drawn only while linked and while the firing piece has updated within the
        // last 3 seconds.
        if (LinkedUp && Node.GoverningBlock.lastUpdate.Since < 3f)
        {
            hidden = false;
            trajectoryViewer.UpdateStatus(Node.GoverningBlock.GetFireDirection(), GameWorldPosition, Node.GoverningBlock.GetSpeed(), ((IAllConstructBlock)this.MainConstruct).PartPhysicsRestricted.iVelocities.VelocityVector);
        }
        else
        {
            // The hidden flag means HideLine runs once per stale period instead of every frame;
            // drawing the line again resets it.
            if (!hidden)
            {
                hidden = true;
                trajectoryViewer.HideLine();
            }

        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.SchedulerRestricted.RegisterForLateUpdate(LateVisualiseLine);
        }

        // A separate if rather than else, so a change reporting both states both registers and
        // unregisters.
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(LateVisualiseLine);
            trajectoryViewer?.HideLine();
        }

    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Trajectory predictor", true), _locFile.Get("SpecialDescription", "Shows the expected fall of shot of the shell.", true));
    }
    public override string GetConnectionInstructions() { return _locFile.Get("Return_Connect", "Connect to an APS firing piece, gauge increaser, cooler or connector.", true); }
}
