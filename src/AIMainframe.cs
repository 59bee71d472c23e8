/*
 * Acts as the construct's AI governing block, owning a settings pack, a track filter collection
 * and tracker management, and exposing the AiNode it governs through Node. When the block becomes
 * available to its construct it registers itself, its aim point and its track collection with
 * construct-level lists, and it withdraws all of them when lost. Saved data and legacy parameters
 * are read in here. An older activity value is mapped onto the master's mode after a short delay,
 * because that mapping needs Node. Status warnings, the tooltip and the secondary interaction all
 * read from or act on Node.
 */
#region

using Assets.Scripts;
using SeltaVel.Ai;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

#endregion

public class AIMainframe : Block, IGoverningBlock<AiNode>
{
    public static ILocFile _locFile;
    /// <summary>
    /// Built in BlockStart and added to or removed from the construct's aim points in StateChanged.
    /// </summary>
    private AimPoint _aimPoint;

    static AIMainframe()
    {
        _locFile = Loc.GetFile("AI_Mainframe");
    }

    public AiMasterPack Pack { get; set; } = new AiMasterPack(52612u);

    public TrackCollection TrackCollection { get; set; } = new TrackCollection(52613u);

    public AiMainframeTrackerManagement TrackerManagement { get; set; } = new AiMainframeTrackerManagement(52614u);

    public AiNode Node { get; set; }

    public INode NodeInterface => Node;

    public override void ItemSet()
    {
        base.ItemSet();
        // Gives the track collection a back-reference to this block.
        TrackCollection.Mainframe = this;
    }

    public override void BlockStart()
    {
        base.BlockStart();
        IdSet.Name.AlterDefault("Unnamed mainframe");
        LocalRotation = Quaternion.identity;
        // The aim point follows this block's position through a position return built on it.
        _aimPoint = new AimPoint(new PositionReturnBlock(this), 5f, "Mainframe");
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // A fraction below 1 means GppPower covers less than the weapon and detection processing
        // the node needs; when there is no node yet, this check is skipped.
        if (Node != null && Node.GetProcessingFractionAvailable() < 1f)
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughProcessingPower", "Not enough processing power"));
        // Availability is reset to 1 in AiNode before each connection scan; this warning fires
        // when the pack reports that availability as exceeded.
        if (Pack.RoutineAvailability.IsExceeded)
            updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughCards", "Not enough behaviour&additional CARDS."));
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Joining registers four things: the node sender, the mainframe store entry, the aim point
        // and the track filter set; the early return keeps the removal branch from running in the
        // same call.
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.AiNodes.AddSender(this);
            MainConstruct.iBlockTypeStorage.MainframeStore.Add(this);
            MainConstruct.AimPointsRestricted.AimPoints.Add(_aimPoint);
            MainConstruct.DetectionsRestricted.AddFilterSet(TrackCollection);
            return;
        }

        if (change.IsLostToConstructOrConstructLost)
        {
            // Removal reaches the node set through the typed dictionary lookup and undoes the same
            // four registrations made on joining.
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AiNodeSet>().RemoveSender(this);
            MainConstruct.iBlockTypeStorage.MainframeStore.Remove(this);
            MainConstruct.AimPointsRestricted.AimPoints.Remove(_aimPoint);
            MainConstruct.DetectionsRestricted.RemoveFilterSet(TrackCollection);
        }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Spools to this block's delimiter so the reads below start at its own section.
        v.FindDelimiterAndSpoolToIt(DelimiterType.Block);
        // The read order of bool, int and string, then optional floats, must match the order the
        // data was written in.
        Pack.AttackSalvage.Us = v.GetNextBool();
        var stateValue = (enumCommanderActivity)v.GetNextInt();
        // The migration runs 1.5 seconds later because MigrateOldState needs Node; if Node is
        // still null then, it logs once and the old state is dropped.
        CoroutineLaunch.Invoke(() => MigrateOldState(stateValue), 1.5f);
        IdSet.Name.Us = v.GetNextString();
        // Data without the three weightings has fewer than 3 elements left, so the collection
        // keeps its current weightings.
        var elementsLeft = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Block);
        if (elementsLeft >= 3)
        {
            TrackCollection.BearingWeighting.Us = v.GetNextFloat();
            TrackCollection.RangeWeighting.Us = v.GetNextFloat();
            TrackCollection.SpeedWeighting.Us = v.GetNextFloat();
        }
    }

    public override void SetParameters1(Vector4 parameters)
    {
        // Attack salvage is on only when y is exactly 0; any other value turns it off.
        Pack.AttackSalvage.Us = parameters.y == 0f;
    }

    public override void SetParameters2(Vector4 parameters)
    {
        // x is truncated to an int and cast to the activity enum, then applied after 1.75 seconds
        // so that Node can be linked first.
        CoroutineLaunch.Invoke(() => MigrateOldState((enumCommanderActivity)(int)parameters.x), 1.75f);
    }

    /// <summary>
    /// Maps off to SetOff, on to SetOn, combat to SetAutomatic, and patrol or fleetmove to
    /// SetPatrol; any other value leaves the master unchanged.
    /// </summary>
    private void MigrateOldState(enumCommanderActivity oldType)
    {
        if (Node == null)
        {
            AdvLogger.LogWarning("The AI Mainframe is not linked up so it cannot migrate the old state, yet.",
                LogOptions.LogOnlyOnce);
            return;
        }

        if (oldType == enumCommanderActivity.off)
        {
            Node.Master.SetOff();
            return;
        }

        if (oldType == enumCommanderActivity.on)
        {
            Node.Master.SetOn();
            return;
        }

        if (oldType == enumCommanderActivity.combat)
        {
            Node.Master.SetAutomatic();
            return;
        }

        if (oldType == enumCommanderActivity.patrol || oldType == enumCommanderActivity.fleetmove)
            Node.Master.SetPatrol();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "AI mainframe"),
            _locFile.Get("SpecialDescription", "The master block for all AI control of the construct"));
        // Adds the node's processing power, demand and efficiency lines.
        Node.AddGppToInteractionReturn(tip);
        // The extra line appears only when the pack has no manoeuvre selected.
        if (!Node.Master.Pack.GetSelectedManoeuvre(out _))
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_AiHasNoManoeuvreRoutine",
                    "AI has <!no manoeuvre!> routine and therefore can only control weapons and <!cannot control movement!>")),
                Position.FullWidth);
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToEdit",
            "Press <<Q>> to edit the behaviours and settings of the AI system"));
    }

    public override void Secondary(Transform T)
    {
        // Opens the AI editing UI for this block's node.
        AiUiBuilder.LaunchUi(Node, GuiActivateType.standard);
    }

    public void SetMovementMode(MovementType activity)
    {
        Node.Master.MovementType = activity;
    }

    public override void LoadWithoutState(bool isAlive, SpawnInstructions spawnInstructions)
    {
        // Only when the spawn is not keeping its state does the pack get a selected routine, AI
        // movement and automatic firing as defaults.
        if (!spawnInstructions.HasAFlagNoGarbage(SpawnInstructions.MaintainState))
        {
            Pack.EnsureSomethingSelected();
            Pack.Movement.Us = MovementType.AI;
            Pack.Firing.Us = FiringType.Automatic;
        }
    }
}
