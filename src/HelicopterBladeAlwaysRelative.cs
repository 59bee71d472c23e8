/*
 * Turns a blade block's spin into lift. Each blade works out which way round the construct's
 * vertical axis it faces, then reads the spin about its own up axis. One pooled task, shared by
 * all blades of this type, then requests a force proportional to that spin each time it runs.
 * Blades join and leave that task, and the construct's heliblade store, as they become available
 * to or are lost from their construct.
 */
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class HelicopterBladeAlwaysRelative : Block
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    /// <summary>
    /// One task shared by every blade of this type. It is created by the first BlockStart, so the
    /// Add and Remove calls in StateChanged depend on a BlockStart having run earlier.
    /// </summary>
    private static HelicopterBladeAlwaysRelative.HelibladeTask _task;

    /// <summary>
    /// Force per unit of spin velocity. HelicopterSpinner also uses it for its thrust and its
    /// tooltip figures.
    /// </summary>
    public static float lift;

    public float velocity;

    public float sign;

    static HelicopterBladeAlwaysRelative()
    {
        HelicopterBladeAlwaysRelative.lift = 0.5f;
        HelicopterBladeAlwaysRelative._locFile = Loc.GetFile("Heli_BladeAlwaysRelative");
    }

    public override void BlockStart()
    {
        base.BlockStart();
        GetMode();
        // The y of the cross product of the blade's construct-local forward and its horizontal
        // offset from the origin column tells which way round the axis the blade faces. Example:
        // forward (0,0,1) at x=2 gives offset (2,0,0), cross y = 1*2 = 2, so sign = -1. The same
        // blade turned to (0,0,-1) at x=-2 also gives 2 and -1. Mathf.Sign treats 0 as positive,
        // so a blade on the axis gets -1.
        Vector3 blockVector = GetConstructableOrSubConstructable().SafeGlobalDirectionToLocalDirection(GameWorldForwards);
        Vector3 horizontalOffset = (Vector3)(LocalPosition - new Vector3i(0, LocalPosition.y, 0));
        float sideOfAxis = Vector3.Cross(blockVector, horizontalOffset).y;
        sign = -Mathf.Sign(sideOfAxis);
        if (HelicopterBladeAlwaysRelative._task == null)
        {
            HelicopterBladeAlwaysRelative._task = new HelicopterBladeAlwaysRelative.HelibladeTask(SeltaVel.Core.Timing.GameEvents.Pool, 0);
        }
    }

    /// <summary>
    /// Empty here, so mode stays 0 unless a subclass sets it.
    /// </summary>
    public virtual void GetMode()
    {
    }

    /// <summary>
    /// Converts the subconstruct's angular velocity into block-local axes and keeps only the y
    /// part, the spin about the blade's own up. That value is then flipped by sign.
    /// </summary>
    protected virtual float CalcVelocity()
    {
        return Transforms.GlobalDirectionToLocalDirection(this.SubConstruct.GetAngularVelocity(), this.GameWorldRotation).y * sign;
    }

    protected int mode = 0;

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerAngVel", "Force per angular velocity", true), HelicopterBladeAlwaysRelative.lift).AddStatement(_locFile.Get("TechInfo_ForceIsBladeUpwards", "Force is applied in blade-upwards direction", true)).AddStatement(_locFile.Get("TechInfo_StopsAt0", "Stops working when air density reaches 0 at high altitudes", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.InfoOnly = true;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Helicopter blade (unstabilised)", true), _locFile.Get("SpecialDescription", "Provides lift in the direction of the blade when spun at an angular velocity", true));
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.HelibladeStore.Add(this);
            _task.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.HelibladeStore.Remove(this);
            _task.Remove(this);
        }
    }

    public class HelibladeTask : SeltaVel.Core.Threading.Pools.AbstractPooledTask<HelicopterBladeAlwaysRelative>
    {
        public HelibladeTask(SeltaVel.Core.Threading.Pools.IThreadPooler pooler, int phase) : base(pooler, phase)
        {
        }

        /// <summary>
        /// Blades not yet on a subconstruct are skipped. Force = motor buff × up × lift × velocity
        /// × altitude modifier, e.g. 1 × 0.5 × 10 × 1 = 5. Mode 0 uses the blade's world up and
        /// mode 1 uses world vertical.
        /// </summary>
        protected override void PerformOnObject(SeltaVel.Core.Timing.ITimeStep dt, HelicopterBladeAlwaysRelative obj)
        {
            if (obj.SubConstruct == null)
            {
                return;
            }
            obj.velocity = obj.CalcVelocity();
            ForceAtGlobalPoint forceAtGlobalPoint = ForcePools.Global.Acquire();
            float subConstructableMotorBuff = obj.SubConstruct.SubConstructableMotorBuff;
            float altitudeThrustModifier = obj.MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier;
            if (obj.mode == 0)
            {
                forceAtGlobalPoint.Initialise(subConstructableMotorBuff * obj.GameWorldUp * HelicopterBladeAlwaysRelative.lift * obj.velocity * altitudeThrustModifier, obj.GameWorldPosition, enumForceType.HeliBlade);
            }
            else if (obj.mode == 1)
            {
                forceAtGlobalPoint.Initialise(subConstructableMotorBuff * Vector3.up * HelicopterBladeAlwaysRelative.lift * obj.velocity * altitudeThrustModifier, obj.GameWorldPosition, enumForceType.HeliBlade);
            }
            obj.MainConstruct.PlatformPhysicsRestricted.RequestForce(forceAtGlobalPoint);
        }
    }
}
