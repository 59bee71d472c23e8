/*
 * Holds the AI state for one mainframe. This is the AiMaster that runs movement and firing, the
 * target manager, and the processing power and detection data gathered from connected blocks. The
 * constructor wires the master to the construct's nav agent and the mainframe's pack. It also
 * registers the node with the global AI list, the team protectors and the detection thread, which
 * OnNodeDestroy undoes. Before each connection scan, PriorToSendingOutFeelers resets capacities,
 * PID availability and component lists so the scan rebuilds them, and AfterSendingOutFeelers
 * finalises the collections. AiControlRoutine steps the master, and the mainframe reads processing
 * figures from here.
 */
#region

using System;
using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Pathfinding.Agents;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;

#endregion

public class AiNode : GovernedNode<AIMainframe>
{
    public static ILocFile _locFile;

    public int CardSlots;

    public float DetectionSharingMaximumRange;

    [UsedImplicitly]
    public PrioritisationParameters PrioritisationParameters = new PrioritisationParameters(9u);

    public AIAimPointSelection m_AimPointCard;

    public ISimpleSafeCollection<IDetectionComponent> DetectionComponents { get; private set; } =
        new SimpleSafeCollection<IDetectionComponent>(40, true);

    public List<DetectionMaker> DetectionMakers = new List<DetectionMaker>();

    public float CurrentSharingRange = 0f;

    /// <summary>
    /// Base processing power, restored to 2 before every scan and compared with TotalGPPNeeded.
    /// </summary>
    public float GppPower = 2f;

    public ISimpleSafeCollection<AILocalWeaponControl> LocalWeaponControls =
        new SimpleSafeCollection<AILocalWeaponControl>(20, true);

    public enumTargetPrioritisation TargetPrioritisationType { get; set; } = enumTargetPrioritisation.off;

    public enumAimpointSelection AimpointSelectionType { get; set; } = enumAimpointSelection.random;

    public AiNodeReference MultiplayerReference { get; private set; }

    public AiMaster Master { get; private set; }

    public IAiTargetManager targetManager { get; private set; }

    public float WirelessDistance { get; set; }

    static AiNode()
    {
        _locFile = Loc.GetFile("AI_Node");
    }

    public AiNode(AllConstruct C, AIMainframe B) : base(C, 1000, B)
    {
        // One manager instance is shared by targetManager and the master.
        var aiTargetManager = new AITargetManager(this);
        targetManager = aiTargetManager;
        Master = new AiMaster(new FtdAiWrapper(C.Main, this), aiTargetManager, C.Main.NavAgent, B.Pack);
        // Each of the six PID axes gets a threshold of 1; PriorToSendingOutFeelers drops each
        // level back to 0 before every scan.
        Master.Common.ForwardBackwardControl.PidAvailability.SetThreshold(1);
        Master.Common.HoverControl.PidAvailability.SetThreshold(1);
        Master.Common.StrafeControl.PidAvailability.SetThreshold(1);
        Master.Common.RollControl.PidAvailability.SetThreshold(1);
        Master.Common.PitchControl.PidAvailability.SetThreshold(1);
        Master.Common.YawControl.PidAvailability.SetThreshold(1);
        Objects.Instance.AIEntities.Add(this);
        ((IOwnerRestricted)MainConstruct.Owner).TeamProtectors.Add(this);
        // Skipped under unit testing; OnNodeDestroy checks the same flag before destroying it.
        if (!Get.IsUnitTesting)
            MakeMultiplayerReference();
        DetectionThread.Instance.AddMainframe(this);
    }

    public virtual bool HasControlOverConstructable()
    {
        return true;
    }

    public virtual bool HasControlOverConstructableWeapons()
    {
        return true;
    }

    public void ResetPrioritisationParameters()
    {
        // Replaces the parameters with a fresh set carrying the same id as the field's default.
        targetManager.SetPrioritisationParameters(new PrioritisationParameters(9u));
    }

    public void ResetAimPointParameters()
    {
        m_AimPointCard = null;
    }

    public void SetPrioritisationParameters(PrioritisationParameters p)
    {
        targetManager.SetPrioritisationParameters(p);
    }

    private void MakeMultiplayerReference()
    {
        // Instantiates a copy of the prefab, links its reference component back to this node, and
        // files its transform under "AI NetViews".
        MultiplayerReference = R_Vehicles.AiNodeMultiplayerReference.InstantiateACopy().GetComponent<AiNodeReference>();
        MultiplayerReference.Setup(this);
        TransformOrganiser.Instance.Organise(MultiplayerReference.transform, "AI NetViews");
    }

    protected override void OnNodeDestroy()
    {
        Objects.Instance.AIEntities.Remove(this);
        ((IOwnerRestricted)MainConstruct.Owner).TeamProtectors.Remove(this);
        if (!Get.IsUnitTesting && MultiplayerReference != null)
            DestroyTheMultiplayerReference();
        DetectionThread.Instance.RemoveMainframe(this);
        // Returns the detection makers to their pool and then nulls the lists and the target
        // manager, so the node cannot be used after destruction.
        DetectionThread.DetectionMakersPool.ClearOutThisList(DetectionMakers);
        DetectionMakers.TrimExcess();
        DetectionMakers = null;
        targetManager.ClearUp();
        targetManager = null;
        DetectionComponents = DetectionComponents.CleanUp();
    }

    private void DestroyTheMultiplayerReference()
    {
        UnityEngine.Object.Destroy(MultiplayerReference.gameObject);
        MultiplayerReference = null;
    }

    public void AddDetectionComponent(AiDetectionComponent newComponent)
    {
        DetectionComponents.Add(newComponent);
    }

    public override string Name => GoverningBlock.IdSet.ParseName();

    public NavAgent GetNavAgent()
    {
        return MainConstruct.NavAgent;
    }

    public virtual MainConstruct GetConstructable()
    {
        return MainConstruct;
    }

    public float GetNumberOfWeaponsOnLeft()
    {
        // The counts are returned as float.
        return ((IWeaponryRestricted)MainConstruct.Weaponry).LeftWeapons.Count;
    }

    public float GetNumberOfWeaponsOnRight()
    {
        return ((IWeaponryRestricted)MainConstruct.Weaponry).RightWeapons.Count;
    }

    public float GetNumberOfWeaponsOnForwards()
    {
        return ((IWeaponryRestricted)MainConstruct.Weaponry).ForwardWeapons.Count;
    }

    public Vector3 GetOurConstructablePosition()
    {
        return MainConstruct.SafePosition;
    }

    public Vector3 GetOurForward()
    {
        return MainConstruct.SafeForward;
    }

    public Vector3 GetOurVelocity()
    {
        return MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
    }

    public override void PriorToSendingOutFeelers()
    {
        // Each axis level restarts at 0 against the threshold of 1 set in the constructor, so the
        // scan must raise it again.
        Master.Common.ForwardBackwardControl.PidAvailability.Level = 0;
        Master.Common.HoverControl.PidAvailability.Level = 0;
        Master.Common.StrafeControl.PidAvailability.Level = 0;
        Master.Common.RollControl.PidAvailability.Level = 0;
        Master.Common.PitchControl.PidAvailability.Level = 0;
        Master.Common.YawControl.PidAvailability.Level = 0;
        // Routine availability goes back to 1 for every scan.
        Master.Pack.RoutineAvailability.Available = 1u;
        DetectionSharingMaximumRange = 0f;
        GppPower = 2f;
        WirelessDistance = 0f;
        CardSlots = 0;
        // The mainframe's tracker list is cleared too, so trackers that the scan finds are added
        // again.
        GoverningBlock.TrackerManagement.ClearTrackers();
        DetectionComponents.Clear();
        AimpointSelectionType = enumAimpointSelection.random;
        TargetPrioritisationType = enumTargetPrioritisation.off;
        ResetPrioritisationParameters();
        ResetAimPointParameters();
        Master.SimpleAIs.Clear();
        LocalWeaponControls.Clear();
    }

    public override void AfterSendingOutFeelers()
    {
        // Both collections are finalised before the base completion step runs.
        DetectionComponents.Done();
        LocalWeaponControls.Done();
        base.AfterSendingOutFeelers();
    }

    public Vector3 GetOurRight()
    {
        return MainConstruct.SafeRight;
    }

    public Quaternion GetOurRotation()
    {
        return MainConstruct.SafeRotation;
    }

    public void AiControlRoutine(ITimeStep dt)
    {
        // Nothing runs while the player overrides controls; while being tractored, the master is
        // not stepped either.
        if (MainConstruct.ControlsRestricted.IsPlayerOverridingControls())
            return;
        if (!MainConstruct.DockingRestricted.AmIBeingTractored())
            Master.RunFixedUpdate(dt.GetSectorTimeStep(new TimeAdjuster(true)));
    }

    public TargetPositionInfo GetTargetPositionInfoForEngagementTarget()
    {
        var hasManoeuvre = Master.Pack.GetSelectedManoeuvre(out var iManoeuvre);
        // Asks for velocity-based info when no manoeuvre is selected or when the selected one uses
        // velocity instead of forward.
        return targetManager.GetTargetPositionInfoForEngagementTarget(!hasManoeuvre || iManoeuvre.IsUsingVelocityInsteadOfForward);
    }

    public float WeaponGPPNeeded
    {
        get {
            var gppNeeded = 0f;
            // Sums GPPUsed over every local weapon control.
            for (var i = 0; i < LocalWeaponControls.Count; i++)
                gppNeeded += LocalWeaponControls[i].GPPUsed;
            return gppNeeded;
        }
    }

    public float TotalGPPNeeded => WeaponGPPNeeded + DetectionGPPNeeded();

    public float DetectionGPPNeeded()
    {
        var gppNeeded = 0f;
        for (var i = 0; i < DetectionComponents.Count; i++)
            if (DetectionComponents[i].NeedsPower())
                gppNeeded += DetectionComponents[i].ParametersAndMaths.ProcessingRequired;
        return gppNeeded;
    }

    public float GetProcessingFractionAvailable()
    {
        var gppNeeded = TotalGPPNeeded;
        // Zero demand returns full availability instead of dividing by zero.
        if (gppNeeded == 0f)
            return 1f;
        // For example, GppPower 2 with need 5 gives 0.4; with need 1.5 the ratio 1.33 is clamped
        // to 1.
        return Mathf.Clamp01(GppPower / gppNeeded);
    }

    public bool IsInMode(MovementType mode)
    {
        return GetMovementMode() == mode;
    }

    public MovementType GetMovementMode()
    {
        return Master.MovementType;
    }

    public bool HasMode(MovementType mode)
    {
        // AI mode needs a selected manoeuvre and at least one behaviour; Off, PlayerOrder and
        // Travel need only the manoeuvre.
        if (mode == MovementType.AI)
        {
            var hasAiManoeuvre = Master.Pack.GetSelectedManoeuvre(out _) && Master.Pack.HasABehaviour();
            return hasAiManoeuvre;
        }
        if (mode == MovementType.Off)
            return Master.Pack.GetSelectedManoeuvre(out _);
        if (mode == MovementType.PlayerOrder || mode == MovementType.Travel)
            return Master.Pack.GetSelectedManoeuvre(out _);
        // Any other movement type throws.
        throw new NotSupportedException($"We have no support for movement mode {mode}");
    }

    public bool IsInFiringMode(FiringType mode)
    {
        return GetFiringMode() == mode;
    }

    public FiringType GetFiringMode()
    {
        return Master.FiringType;
    }

    public void SyncThis(Guid typeId)
    {
        // Sends a block sync request carrying the type id as bytes, through the synchroniser of
        // the construct or subconstruct that holds the block.
        GoverningBlock.GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(
            GoverningBlock, typeId.ToByteArray());
    }

    public void AddGppToInteractionReturn(ProTip tip, int width = 500)
    {
        tip.Add(Position.FullWidth, new ProTipSegment_Text(width, _locFile.Format("Tip_TotalProcessingPower",
            "Total processing power:               <<{0}>>", GppPower)));
        var weaponGpp = WeaponGPPNeeded;
        // The weapon, detector and detection lines are omitted when their value is zero.
        if (weaponGpp > 0f)
            tip.Add(Position.FullWidth, new ProTipSegment_Text(width, _locFile.Format("Tip_WeaponGpppNeeded",
                "Weapon GPPP needed:                 <<{0}>>", WeaponGPPNeeded)));
        if (DetectionComponents.Count > 0)
            tip.Add(Position.FullWidth, new ProTipSegment_Text(width, _locFile.Format("Tip_DetectorCount",
                "Detector count:                             <<{0}>> (<<{1}>> are trackers)",
                DetectionComponents.Count, GoverningBlock.TrackerManagement.TrackerCount)));
        var detectionGpp = DetectionGPPNeeded();
        if (detectionGpp > 0f)
            tip.Add(Position.FullWidth, new ProTipSegment_Text(width, _locFile.Format("Tip_DetectionGpppNeeded",
                "Detection GPPP needed:               <<{0}>>", Rounding.R2(detectionGpp))));
        // Efficiency is the available fraction as a percentage, so 0.4 shows as 40%.
        tip.Add(Position.FullWidth, new ProTipSegment_Text(width, _locFile.Format("Tip_GpppbasedSystemEfficiency",
            "GPPP-based system efficiency:   <<{0}%>>", Rounding.R2(100f * GetProcessingFractionAvailable()))));
    }
}
