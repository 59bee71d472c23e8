/*
 * Builds the registry of condition descriptors that an ACB can be set to, and supplies the check
 * functions those descriptors run. RecreateData clears both registries and then calls CreateNew
 * once per condition type, grouping the conditions under localised category names. Each descriptor
 * pairs a CheckFunctionDelegate with four ACB_VariableDesc objects, for the input value, the extra
 * input value, the minimum and the maximum, built from Vector4d defaults or toggle lists. When a
 * check runs it receives the ControlBlock itself. Most checks measure one value and pass it to
 * StandardCheck, which tests it against the block's MinValue and MaxValue. Some checks also write
 * state back into the block: IsTimer advances m_TimerLastTick, and the closest-boiler and
 * closest-gearbox checks store their pick in ClosestBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Core.Help;
using SeltaVel.Core.Unity;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Environments;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures;
using SeltaVel.Ui.Layouts;
using static SeltaVel.Ui.Layouts.TogglesFtD;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.Blocks.SteamEngines;


/// <summary>
/// Describes one condition type: its category, display texts, unit, check delegate and variable
/// layout. Instances are made only through the static CreateNew overloads, because the constructor
/// is private.
/// </summary>
public class ACB_ConditionDesc : ACB_DataDesc<ACB_ConditionDesc, ACB_ConditionsCategory>
{
	/// <summary>
	/// Localisation file for the control block texts. RecreateData reads the category names from
	/// it, with an English fallback for each key.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// The static constructor runs before the first use of the type, so _locFile is already loaded
	/// when RecreateData first asks it for category names.
	/// </summary>
	static ACB_ConditionDesc()
	{
		_locFile = Loc.GetFile("ControlBlock");
	}


    /// <summary>
    /// The condition type triggered by interacting with the block (Q) outside build mode.
    /// </summary>
    public const int CONDITION_USER_ACTIVATED = (int)ACB_ConditionType.OnPressQ;

    /// <summary>
    /// Signature of every condition check. It returns true when the condition holds for the given
    /// block. Because it receives the block itself, a check can read ConditionValue, MinValue and
    /// MaxValue and can also update fields on the block, as IsTimer and the closest-block checks
    /// do.
    /// </summary>
    public delegate bool CheckFunctionDelegate(ControlBlock TheACB);

    /// <summary>
    /// The constructor overwrites this value. It becomes true only when the description text
    /// contains the "[inverted?" placeholder.
    /// </summary>
    public readonly bool IsCanBeInverted = false;

	/// <summary>
	/// Layout of the block's main input, which checks read as ConditionValue. When toggles are
	/// supplied, each toggle's integer id becomes that value, for example a direction code, a
	/// missile filter or a wireless channel. Otherwise it is a number limited to the x..y span of
	/// the Vector4d, with z as the default.
	/// </summary>
	public readonly ACB_VariableDesc ConditionVariableDesc;

	/// <summary>
	/// Layout of the second input, which checks read as ExtraConditionValue. In this file only the
	/// detection signature condition supplies toggles for it, and there its value selects the
	/// sensor band.
	/// </summary>
	public readonly ACB_VariableDesc ExtraConditionVariableDesc;

	/// <summary>
	/// Layout of the lower limit, which checks read as MinValue. Range checks apply it only while
	/// the configuration's MinVariable reports IsValid.
	/// </summary>
	public readonly ACB_VariableDesc MinVariableDesc;

	/// <summary>
	/// Layout of the upper limit, which checks read as MaxValue. Range checks apply it only while
	/// the configuration's MaxVariable reports IsValid.
	/// </summary>
	public readonly ACB_VariableDesc MaxVariableDesc;

	/// <summary>
	/// Stays null for the condition types registered with a null check: None, Interaction, Start,
	/// Loaded or built and ACB taking damage.
	/// </summary>
	public readonly CheckFunctionDelegate CheckFunction = null;

    /// <summary>
    /// Bounds test shared by almost every check. Each limit applies only while its variable is
    /// valid, and both limits are inclusive. With min 10 and max 20 both enabled, a value of 10 or
    /// 20 passes and 25 fails. With only the max enabled, -1000 passes. With neither enabled, every
    /// value passes.
    /// </summary>
    public static bool StandardCheck(ControlBlock TheACB, double TheValue)
    {
        // The test is strictly less-than, so a value equal to MinValue is accepted. The MaxValue
        // test below works the same way.
        if (TheACB.TheConditionConfiguration.MinVariable.IsValid && TheValue < TheACB.MinValue)
        {
            return false;
        }
        if (TheACB.TheConditionConfiguration.MaxVariable.IsValid && TheValue > TheACB.MaxValue)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Picks the subconstruct whose spawn position is nearest to the block, measured as grid
    /// Manhattan distance. An offset of (3, -4, 1) scores 3 + 4 + 1 = 8. The search covers the
    /// subconstruct list of whatever construct or subconstruct holds the block. On a tie the
    /// earlier entry is kept, and the result is null when the list is empty.
    /// </summary>
    public static SubConstruct GetClosestSC(Block TheBlock)
    {
        SubConstruct result = null;
        // Starting at int.MaxValue lets the first subconstruct in the list win the first
        // comparison.
        int bestDistance = int.MaxValue;
        foreach (SubConstruct subConstruct in TheBlock.GetConstructableOrSubConstructable().AllBasicsRestricted.SubConstructList)
        {
            Vector3i offset = subConstruct.SpawnedLocalPosition - TheBlock.LocalPosition;
            int distance = Math.Abs(offset.x) + Math.Abs(offset.y) + Math.Abs(offset.z);
            if (distance < bestDistance)
            {
                result = subConstruct;
                bestDistance = distance;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true once per ConditionValue seconds, which the registration limits to 0.1..120 with
    /// a default of 1. The stored tick moves forward by exactly one interval on each firing, not to
    /// the current time. If several intervals have passed, the check therefore fires on successive
    /// calls until it has caught up. With an interval of 2, a stored tick of 10 and a current time
    /// of 15.5, the first call returns true and stores 12, the second returns true and stores 14,
    /// and the third returns false because only 1.5 seconds remain.
    /// </summary>
    public static bool IsTimer(ControlBlock TheACB)
    {
        // While the configuration reports that it is not yet initialised, the tick is set to the
        // current time, so the first interval is counted from that call.
        if (!TheACB.TheConditionConfiguration.IsAlreadyInitialized)
        {
            TheACB.m_TimerLastTick = Time.time;
        }
        if (Time.time - TheACB.m_TimerLastTick >= TheACB.ConditionValue)
        {
            // Adding the interval to the previous tick, rather than storing Time.time, keeps the
            // firing times on a fixed grid even when the check is called late.
            TheACB.m_TimerLastTick = TheACB.m_TimerLastTick + (float)TheACB.ConditionValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any LaserWarner on the vehicle has warned within the last ConditionValue seconds,
    /// which the registration limits to 1..100 with a default of 10. Warnable objects of other
    /// types are skipped. The result is false if the vehicle's warning manager is not a
    /// ConstructableWarningManager.
    /// </summary>
    public static bool IsLaserAttack(ControlBlock TheACB)
    {
        ConstructableWarningManager constructableWarningManager = TheACB.MainConstruct.WarningsRestricted as ConstructableWarningManager;
        if (constructableWarningManager != null)
        {
            foreach (IWarnableBlock warnableBlock in constructableWarningManager.Objects)
            {
                LaserWarner laserWarner = warnableBlock as LaserWarner;
                if (null != laserWarner)
                {
                    if (laserWarner.LastWarningTime.Since < (double)TheACB.ConditionValue)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Casts a ray along the ACB's forward direction. The ray starts MinValue metres ahead of the
    /// block and runs for MaxValue - MinValue metres, so min 10 and max 250 give a 240 m ray
    /// starting 10 m out. MinValue and MaxValue are used here even when their variables are not
    /// valid.
    /// </summary>
    public static bool IsSomethingInFront(ControlBlock TheACB)
    {
        Vector3 origin = TheACB.GameWorldPosition;
        origin += TheACB.GameWorldForwards * (float)TheACB.MinValue;
        // Setup has to come before the cast on the next line, because the caster writes its
        // results into OurReturn.
        TheACB.OurReturn.Setup(origin, TheACB.GameWorldForwards, (float)TheACB.MaxValue - (float)TheACB.MinValue, 1, false);
        // Tests the ray against every constructable in StaticConstructablesManager.
        TheACB.OurCaster.AllConstructs(StaticConstructablesManager.constructables, null);
        if (TheACB.OurReturn.HitSomething)
        {
            // FinishedWithForNow is called on both paths, before this early return and before the
            // fallback raycast, so OurReturn is released whatever the outcome.
            TheACB.OurReturn.FinishedWithForNow();
            return true;
        }
        TheACB.OurReturn.FinishedWithForNow();
        RaycastHit raycastHit;
        // If no construct was hit, the check falls back to a Unity physics raycast over the same
        // segment. It counts any collider on the layers in the noShieldNoSmoke mask.
        return Physics.Raycast(origin, TheACB.GameWorldForwards, out raycastHit, (float)TheACB.MaxValue - (float)TheACB.MinValue, (int)LayerMasks.noShieldNoSmoke);
    }

    /// <summary>
    /// True if any target in any AI node's prioritised list lies at a bearing within the limits.
    /// The bearing is the yaw of the direction from the vehicle's centre of mass to the target's
    /// reported position, minus the vehicle's own yaw, passed through FixRot180To180. A target is
    /// compared against limits registered in -180..180, with defaults of -20 and 20.
    /// </summary>
    public static bool IsEnemyBearing(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    float value = TheACB.MainConstruct.Yaw;
                    // The z component of GetRollPitchYaw is taken as the yaw of that direction.
                    // The vector starts at the vehicle's GCOM, not at the ACB's position.
                    value = Angles.GetRollPitchYaw((targetObject.GetTargetCom() - TheACB.MainConstruct.PartPhysicsRestricted.TotalMassInterface.GCOM).normalized, Quaternion.identity).z - value;
                    value = Angles.FixRot180To180(value);
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True if any non-null prioritised target has a velocity magnitude within the limits. As in
    /// the other enemy scans, a target that appears in several AI nodes is tested once per node.
    /// </summary>
    public static bool IsEnemySpeed(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    float value = targetObject.GetTargetVelocity().magnitude;
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Health is the target's fraction of alive blocks, including its subconstructables, scaled to
    /// a percentage. A target at 0.75 is compared as 75.
    /// </summary>
    public static bool IsEnemyHealth(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    // A target whose C is not an IMainConstructBlock has no health to read, so it
                    // is skipped and the scan moves on to the next target.
                    IMainConstructBlock mainConstructBlock = targetObject.C as IMainConstructBlock;
                    if (mainConstructBlock == null)
                    {
                        continue;
                    }
                    float value = mainConstructBlock.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100f;
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares each target's MaxPower against the limits. Targets that are not main constructs are
    /// skipped.
    /// </summary>
    public static bool IsEnemyPower(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    IMainConstructBlock mainConstructBlock = targetObject.C as IMainConstructBlock;
                    if (mainConstructBlock == null)
                    {
                        continue;
                    }
                    float value = mainConstructBlock.PowerUsageCreationAndFuelRestricted.MaxPower;
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares each target's alive-block volume, including its subconstructables, against the
    /// limits.
    /// </summary>
    public static bool IsEnemyVolume(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    IMainConstructBlock mainConstructBlock = targetObject.C as IMainConstructBlock;
                    if (mainConstructBlock == null)
                    {
                        continue;
                    }
                    float value = mainConstructBlock.AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable();
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares squared distances so that no square root is needed. With min 100 and max 3000 the
    /// bounds become 10,000 and 9,000,000, so a target 2000 m away (4,000,000) passes. The distance
    /// is measured from the ACB's own world position. The first target that passes both enabled
    /// bounds returns true.
    /// </summary>
    public static bool IsEnemyInRange(ControlBlock TheACB)
    {
        double minSqr = TheACB.MinValue * TheACB.MinValue;
        double maxSqr = TheACB.MaxValue * TheACB.MaxValue;
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    float value = Vector3.SqrMagnitude(targetObject.GetTargetCom() - TheACB.GameWorldPosition);
                    if (TheACB.TheConditionConfiguration.MinVariable.IsValid && (double)value < minSqr)
                    {
                        continue;
                    }
                    if (TheACB.TheConditionConfiguration.MaxVariable.IsValid && (double)value > maxSqr)
                    {
                        continue;
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Altitude is the world y of the target's reported centre of mass. The check is true for the
    /// first target inside the limits.
    /// </summary>
    public static bool IsEnemyAltitude(ControlBlock TheACB)
    {
        foreach (AiNode aiNode in TheACB.MainConstruct.NodeSetsRestricted.AiNodes.Nodes)
        {
            foreach (TargetObject targetObject in aiNode.targetManager.GetPrioritisedTargetList())
            {
                if (!targetObject.IsNull())
                {
                    float value = targetObject.GetTargetCom().y;
                    if (StandardCheck(TheACB, value))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the mainframe whose targets can be read on a wireless channel. The mainframe has to
    /// govern a linked receiver on that channel and also a linked transmitter on the same channel.
    /// The first transmitter in store order whose mainframe is also in the receiver set wins. The
    /// result is null when no mainframe meets both conditions.
    /// </summary>
    public static AIMainframe GetMainframe(IMainConstructBlock TheMainConstruct, int Channel)
    {
        HashSet<AIMainframe> receivingMainframes = new HashSet<AIMainframe>();
        // First pass: collect the mainframes of every linked receiver on the channel that has a
        // governing block. The HashSet absorbs duplicates when one mainframe has several
        // receivers.
        foreach (AIWirelessReciever aiwirelessReciever in TheMainConstruct.iBlockTypeStorage.AiWirelessReceiverStore.Blocks)
        {
            if (aiwirelessReciever.LinkedUp && null != aiwirelessReciever.Node.GoverningBlock && Channel == aiwirelessReciever.Data.Channel)
            {
                receivingMainframes.Add(aiwirelessReciever.Node.GoverningBlock);
            }
        }
        // Second pass: accept a transmitter only if its mainframe is also in the receiver set. The
        // two passes are what require a matched transmitter and receiver.
        foreach (AIWirelessTransmitter aiwirelessTransmitter in TheMainConstruct.iBlockTypeStorage.AiWirelessTransmitterStore.Blocks)
        {
            if (aiwirelessTransmitter.LinkedUp && null != aiwirelessTransmitter.Node.GoverningBlock && Channel == aiwirelessTransmitter.Data.Channel && receivingMainframes.Contains(aiwirelessTransmitter.Node.GoverningBlock))
            {
                return aiwirelessTransmitter.Node.GoverningBlock;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the primary target of the mainframe found for the channel, or null when there is no
    /// such mainframe or it has no node. The caller still has to test IsNull on a non-null result.
    /// </summary>
    public static TargetObject GetTargetedEnemy(IMainConstructBlock TheMainConstruct, int Channel)
    {
        AIMainframe mainframe = GetMainframe(TheMainConstruct, Channel);
        if (null == mainframe || mainframe.Node == null)
        {
            return null;
        }
        AiNode node = mainframe.Node;
        return node.targetManager.GetPrimaryTarget();
    }

    /// <summary>
    /// The targeted-enemy checks read the channel from ConditionValue, truncated to int. The
    /// channel toggles store 1..WirelessChannelCount. The bearing is computed as in IsEnemyBearing,
    /// but only for the single primary target.
    /// </summary>
    public static bool IsTargetedEnemyBearing(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            float value = TheACB.MainConstruct.Yaw;
            value = Angles.GetRollPitchYaw((targetedEnemy.GetTargetCom() - TheACB.MainConstruct.PartPhysicsRestricted.TotalMassInterface.GCOM).normalized, Quaternion.identity).z - value;
            value = Angles.FixRot180To180(value);
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Speed of the channel's primary target, compared against the limits. The result is false when
    /// no target can be read.
    /// </summary>
    public static bool IsTargetedEnemySpeed(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            float value = targetedEnemy.GetTargetVelocity().magnitude;
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Health percentage of the channel's primary target. Unlike the scanning version, a target
    /// that is not a main construct gives false at once, because there is no other target to try.
    /// </summary>
    public static bool IsTargetedEnemyHealth(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            IMainConstructBlock mainConstructBlock = targetedEnemy.C as IMainConstructBlock;
            if (mainConstructBlock == null)
            {
                return false;
            }
            float value = mainConstructBlock.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100f;
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// MaxPower of the channel's primary target, compared against the limits. The result is false
    /// when there is no target or the target is not a main construct.
    /// </summary>
    public static bool IsTargetedEnemyPower(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            IMainConstructBlock mainConstructBlock = targetedEnemy.C as IMainConstructBlock;
            if (mainConstructBlock == null)
            {
                return false;
            }
            float value = mainConstructBlock.PowerUsageCreationAndFuelRestricted.MaxPower;
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Alive-block volume of the channel's primary target, including its subconstructables,
    /// compared against the limits.
    /// </summary>
    public static bool IsTargetedEnemyVolume(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            IMainConstructBlock mainConstructBlock = targetedEnemy.C as IMainConstructBlock;
            if (mainConstructBlock == null)
            {
                return false;
            }
            float value = mainConstructBlock.AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable();
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Squared-distance range test on the channel's primary target, the same as IsEnemyInRange.
    /// Each enabled bound that fails returns false directly. The squared bounds are computed before
    /// the null test, but they are only used once a target exists.
    /// </summary>
    public static bool IsTargetedEnemyInRange(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        double minSqr = TheACB.MinValue * TheACB.MinValue;
        double maxSqr = TheACB.MaxValue * TheACB.MaxValue;
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            float value = Vector3.SqrMagnitude(targetedEnemy.GetTargetCom() - TheACB.GameWorldPosition);
            if (TheACB.TheConditionConfiguration.MinVariable.IsValid && (double)value < minSqr)
            {
                return false;
            }
            if (TheACB.TheConditionConfiguration.MaxVariable.IsValid && (double)value > maxSqr)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// World altitude of the channel's primary target's reported centre of mass, compared against
    /// the limits.
    /// </summary>
    public static bool IsTargetedEnemyAltitude(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy != null && !targetedEnemy.IsNull())
        {
            float value = targetedEnemy.GetTargetCom().y;
            if (StandardCheck(TheACB, value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Detection error is the distance between the target's true centre of mass and the position
    /// the target manager reports for it. A perfect track gives 0. The registration limits both
    /// bounds to 10..200.
    /// </summary>
    public static bool IsTargetedEnemyDetectionError(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy == null || targetedEnemy.IsNull())
        {
            return false;
        }
        float value = Vector3.Distance(targetedEnemy.C.CentreOfMass, targetedEnemy.GetTargetCom());
        return StandardCheck(TheACB, value);
    }

    /// <summary>
    /// Measures a sensor signature of the channel's primary target, taken along the direction and
    /// distance from the ACB to the target's reported position. ExtraConditionValue, whose toggles
    /// store 0..6, is cast to DetectionSignatureType to pick the band. The R50 field of that band's
    /// assessment is the value passed to StandardCheck.
    /// </summary>
    public static bool IsTargetedEnemyDetectionSignature(ControlBlock TheACB)
    {
        TargetObject targetedEnemy = GetTargetedEnemy(TheACB.MainConstruct, (int)TheACB.ConditionValue);
        if (targetedEnemy == null || targetedEnemy.IsNull())
        {
            return false;
        }
        Vector3 toTarget = targetedEnemy.GetTargetCom() - TheACB.GameWorldPosition;
        Vector3 normalized = toTarget.normalized;
        float magnitude = toTarget.magnitude;
        // If the cast matches none of the cases, value stays 0 and that 0 is what gets compared.
        float value = 0f;
        switch ((DetectionSignatureType)(int)TheACB.ExtraConditionValue)
        {
        case DetectionSignatureType.Heat:
            value = targetedEnemy.C.AssessIrBand(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Visible:
            value = targetedEnemy.C.AssessVisibleBand(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Radar:
            value = targetedEnemy.C.AssessActiveRadar(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Passive_Radar:
            value = targetedEnemy.C.AssessPassiveRadar(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Sonar:
            value = targetedEnemy.C.AssessActiveSonar(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Passive_Sonar:
            value = targetedEnemy.C.AssessPassiveSonar(normalized, magnitude, 1f).R50;
            break;
        case DetectionSignatureType.Wireless_Snoop:
            value = targetedEnemy.C.AssessWirelessSnooping(normalized, magnitude, 1f).R50;
            break;
        }
        return StandardCheck(TheACB, value);
    }

    /// <summary>
    /// Scans the vehicle's projectile warnings for valid missile-type projectiles. The first one
    /// that passes the depth filter and the squared-range bounds returns true. The range is
    /// measured from the ACB to the projectile's SafePosition.
    /// </summary>
    public static bool IsHostileMissile(ControlBlock TheACB)
    {
        double minSqr = TheACB.MinValue * TheACB.MinValue;
        double maxSqr = TheACB.MaxValue * TheACB.MaxValue;
        for (int i = 0; i < TheACB.MainConstruct.MWM.Warnings.Count; i++)
        {
            MissileWarning missileWarning = TheACB.MainConstruct.MWM.Warnings[i];
            if (missileWarning != null && missileWarning.IsValid && enumProjectileType.missile == missileWarning.P.ProjectileType)
            {
                // The missile toggles store 0, 1 and 2. Value 1 skips projectiles whose followed
                // position is below y = 0, and value 2 skips those above it. Value 0 skips
                // neither, so both count. A projectile at y = -5 is therefore ignored under
                // setting 1 and accepted under 2. The exact comparison works because
                // ConditionValue holds the integer toggle id.
                if (1.0 == TheACB.ConditionValue && ((IProjectileFollow)missileWarning.P).Position.y < 0f)
                {
                    continue;
                }
                if (2.0 == TheACB.ConditionValue && ((IProjectileFollow)missileWarning.P).Position.y > 0f)
                {
                    continue;
                }
                float value = Vector3.SqrMagnitude(missileWarning.P.SafePosition - TheACB.GameWorldPosition);
                if (TheACB.TheConditionConfiguration.MinVariable.IsValid && (double)value < minSqr)
                {
                    continue;
                }
                if (TheACB.TheConditionConfiguration.MaxVariable.IsValid && (double)value > maxSqr)
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same squared-range scan as IsHostileMissile, but it accepts only CRAM projectiles and has no
    /// depth filter.
    /// </summary>
    public static bool IsHostileCram(ControlBlock TheACB)
    {
        double minSqr = TheACB.MinValue * TheACB.MinValue;
        double maxSqr = TheACB.MaxValue * TheACB.MaxValue;
        foreach (MissileWarning missileWarning in TheACB.MainConstruct.MWM.Warnings)
        {
            if (missileWarning != null && missileWarning.IsValid && enumProjectileType.cram == missileWarning.P.ProjectileType)
            {
                float value = Vector3.SqrMagnitude(missileWarning.P.SafePosition - TheACB.GameWorldPosition);
                if (TheACB.TheConditionConfiguration.MinVariable.IsValid && (double)value < minSqr)
                {
                    continue;
                }
                if (TheACB.TheConditionConfiguration.MaxVariable.IsValid && (double)value > maxSqr)
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ConditionValue holds a Depreciated.ControlType code taken from the yaw toggles. Left reads
    /// the YawLeft input and right reads YawRight. Any other value, including -1 for "none", is true
    /// only when neither input is positive.
    /// </summary>
    public static bool GetYawControl(ControlBlock TheACB)
    {
        switch ((Depreciated.ControlType)(int)TheACB.ConditionValue)
        {
        case Depreciated.ControlType.Left:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.YawLeft) > 0f;
        case Depreciated.ControlType.Right:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.YawRight) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.YawLeft) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.YawRight) <= 0f;
        }
    }

    /// <summary>
    /// Uses the same scheme as GetYawControl. The roll toggles store 2 and 3, which are cast to
    /// Depreciated.ControlType. Any value that matches neither case, including -1, is true only
    /// when neither roll input is positive.
    /// </summary>
    public static bool GetRollControl(ControlBlock TheACB)
    {
        switch ((Depreciated.ControlType)(int)TheACB.ConditionValue)
        {
        case Depreciated.ControlType.RollLeft:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.RollLeft) > 0f;
        case Depreciated.ControlType.RollRight:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.RollRight) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.RollLeft) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.RollRight) <= 0f;
        }
    }

    /// <summary>
    /// Unlike yaw, roll and pitch, this casts ConditionValue to ControlType, not to
    /// Depreciated.ControlType. The strafe toggles store 3 for left and 2 for right. Other values,
    /// including -1, are true only when neither strafe input is positive.
    /// </summary>
    public static bool GetStrafeControl(ControlBlock TheACB)
    {
        switch ((ControlType)(int)TheACB.ConditionValue)
        {
        case ControlType.StrafeLeft:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.StrafeLeft) > 0f;
        case ControlType.StrafeRight:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.StrafeRight) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.StrafeLeft) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.StrafeRight) <= 0f;
        }
    }

    /// <summary>
    /// Casts to ControlType as well. The hover toggles store 4 and 5. Other values, including -1,
    /// are true only when neither hover input is positive.
    /// </summary>
    public static bool GetHoverControl(ControlBlock TheACB)
    {
        switch ((ControlType)(int)TheACB.ConditionValue)
        {
        case ControlType.HoverSubs:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.HoverSubs) > 0f;
        case ControlType.HoverRise:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.HoverRise) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.HoverSubs) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.HoverRise) <= 0f;
        }
    }

    /// <summary>
    /// Rounds ConditionValue to an integer. Values 0 to 4 select misc inputs A to E, and each is
    /// true when that input is positive. The "none" toggle's -1, and any other value, is true only
    /// when none of the five misc inputs is positive.
    /// </summary>
    public static bool GetMiscControl(ControlBlock TheACB)
    {
        switch (Rounding.DoubleToInt(TheACB.ConditionValue))
        {
        case 0:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscA) > 0f;
        case 1:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscB) > 0f;
        case 2:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscC) > 0f;
        case 3:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscD) > 0f;
        case 4:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscE) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscA) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscB) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscC) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscD) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.MiscE) <= 0f;
        }
    }

    /// <summary>
    /// Casts to Depreciated.ControlType. The pitch toggles store 4 and 5. Other values, including
    /// -1, are true only when neither pitch input is positive.
    /// </summary>
    public static bool GetPitchControl(ControlBlock TheACB)
    {
        switch ((Depreciated.ControlType)(int)TheACB.ConditionValue)
        {
        case Depreciated.ControlType.Up:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.PitchUp) > 0f;
        case Depreciated.ControlType.Down:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.PitchDown) > 0f;
        default:
            return TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.PitchUp) <= 0f && TheACB.MainConstruct.ControlsRestricted.Last.GetInput(ControlType.PitchDown) <= 0f;
        }
    }

    /// <summary>
    /// Combines five drive axes. The propulsion toggles store 6 and 7. For Increase, IncreaseSpeed,
    /// PropellorForward and Thrust count when positive, while PropellorThrustIncrease and Forward
    /// count when negative. Decrease reverses every sign. The default case needs all five inputs to
    /// be exactly zero, where the other control checks use &lt;= 0.
    /// </summary>
    public static bool GetPropulsionControl(ControlBlock TheACB)
    {
        Depreciated.ControlType controlType = (Depreciated.ControlType)(int)TheACB.ConditionValue;
        // Reads the last control inputs once and reuses them for every axis in the switch below.
        ControlInputs last = TheACB.MainConstruct.ControlsRestricted.Last;
        switch (controlType)
        {
        case Depreciated.ControlType.Increase:
            return last.GetInput(ControlType.IncreaseSpeed) > 0f || last.GetInput(ControlType.PropellorForward) > 0f || last.GetInput(ControlType.Thrust) > 0f || last.GetInput(ControlType.PropellorThrustIncrease) < 0f || last.GetInput(ControlType.Forward) < 0.0;
        case Depreciated.ControlType.Decrease:
            return last.GetInput(ControlType.IncreaseSpeed) < 0f || last.GetInput(ControlType.PropellorThrustIncrease) > 0f || last.GetInput(ControlType.Forward) > 0.0 || last.GetInput(ControlType.PropellorForward) < 0f || last.GetInput(ControlType.Thrust) < 0f;
        default:
            return last.GetInput(ControlType.IncreaseSpeed) == 0f && last.GetInput(ControlType.PropellorForward) == 0f && last.GetInput(ControlType.Thrust) == 0f && last.GetInput(ControlType.PropellorThrustIncrease) == 0f && last.GetInput(ControlType.Forward) == 0.0;
        }
    }

    /// <summary>
    /// Finds the alive boiler controller nearest the ACB, comparing integer squared grid distances.
    /// Only boilers on the same construct or subconstruct as the ACB are considered. The nearest
    /// one is stored in ClosestBlock and its pressure is compared against the limits, which the
    /// registration sets to 0..10. If no boiler qualifies, ClosestBlock keeps whatever it held
    /// before this call.
    /// </summary>
    public static bool PressureClosestBoiler(ControlBlock TheACB)
    {
        int bestSqrDistance = int.MaxValue;
        IAllConstructBlock constructableOrSubConstructable = TheACB.GetConstructableOrSubConstructable();
        foreach (SteamBoilerController steamBoilerController in TheACB.MainConstruct.iBlockTypeStorage.SteamBoilerControllerStore.Blocks)
        {
            if (steamBoilerController.IsAlive && steamBoilerController.GetConstructableOrSubConstructable() == constructableOrSubConstructable)
            {
                int sqrMagnitude = (steamBoilerController.LocalPosition - TheACB.LocalPosition).sqrMagnitude;
                if (sqrMagnitude < bestSqrDistance)
                {
                    TheACB.ClosestBlock = steamBoilerController;
                    bestSqrDistance = sqrMagnitude;
                }
            }
        }
        SteamBoilerController closestBoiler = TheACB.ClosestBlock as SteamBoilerController;
        if (null == closestBoiler)
        {
            // When ClosestBlock does not hold a boiler controller, it is cleared and the condition
            // is false.
            TheACB.ClosestBlock = null;
            return false;
        }
        return StandardCheck(TheACB, closestBoiler.Node.StorageModule.Pressure);
    }

    /// <summary>
    /// Searches the alive steam crank governors on the ACB's own construct or subconstruct and
    /// stores the nearest in ClosestBlock. The result is used only if that block is a
    /// SteamCrankGearbox; otherwise ClosestBlock is cleared and the check returns false. Rotation
    /// in Hz is multiplied by 60 to give RPM, so 2.5 Hz is compared as 150.
    /// </summary>
    public static bool ClosestGearboxRPM(ControlBlock TheACB)
    {
        int bestSqrDistance = int.MaxValue;
        IAllConstructBlock constructableOrSubConstructable = TheACB.GetConstructableOrSubConstructable();
        foreach (ISteamCrankGovernor steamCrankGovernor in TheACB.MainConstruct.NodeSetsRestricted.SteamCrankNodes.ImportantBlocks)
        {
            if (((IAlive)steamCrankGovernor).IsAlive && ((IBlock)steamCrankGovernor).GetConstructableOrSubConstructable() == constructableOrSubConstructable)
            {
                int sqrMagnitude = (((IBlock)steamCrankGovernor).LocalPosition - TheACB.LocalPosition).sqrMagnitude;
                if (sqrMagnitude < bestSqrDistance)
                {
                    TheACB.ClosestBlock = (steamCrankGovernor as Block);
                    bestSqrDistance = sqrMagnitude;
                }
            }
        }
        SteamCrankGearbox steamCrankGearbox = TheACB.ClosestBlock as SteamCrankGearbox;
        if (null == steamCrankGearbox)
        {
            TheACB.ClosestBlock = null;
            return false;
        }
        return StandardCheck(TheACB, steamCrankGearbox.Node.CurrentRotationHz * 60f);
    }

    /// <summary>
    /// Takes the highest rotation among nodes governed by an alive gearbox. Nodes at 1.5 and 3 Hz
    /// give 3 Hz, compared as 180 RPM. Because the maximum starts at 0, a vehicle with no gearbox,
    /// or with only negative rotations, is compared as 0 RPM.
    /// </summary>
    public static bool HighestGearboxRPM(ControlBlock TheACB)
    {
        float highestHz = 0f;
        List<SteamCrankNode> nodes = TheACB.MainConstruct.NodeSetsRestricted.SteamCrankNodes.Nodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            SteamCrankNode steamCrankNode = nodes[i];
            SteamCrankGearbox steamCrankGearbox = steamCrankNode.GoverningBlock as SteamCrankGearbox;
            if (!(steamCrankGearbox == null) && steamCrankGearbox.IsAlive && highestHz < steamCrankNode.CurrentRotationHz)
            {
                highestHz = steamCrankNode.CurrentRotationHz;
            }
        }
        return StandardCheck(TheACB, highestHz * 60f);
    }

    /// <summary>
    /// Health percentage of the nearest subconstruct, counting only its own alive blocks. When
    /// there is no subconstruct, 0 is compared instead. That fails whenever an enabled minimum is
    /// above 0, and passes when the minimum is off.
    /// </summary>
    public static bool ClosestSubconstructHealth(ControlBlock TheACB)
    {
        SubConstruct closestSC = GetClosestSC(TheACB);
        if (closestSC == null)
        {
            return StandardCheck(TheACB, 0.0);
        }
        return StandardCheck(TheACB, closestSC.AllBasicsRestricted.GetFractionAliveBlocks() * 100f);
    }

    /// <summary>
    /// Rebuilds every condition descriptor. Both registries are cleared first, so calling this
    /// again does not leave duplicates. The order of the CreateNew calls decides which category
    /// each descriptor joins, because category is reassigned before each group. The last step
    /// compares the number of registered descriptors with the number of ACB_ConditionType names.
    /// </summary>
    public static void RecreateData()
    {
        ACB_Category<ACB_ConditionsCategory>.ClearAll();
        ACB_DataDesc<ACB_ConditionDesc, ACB_ConditionsCategory>.ClearAll();
        string category = _locFile.Get("Misc_ConditionCategory", "Misc", true);
        // These five event-style conditions pass a null check delegate. They use the overload
        // without ranges, so all four variables get the open defaults.
        CreateNew(ACB_ConditionType.ConditionNone, category, "None", "Never triggers itself- a slave to neighbouring ACBs.", PhysicUnits.None, null, "Never trigger unless manually told to by clicking the test button. This will also turn the ACB into a 'slave action' ACB that can be fired by any neighbouring ACB that has a valid condition and triggers. This will allow you to fire multiple actions at once.");
        CreateNew(ACB_ConditionType.OnPressQ, category, "Interaction", "when interacted outside of build mode", PhysicUnits.None, null, "Triggers when interacted (press <<Q>> by default when looking at the block) outside of build mode.");
        CreateNew(ACB_ConditionType.OnStart, category, "Start", "at start", PhysicUnits.None, null, "Triggers when the vehicle is loaded or 'put into play'.");
        CreateNew(ACB_ConditionType.OnLoadedOrBuilt, category, "Loaded or built", "when loaded or built", PhysicUnits.None, null, "Triggers when the vehicle is loaded, 'put into play' or built.");
        CreateNew(ACB_ConditionType.ACBTakingDamage, category, "ACB taking damage", "on ACB taking damage", PhysicUnits.None, null, "Trigger when the ACB takes damage.");
        // The single Vector4d is the input layout: limits 0.1..120 seconds, default 1, and 1 as
        // the integer fourth field.
        CreateNew(ACB_ConditionType.Timer, category, "Timer", "every [input]", PhysicUnits.Seconds, new CheckFunctionDelegate(IsTimer), new Vector4d(0.10000000149011612, 120.0, 1.0, 1.0), "Trigger every X seconds");
        // Both vectors go to the min and max variables. With the defaults of 0 and 10, the ray
        // runs 10 m straight out from the ACB.
        CreateNew(ACB_ConditionType.ObjectPresence, category, "Object presence", "if [inverted?no:an] object is within [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsSomethingInFront), new Vector4d(0.0, 250.0, 0.0, 1.0), new Vector4d(0.0, 250.0, 10.0, 1.0), "Trigger when any object (i.e. another vehicle, a player, a block) is within a certain distance in front of the ACB");
        CreateNew(ACB_ConditionType.TimeOfDay, category, "Time of day", "if the current hour is [inverted?not:] within [[min]..[max]]", PhysicUnits.Hours, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, FtdEnvironmentManager.Instance.TimeOfDay), new Vector4d(0.0, 24.0, 6.0, 1.0), new Vector4d(0.0, 24.0, 20.0, 1.0), "Trigger when the time of day (24 hour clock) is within a certain range");
        // Only the boolean result of AmIInResourceZone is used; the zone it returns through the
        // out parameter is discarded.
        CreateNew(ACB_ConditionType.WithinResourceZone, category, "Within resource zone", "if [inverted?not:] in a resource zone", PhysicUnits.None, (ControlBlock TheACB) =>
        {
            IResourceZone resourceZone;
            return StaticResourceZoneHelper.AmIInResourceZone(TheACB.GameWorldPosition, out resourceZone, false);
        }, "Trigger when the ACB is within the bounds of a Resource Zone.");
        category = _locFile.Get("VehicleStats_ConditionCategory", "Vehicle stats", true);
        // Health includes subconstructables, unlike ClosestSubconstructHealth, and is scaled to a
        // percentage.
        CreateNew(ACB_ConditionType.VehicleHealth, category, "Health", "if vehicle health is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when the vehicle health (as a percentage) is within certain limits.");
        CreateNew(ACB_ConditionType.ClosestSubconstructHealth, category, "Closest subconstruct health", "if closest subconstruct health is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, new CheckFunctionDelegate(ClosestSubconstructHealth), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when the closest subconstruct health (as a percentage) is within certain limits.");
        // CapacityFraction is scaled by 100, so a half-full allowance is compared as 50.
        CreateNew(ACB_ConditionType.VehicleAmmo, category, "Ammo access", "if vehicle ammo access is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.StorageRestricted.Ammo.Cap.CapacityFraction * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when the vehicle's material-as-ammo allowance (as a percentage) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleAmmoQuantity, category, "Ammo access maximum", "if vehicle ammo access maximum is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.StorageRestricted.Ammo.Cap.MaxCapacity), new Vector4d(0.0, 1000000.0, 10.0, 0.0), new Vector4d(0.0, 1000000.0, 1000.0, 0.0), "Trigger when the vehicle's maximum material-as-ammo allowance (as a quantity) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleFuel, category, "Fuel access", "if vehicle fuel access is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.StorageRestricted.Fuel.Cap.CapacityFraction * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when the vehicle's material-as-fuel access allowance (as a percentage) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleFuelQuantity, category, "Fuel access maximum", "if vehicle fuel access maximum is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.StorageRestricted.Fuel.Cap.MaxCapacity), new Vector4d(0.0, 1000000.0, 10.0, 0.0), new Vector4d(0.0, 1000000.0, 1000.0, 0.0), "Trigger when the vehicle's maximum material-as-fuel allowance is within a certain range");
        // Battery uses the energy fraction scaled to a percentage. The battery quantity entry
        // below uses fQuantity as it stands.
        CreateNew(ACB_ConditionType.VehicleBattery, category, "Battery", "if vehicle battery is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.GetForce().Energy.GetFraction(1f) * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when the vehicle battery supply (as a percentage) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleBatteryQuantity, category, "Battery quantity", "if vehicle battery quantity is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.GetForce().Energy.fQuantity), new Vector4d(0.0, 1000000.0, 10.0, 0.0), new Vector4d(0.0, 1000000.0, 1000.0, 0.0), "Trigger when the vehicle battery supply (as a quantity) is within a certain range");
        CreateNew(ACB_ConditionType.VehiclePower, category, "Power", "if vehicle power is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.PowerUsageCreationAndFuelRestricted.GetPowerFraction() * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when unused vehicle power (as a percentage) is within a certain percentage");
        CreateNew(ACB_ConditionType.VehiclePowerQuantity, category, "Power quantity", "if vehicle power quantity is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.PowerUsageCreationAndFuelRestricted.Power), new Vector4d(0.0, 1000000.0, 10.0, 0.0), new Vector4d(0.0, 1000000.0, 1000.0, 0.0), "Trigger when the vehicle power supply (as a quantity) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleMaterial, category, "Material", "if vehicle material quantity is [inverted?not:] within [[min]..[max]]", PhysicUnits.Percent, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.GetForce().Material.GetFraction(0f) * 100f), new Vector4d(0.0, 100.0, 0.0, 0.0), new Vector4d(0.0, 100.0, 90.0, 0.0), "Trigger when unused vehicle material supply (as a percentage) is within a certain percentage");
        CreateNew(ACB_ConditionType.VehicleMaterialQuantity, category, "Material quantity", "if vehicle material quantity is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.GetForce().Material.fQuantity), new Vector4d(0.0, 1000000.0, 10.0, 0.0), new Vector4d(0.0, 1000000.0, 1000.0, 0.0), "Trigger when the vehicle material supply (as a quantity) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleLaserAttack, category, "Laser attack", "if the vehicle has [inverted?not:] been attacked by laser in the last [input]", PhysicUnits.Seconds, new CheckFunctionDelegate(IsLaserAttack), new Vector4d(1.0, 100.0, 10.0, 0.0), "Trigger when the vehicle has been recently attacked by a laser");
        CreateNew(ACB_ConditionType.SteamPressure, category, "Boiler pressure (closest)", "if the pressure of the closest boiler controller is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, new CheckFunctionDelegate(PressureClosestBoiler), new Vector4d(0.0, 10.0, 2.5, 2.0), new Vector4d(0.0, 10.0, 5.0, 2.0), "Trigger when the pressure of the closest boiler controller is within a certain range");
        CreateNew(ACB_ConditionType.ClosestGearboxRPM, category, "Steam RPM (closest)", "if the RPM of the closest steam engine gearbox is [inverted?not:] within [[min]..[max]]", PhysicUnits.RPM, new CheckFunctionDelegate(ClosestGearboxRPM), new Vector4d(0.0, 10000.0, 20.0, 0.0), new Vector4d(0.0, 10000.0, 100.0, 0.0), "Trigger when the RPM of the closest steam engine gearbox is within a certain range");
        CreateNew(ACB_ConditionType.HighestGearboxRPM, category, "Steam RPM (max)", "if the highest RPM of the steam engine gearboxes is [inverted?not:] within [[min]..[max]]", PhysicUnits.RPM, new CheckFunctionDelegate(HighestGearboxRPM), new Vector4d(0.0, 10000.0, 20.0, 0.0), new Vector4d(0.0, 10000.0, 100.0, 0.0), "Trigger when the highest RPM of the steam engine gearboxes is within a certain range");
        category = _locFile.Get("VehicleAttitude_ConditionCategory", "Vehicle attitude", true);
        CreateNew(ACB_ConditionType.VehicleSpeed, category, "Speed", "if vehicle speed is [inverted?not:] within [[min]..[max]]", PhysicUnits.MetersPerSecond, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.PartPhysicsRestricted.iVelocities.VelocityMagnitude), new Vector4d(0.0, 250.0, 0.0, 1.0), new Vector4d(0.0, 250.0, 30.0, 1.0), "Trigger when the vehicle speed is within a certain range");
        CreateNew(ACB_ConditionType.VehicleForwardVelocity, category, "Forward speed", "if vehicle forward speed is [inverted?not:] within [[min]..[max]]", PhysicUnits.MetersPerSecond, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity), new Vector4d(-250.0, 250.0, 0.0, 1.0), new Vector4d(-250.0, 250.0, 30.0, 1.0), "Trigger when the vehicle speed (in the forward direction) is within a certain range");
        // MainConstruct.Pitch is negated before it is compared, so the limits apply to the
        // opposite sign of that property.
        CreateNew(ACB_ConditionType.VehiclePitch, category, "Pitch", "if vehicle pitch is [inverted?not:] within [[min]..[max]]", PhysicUnits.Degrees, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, -TheACB.MainConstruct.Pitch), new Vector4d(-90.0, 90.0, -30.0, 1.0), new Vector4d(-90.0, 90.0, 30.0, 1.0), "Trigger when the vehicle pitch is within a certain range");
        // The minimum is limited to -90..90, while the maximum may range over -180..180.
        CreateNew(ACB_ConditionType.VehicleRoll, category, "Roll", "if vehicle roll is [inverted?not:] within [[min]..[max]]", PhysicUnits.Degrees, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.Roll), new Vector4d(-90.0, 90.0, -30.0, 1.0), new Vector4d(-180.0, 180.0, 30.0, 1.0), "Trigger when the vehicle roll is within a certain range");
        // Uses the y coordinate of the ACB's own world position, not the vehicle's centre.
        CreateNew(ACB_ConditionType.VehicleAltitude, category, "Altitude", "if vehicle altitude is [inverted?not:] within [[min]..[max]]", PhysicUnits.Meters, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, (double)TheACB.GameWorldPosition.y), new Vector4d(-1000.0, 4000.0, 0.0, 0.0), new Vector4d(-1000.0, 4000.0, 1000.0, 0.0), "Trigger when the vehicle altitude (0 being mean sea level) is within a certain range");
        CreateNew(ACB_ConditionType.VehicleAltitudeOverSeaOrTerrain, category, "Altitude over sea or terrain", "if vehicle altitude over sea or terrain is [inverted?not:] within [[min]..[max]]", PhysicUnits.Meters, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, StaticTerrainAltitude.HeightAboveTerrainOrSeaLevel(TheACB.GameWorldPosition)), new Vector4d(-1000.0, 4000.0, 0.0, 0.0), new Vector4d(-1000.0, 4000.0, 1000.0, 0.0), "Trigger when the height above mean sea level /terrain is within a certain range");
        CreateNew(ACB_ConditionType.VehicleAltitudeOverTerrain, category, "Altitude over terrain", "if vehicle altitude over terrain is [inverted?not:] within [[min]..[max]]", PhysicUnits.Meters, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, StaticTerrainAltitude.HeightAboveTerrain(TheACB.GameWorldPosition)), new Vector4d(-1000.0, 4000.0, 0.0, 0.0), new Vector4d(-1000.0, 4000.0, 1000.0, 0.0), "Trigger when the vehicle altitude over the terrain (including sea bed) is within a certain range");
        category = _locFile.Get("Control_ConditionCategory", "Control", true);
        // The toggle ids (-1, 0 and 1) become ConditionValue and are read by GetYawControl. The
        // toggle overload fixes the unit at PhysicUnits.None and leaves the min and max variables
        // open.
        List<OneToggleFtD> yawToggles = new List<OneToggleFtD>();
        yawToggles.Add(new OneToggleFtD("none", -1, -1f));
        yawToggles.Add(new OneToggleFtD("left", 0, -1f));
        yawToggles.Add(new OneToggleFtD("right", 1, -1f));
        CreateNew(ACB_ConditionType.ControlYaw, category, "Yaw command", "if yaw command is [inverted?not:] [input]", new CheckFunctionDelegate(GetYawControl), yawToggles, "Trigger when the vehicle receives a yaw command. Choose 'none', 'left' or 'right', and remember you can invert the condition if you need to (e.g. \"when yaw command is NOT 'none'\").");
        List<OneToggleFtD> pitchToggles = new List<OneToggleFtD>();
        pitchToggles.Add(new OneToggleFtD("none", -1, -1f));
        pitchToggles.Add(new OneToggleFtD("up", 4, -1f));
        pitchToggles.Add(new OneToggleFtD("down", 5, -1f));
        CreateNew(ACB_ConditionType.ControlPitch, category, "Pitch command", "if pitch command is [inverted?not:] [input]", new CheckFunctionDelegate(GetPitchControl), pitchToggles, "Trigger when the vehicle receives a pitch command. Choose 'none', 'up' or 'down', and remember you can invert the condition if you need to (e.g. \"when pitch command is NOT 'none'\").");
        List<OneToggleFtD> rollToggles = new List<OneToggleFtD>();
        rollToggles.Add(new OneToggleFtD("none", -1, -1f));
        rollToggles.Add(new OneToggleFtD("roll left", 2, -1f));
        rollToggles.Add(new OneToggleFtD("roll right", 3, -1f));
        CreateNew(ACB_ConditionType.ControlRoll, category, "Roll command", "if roll command is [inverted?not:] [input]", new CheckFunctionDelegate(GetRollControl), rollToggles, "Trigger when the vehicle receives a roll command. Choose 'none', 'roll left' or 'roll right', and remember you can invert the condition if you need to (e.g. \"when roll command is NOT 'none'\").");
        List<OneToggleFtD> strafeToggles = new List<OneToggleFtD>();
        strafeToggles.Add(new OneToggleFtD("none", -1, -1f));
        // Left stores 3 and right stores 2, and GetStrafeControl casts these ids to ControlType.
        strafeToggles.Add(new OneToggleFtD("strafe left", 3, -1f));
        strafeToggles.Add(new OneToggleFtD("strafe right", 2, -1f));
        CreateNew(ACB_ConditionType.ControlStrafe, category, "Strafe command", "if strafe command is [inverted?not:] [input]", new CheckFunctionDelegate(GetStrafeControl), strafeToggles, "Trigger when the vehicle receives a strafe command. Choose 'none', 'strafe left' or 'strafe right', and remember you can invert the condition if you need to (e.g. \"when strafe command is NOT 'none'\").");
        List<OneToggleFtD> hoverToggles = new List<OneToggleFtD>();
        hoverToggles.Add(new OneToggleFtD("none", -1, -1f));
        hoverToggles.Add(new OneToggleFtD("hover up", 4, -1f));
        hoverToggles.Add(new OneToggleFtD("hover down", 5, -1f));
        CreateNew(ACB_ConditionType.ControlHover, category, "Hover command", "if hover command is [inverted?not:] [input]", new CheckFunctionDelegate(GetHoverControl), hoverToggles, "Trigger when the vehicle receives a hover command. Choose 'none', 'hover up' or 'hover down', and remember you can invert the condition if you need to (e.g. \"when hover command is NOT 'none'\").");
        List<OneToggleFtD> miscToggles = new List<OneToggleFtD>();
        miscToggles.Add(new OneToggleFtD("none", -1, -1f));
        miscToggles.Add(new OneToggleFtD("A", 0, -1f));
        miscToggles.Add(new OneToggleFtD("B", 1, -1f));
        miscToggles.Add(new OneToggleFtD("C", 2, -1f));
        miscToggles.Add(new OneToggleFtD("D", 3, -1f));
        miscToggles.Add(new OneToggleFtD("E", 4, -1f));
        // The ids 0 to 4 map to misc inputs A to E in GetMiscControl, and -1 falls to its all-idle
        // default.
        CreateNew(ACB_ConditionType.MiscHigh, category, "Misc triggered high", "if misc input [input] command is [inverted?not:] above zero ", new CheckFunctionDelegate(GetMiscControl), miscToggles, "Trigger when the vehicle receives a positive misc command (pick from A,B,C,D or E)");
        List<OneToggleFtD> propulsionToggles = new List<OneToggleFtD>();
        propulsionToggles.Add(new OneToggleFtD("none", -1, -1f));
        // Ids 6 and 7 are cast by GetPropulsionControl to Depreciated.ControlType.
        propulsionToggles.Add(new OneToggleFtD("forward", 6, -1f));
        propulsionToggles.Add(new OneToggleFtD("reverse", 7, -1f));
        CreateNew(ACB_ConditionType.ControlPropulsion, category, "Propulsion command", "if propulsion command is [inverted?not:] [input]", new CheckFunctionDelegate(GetPropulsionControl), propulsionToggles, "Triggers when the vehicle receives a command to increase or decrease the primary drive, or uses the forwards/backwards axis");
        // The drive commands use the -1..1 span with 2 as the fourth field. The secondary and
        // tertiary entries narrow the maximum's span to 0..1.
        CreateNew(ACB_ConditionType.MainDrive, category, "Main drive command", "if vehicle main drive command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.ControlsRestricted.MainSpeed), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(-1.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a primary drive value within a certain range");
        CreateNew(ACB_ConditionType.SecondaryDrive, category, "Secondary drive command", "if vehicle secondary drive command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.ControlsRestricted.Secondary), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(0.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a secondary drive value within a certain range");
        CreateNew(ACB_ConditionType.TertiaryDrive, category, "Tertiary drive command", "if vehicle tertiary drive command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.ControlsRestricted.Tertiary), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(0.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a tertiary drive value within a certain range");
        CreateNew(ACB_ConditionType.PrimaryPropCommand, category, "First stim drive command", "if vehicle primary stim command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.AdvStimuliiRestricted.Primary), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(-1.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a primary STIM drive (Complex Controllers, Drive maintainers, etc) within a certain range");
        CreateNew(ACB_ConditionType.SecondaryPropCommand, category, "Second stim drive command", "if vehicle secondary stim command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.AdvStimuliiRestricted.Secondary), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(-1.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a secondary STIM drive (Complex Controllers, Drive maintainers, etc) within a certain range");
        CreateNew(ACB_ConditionType.TertiarPropCommand, category, "Third stim drive command", "if vehicle tertiary stim command is [inverted?not:] within [[min]..[max]]", PhysicUnits.None, (ControlBlock TheACB) => ACB_ConditionDesc.StandardCheck(TheACB, TheACB.MainConstruct.AdvStimuliiRestricted.Tertiary), new Vector4d(-1.0, 1.0, 0.5, 2.0), new Vector4d(-1.0, 1.0, 0.8999999761581421, 2.0), "Triggers when the vehicle has a tertiary STIM drive (Complex Controllers, Drive maintainers, etc) within a certain range");
        category = _locFile.Get("Enemy_ConditionCategory", "Enemy", true);
        // The enemy conditions scan every AI node's prioritised target list. Each uses the
        // overload with min and max layouts, whose bounds the check functions apply through
        // StandardCheck or the squared-range logic.
        CreateNew(ACB_ConditionType.EnemyRange, category, "Range", "if there's [inverted?no:an] enemy within [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsEnemyInRange), new Vector4d(0.0, 5000.0, 0.0, 0.0), new Vector4d(0.0, 5000.0, 3000.0, 0.0), "Triggers when a detected enemy vehicle is within a certain range bracket");
        CreateNew(ACB_ConditionType.EnemyAltitude, category, "Altitude", "if there's [inverted?no:an] enemy whose altitude is within [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsEnemyAltitude), new Vector4d(-1000.0, 4000.0, 0.0, 0.0), new Vector4d(-1000.0, 4000.0, 100.0, 0.0), "Triggers when a detected enemy vehicle is within a certain altitude bracket");
        CreateNew(ACB_ConditionType.EnemyBearing, category, "Bearing", "if there's [inverted?no:an] enemy within [[min]..[max]]", PhysicUnits.Degrees, new CheckFunctionDelegate(IsEnemyBearing), new Vector4d(-180.0, 180.0, -20.0, 0.0), new Vector4d(-180.0, 180.0, 20.0, 0.0), "Triggers when a detected enemy is within a certain azimuth (yaw) bracket (i.e. the angle off our nose of the enemy is between -20° and 20°)");
        CreateNew(ACB_ConditionType.EnemySpeed, category, "Speed", "if there's [inverted?no:an] enemy within [[min]..[max]]", PhysicUnits.MetersPerSecond, new CheckFunctionDelegate(IsEnemySpeed), new Vector4d(0.0, 250.0, 80.0, 0.0), new Vector4d(0.0, 250.0, 120.0, 0.0), "Triggers when a detected enemy has a speed within a certain bracket");
        CreateNew(ACB_ConditionType.EnemyHealth, category, "Health", "if there's [inverted?no:an] enemy whose health is within [[min]..[max]]", PhysicUnits.None, new CheckFunctionDelegate(IsEnemyHealth), new Vector4d(0.0, 100.0, 20.0, 0.0), new Vector4d(0.0, 100.0, 80.0, 0.0), "Triggered when an enemy has a percentage health within a certain bracket");
        CreateNew(ACB_ConditionType.EnemyPower, category, "Power", "if there's [inverted?no:an] enemy whose power generation is within [[min]..[max]]", PhysicUnits.None, new CheckFunctionDelegate(IsEnemyPower), new Vector4d(0.0, 1000000.0, 5000.0, 0.0), new Vector4d(0.0, 1000000.0, 50000.0, 0.0), "Triggers when an enemy power generation is within a certain bracket");
        CreateNew(ACB_ConditionType.EnemyVolume, category, "Volume", "if there's [inverted?no:an] enemy whose volume is within [[min]..[max]]", PhysicUnits.CubeMeters, new CheckFunctionDelegate(IsEnemyVolume), new Vector4d(0.0, 1000000.0, 5000.0, 0.0), new Vector4d(0.0, 1000000.0, 50000.0, 0.0), "Triggers when an enemy volume is within a certain bracket");
        CreateNew(ACB_ConditionType.HostileCram, category, "CRAMs", "if there are [inverted?no:] CRAM shells within [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsHostileCram), new Vector4d(0.0, 5000.0, 0.0, 0.0), new Vector4d(0.0, 5000.0, 3000.0, 0.0), "Triggers when detected CRAM shells are within a certain range bracket of us");
        List<OneToggleFtD> missileToggles = new List<OneToggleFtD>();
        missileToggles.Add(new OneToggleFtD("missiles or torpedoes", 0, -1f));
        missileToggles.Add(new OneToggleFtD("missiles", 1, -1f));
        missileToggles.Add(new OneToggleFtD("torpedoes", 2, -1f));
        // The toggle id is the depth filter that IsHostileMissile reads from ConditionValue: 0
        // both, 1 missiles, 2 torpedoes.
        CreateNew(ACB_ConditionType.HostileMissile, category, "Missiles / torpedoes", "if there are [inverted?no:] [input] within [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsHostileMissile), missileToggles, new Vector4d(0.0, 5000.0, 0.0, 0.0), new Vector4d(0.0, 5000.0, 3000.0, 0.0), "Triggers when detected missiles / torpedos are within a certain range bracket of us");
        category = _locFile.Get("Target_ConditionCategory", "Target", true);
        List<OneToggleFtD> channelToggles = new List<OneToggleFtD>();
        List<OneToggleFtD> signatureToggles;
        // All the target conditions share one channel list, with ids 1 to WirelessChannelCount.
        // GetTargetedEnemy takes the chosen id as the wireless channel.
        for (int channel = 1; channel <= AIConstants.WirelessChannelCount; channel++)
        {
            channelToggles.Add(new OneToggleFtD("channel " + channel.ToString(), channel, -1f));
        }
        CreateNew(ACB_ConditionType.TargetedEnemyRange, category, "Range", "if the distance of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsTargetedEnemyInRange), channelToggles, new Vector4d(0.0, 5000.0, 0.0, 0.0), new Vector4d(0.0, 5000.0, 3000.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemyAltitude, category, "Altitude", "if the altitude of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsTargetedEnemyAltitude), channelToggles, new Vector4d(-1000.0, 4000.0, 0.0, 0.0), new Vector4d(-1000.0, 4000.0, 100.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemyBearing, category, "Bearing", "if the enemy targeted on channel [input] is [inverted?not:] within [[min]..[max]]", PhysicUnits.Degrees, new CheckFunctionDelegate(IsTargetedEnemyBearing), channelToggles, new Vector4d(-180.0, 180.0, -20.0, 0.0), new Vector4d(-180.0, 180.0, 20.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemySpeed, category, "Speed", "if the speed of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.MetersPerSecond, new CheckFunctionDelegate(IsTargetedEnemySpeed), channelToggles, new Vector4d(0.0, 250.0, 80.0, 0.0), new Vector4d(0.0, 250.0, 120.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemyHealth, category, "Health", "if the health enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.None, new CheckFunctionDelegate(IsTargetedEnemyHealth), channelToggles, new Vector4d(0.0, 100.0, 20.0, 0.0), new Vector4d(0.0, 100.0, 80.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemyPower, category, "Power", "if the power of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.None, new CheckFunctionDelegate(IsTargetedEnemyPower), channelToggles, new Vector4d(0.0, 1000000.0, 5000.0, 0.0), new Vector4d(0.0, 1000000.0, 50000.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        CreateNew(ACB_ConditionType.TargetedEnemyVolume, category, "Volume", "if the volume of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.CubeMeters, new CheckFunctionDelegate(IsTargetedEnemyVolume), channelToggles, new Vector4d(0.0, 1000000.0, 5000.0, 0.0), new Vector4d(0.0, 1000000.0, 50000.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        // Both the min and max layouts default to 200 within 10..200.
        CreateNew(ACB_ConditionType.TargetedEnemyDetectionError, category, "Detection error", "if the detection error of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsTargetedEnemyDetectionError), channelToggles, new Vector4d(10.0, 200.0, 200.0, 0.0), new Vector4d(10.0, 200.0, 200.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        // Ids 0 to 6 are cast to DetectionSignatureType by IsTargetedEnemyDetectionSignature.
        signatureToggles = new List<OneToggleFtD>();
        signatureToggles.Add(new OneToggleFtD("heat", 0, -1f));
        signatureToggles.Add(new OneToggleFtD("visible", 1, -1f));
        signatureToggles.Add(new OneToggleFtD("radar", 2, -1f));
        signatureToggles.Add(new OneToggleFtD("passive radar", 3, -1f));
        signatureToggles.Add(new OneToggleFtD("sonar", 4, -1f));
        signatureToggles.Add(new OneToggleFtD("passive sonar", 5, -1f));
        signatureToggles.Add(new OneToggleFtD("wireless snoop", 6, -1f));
        // The only condition that fills both toggle lists: channelToggles for the input and
        // signatureToggles for the extra input.
        CreateNew(ACB_ConditionType.TargetedEnemyDetectionSignature, category, "Detection signature", "if the [extraInput] signature of the enemy targeted on channel [input] is [inverted?not:] between [[min]..[max]]", PhysicUnits.Meters, new CheckFunctionDelegate(IsTargetedEnemyDetectionSignature), channelToggles, signatureToggles, new Vector4d(0.0, 10000.0, 0.0, 0.0), new Vector4d(0.0, 10000.0, 1000.0, 0.0), "Both a wireless transmitter and receiver must be communicating in order for the ACB to intercept the communication of the mainframe");
        // Adding an ACB_ConditionType member without a matching CreateNew call above makes these
        // counts differ. The error is logged only once and shown as a popup.
        if (ACB_DataDesc<ACB_ConditionDesc, ACB_ConditionsCategory>.AllDataDescPerType.Count != Enum.GetNames(typeof(ACB_ConditionType)).Length)
        {
            SeltaVel.Core.Logger.AdvLogger.LogError("ACB condition types inconsistent", SeltaVel.Core.Logger.LogOptions.OnlyOnce | SeltaVel.Core.Logger.LogOptions.Popup | SeltaVel.Core.Logger.LogOptions._AlertDevInGame);
        }
    }

	/// <summary>
	/// Overload for conditions with no ranges. All four variables get an open layout: x and y are
	/// double.MinValue and double.MaxValue, and the fourth field is -1. The min and max defaults
	/// sit at the extremes, so their limits are unbounded.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MinValue, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MaxValue, -1.0), null, null, Tooltip);
	}

	/// <summary>
	/// Overload for toggle-only conditions. The unit is fixed at PhysicUnits.None and the toggles
	/// define the main input.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, CheckFunctionDelegate InitCheck, IList<OneToggleFtD> InitToggles, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, PhysicUnits.None, InitCheck, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MinValue, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MaxValue, -1.0), InitToggles, null, Tooltip);
	}

	/// <summary>
	/// Overload with an input layout only, used by Timer and Laser attack. The extra input, min and
	/// max get the open defaults.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, Vector4d InitInputVariableData, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, InitInputVariableData, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MinValue, -1.0), new Vector4d(double.MinValue, double.MaxValue, double.MaxValue, -1.0), null, null, Tooltip);
	}

	/// <summary>
	/// Overload with min and max layouts only. The input and extra input keep the open defaults.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), InitMinVariableData, InitMaxVariableData, null, null, Tooltip);
	}

	/// <summary>
	/// Adds main-input toggles to the min and max layouts, as the missile and single-channel target
	/// conditions need.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, IList<OneToggleFtD> InitToggles, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), InitMinVariableData, InitMaxVariableData, InitToggles, null, Tooltip);
	}

	/// <summary>
	/// Takes both toggle lists plus the min and max layouts, as the detection signature condition
	/// needs.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, IList<OneToggleFtD> InitToggles, IList<OneToggleFtD> InitExtraToggles, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), InitMinVariableData, InitMaxVariableData, InitToggles, InitExtraToggles, Tooltip);
	}

	/// <summary>
	/// Takes the input layout before the check delegate, together with min and max layouts. The
	/// extra input gets the open default.
	/// </summary>
	public static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, Vector4d InitInputVariableData, CheckFunctionDelegate InitCheck, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, string Tooltip = "")
	{
		return ACB_ConditionDesc.CreateNew(theEnum, category, name, description, unit, InitCheck, InitInputVariableData, new Vector4d(double.MinValue, double.MaxValue, 0.0, -1.0), InitMinVariableData, InitMaxVariableData, null, null, Tooltip);
	}

	/// <summary>
	/// Every public overload ends here. The descriptor is built and then PostInit is called before
	/// it is returned.
	/// </summary>
	private static ACB_ConditionDesc CreateNew(ACB_ConditionType theEnum, string category, string name, string description, PhysicUnits unit, CheckFunctionDelegate InitCheck, Vector4d InitInputVariableData, Vector4d InitExtraInputVariableData, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, IList<OneToggleFtD> InitToggles, IList<OneToggleFtD> InitExtraToggles, string Tooltip = "")
	{
		ACB_ConditionDesc acb_ConditionDesc = new ACB_ConditionDesc(theEnum, category, name, description, unit, InitCheck, InitInputVariableData, InitExtraInputVariableData, InitMinVariableData, InitMaxVariableData, InitToggles, InitExtraToggles, Tooltip);
		acb_ConditionDesc.PostInit();
		return acb_ConditionDesc;
	}

	/// <summary>
	/// The enum value is passed to the base as an int id, and its name is passed as a string. The
	/// category is fetched or created by name, so a category exists as soon as its first condition
	/// is made.
	/// </summary>
	private ACB_ConditionDesc(ACB_ConditionType InitConditionType, string InitCategory, string InitName, string InitDescription, PhysicUnits InitUnit, CheckFunctionDelegate InitCheck, Vector4d InitInputVariableData, Vector4d InitExtraInputVariableData, Vector4d InitMinVariableData, Vector4d InitMaxVariableData, IList<OneToggleFtD> InitToggles, IList<OneToggleFtD> InitExtraToggles, string Tooltip) : base((int)InitConditionType, ACB_Category<ACB_ConditionsCategory>.GetOrCreate(InitCategory), InitName, InitDescription, Tooltip, InitConditionType.ToString())
	{
		this.CheckFunction = InitCheck;
		// The Vector4d fields map in order to minimum, maximum and default. The fourth field is
		// truncated to int, so -1 stays -1.
		this.ConditionVariableDesc = new ACB_VariableDesc(InitToggles, InitInputVariableData.x, InitInputVariableData.y, InitInputVariableData.z, (int)InitInputVariableData.w, InitUnit, null, null);
		this.ExtraConditionVariableDesc = new ACB_VariableDesc(InitExtraToggles, InitExtraInputVariableData.x, InitExtraInputVariableData.y, InitExtraInputVariableData.z, (int)InitExtraInputVariableData.w, InitUnit, null, null);
		this.MinVariableDesc = new ACB_VariableDesc(null, InitMinVariableData.x, InitMinVariableData.y, InitMinVariableData.z, (int)InitMinVariableData.w, InitUnit, null, null);
		this.MaxVariableDesc = new ACB_VariableDesc(null, InitMaxVariableData.x, InitMaxVariableData.y, InitMaxVariableData.z, (int)InitMaxVariableData.w, InitUnit, null, null);
		// A description containing the "[inverted?" placeholder marks the condition as invertible.
		// "if vehicle health is [inverted?not:] within ..." gives true, while Timer's "every
		// [input]" gives false.
		this.IsCanBeInverted = InitDescription.Contains("[inverted?");
	}
}
