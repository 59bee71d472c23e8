/*
 * Defines the behaviour of the custom jet addon blocks, a decorative smoke generator, and the
 * dedicated and plain helicopter blade blocks. Some jet components hand themselves to their node
 * during the feeler pass, and others only bump a counter in the connected-type info. Their
 * tooltips read thrust, fuel and compression figures from the node's governing block, scaled by
 * shared constants. The smoke generator spawns two particle prefabs on start, carries them with
 * the construct, and holds its own material copies. It then reapplies its SmokeData settings
 * through a change callback and sets emission rates on every fixed update. The helicopter blade
 * blocks add lift efficacy based on distance from the pole, or pick a lift mode from their
 * orientation.
 */
using SeltaVel.Blocks.Decorative.SmokeGens;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Timing;
using SeltaVel.Effects;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Exhaust part of a custom jet that registers itself on the node instead of being counted like the
/// auxiliary addons.
/// </summary>
public class JetExhaust : JetComponent
{
    public static ILocFile _locFile = Loc.GetFile("CJE_Exhaust");

    /// <summary>
    /// Connection type 3; the extra combuster and fuel injector use 5, the compressor 4 and the
    /// intake extension 6.
    /// </summary>
    protected override int ConnectionType => 3;

    public override void FeelerFlowDown(JetFeeler feeler)
    {
        // Passes this block itself to the node during the feeler traversal, where the combuster,
        // compressor and injector addons only increment a counter in UpdateConnectedTypeInfo.
        Node.AddExhaust(this);
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to combustion chamber", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Jet exhaust", true), _locFile.Get("SpecialDescription", "Governs where the propulsion comes out, and increases fuel efficiency.", true));
        // With no node, as when the block is not attached to a jet, the tooltip shows only its
        // name and description.
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            // Shows one plus the exhaust bonus rounded to one decimal, so a bonus of 0.25 is shown
            // as x1.3.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_EfficiencyBonus", "Efficiency increase: <<x{0}>>", Rounding.R1(1f + CustomJetConstants.ExhaustEfficiencyBonus))), Position.Middle);
        }
    }
}

public class JetExtraCombuster : JetComponent
{
    public static ILocFile _locFile = Loc.GetFile("CJE_ExtraCombuster");

    protected override int ConnectionType => 5;

    public override void UpdateConnectedTypeInfo(CustomJetConnectedTypeInfo connectedTypeInfo)
    {
        // Counted once per addon; the node's totals are built from these increments rather than
        // from a stored list.
        connectedTypeInfo.auxCombusters++;
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to combustion chamber", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Extra combuster", true), _locFile.Get("SpecialDescription", "Auxiliary addon for combuster.", true));
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            // Small jets use a separate addon factor, and the choice follows the governing block
            // rather than this addon.
            float efficiency = Node.GoverningBlock.IsSmallVersion ? CustomJetConstants.SmallAddonEfficiency : CustomJetConstants.AddonEfficiency;
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Functions", "Functions as <<{0}>> combuster", Rounding.R1(efficiency))), Position.Middle);
            // Thrust and material lines are the node's base values scaled by that factor: with
            // efficiency 0.5 and BaseThrust 1000 this shows +500.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_BaseThrust", "Base thrust: <<+{0}>>", Rounding.R1(efficiency * Node.BaseThrust))), Position.Middle);
            // Material use is rounded to two decimals, thrust to one, so small per-second rates
            // stay visible.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_FuelUse", "Material use: <<+{0}/s>>", Rounding.R2(efficiency * Node.BaseMaterialPerSec))), Position.Middle);
            Node.GoverningBlock.AppendCompressionStats(tip, width);
        }
    }
}

public class JetExtraCompressor : JetComponent
{
    public static ILocFile _locFile = Loc.GetFile("CJE_ExtraCompressor");

    protected override int ConnectionType => 4;

    public override void UpdateConnectedTypeInfo(CustomJetConnectedTypeInfo connectedTypeInfo)
    {
        connectedTypeInfo.auxCompressors++;
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to compression chamber", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Extra compressor", true), _locFile.Get("SpecialDescription", "Auxiliary addon for compressor.", true));
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            float efficiency = Node.GoverningBlock.IsSmallVersion ? CustomJetConstants.SmallAddonEfficiency : CustomJetConstants.AddonEfficiency;
            // Derived from the node's current compression against its combustion, so the
            // percentage changes as compressors or combusters are added elsewhere on the jet.
            float compressionEfficiency = CustomJetConstants.GetCompressionEfficiency(Node.Compression, Node.Combustion);
            // Fraction shown as a percentage: 0.853 becomes 85.3%.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_CompressionEfficiency", "Compression efficiency: <<{0}%>>", Rounding.R1(100f * compressionEfficiency))), Position.Middle);
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Functions", "Functions as <<{0}>> compressor", Rounding.R1(efficiency))), Position.Middle);
            Node.GoverningBlock.AppendCompressionStats(tip, width);
        }
    }
}

public class JetFuelInjector : JetComponent
{
    public static ILocFile _locFile = Loc.GetFile("CJE_FuelInjector");

    /// <summary>
    /// Shares connection type 5 with the extra combuster, so both attach to the same chamber.
    /// </summary>
    protected override int ConnectionType => 5;

    public override void UpdateConnectedTypeInfo(CustomJetConnectedTypeInfo connectedTypeInfo)
    {
        connectedTypeInfo.fuelInjectors++;
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to combustion chamber", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fuel injector", true), _locFile.Get("SpecialDescription", "Auxiliary addon for combuster. Adds lots of thrust at a high cost.", true));
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            float efficiency = Node.GoverningBlock.IsSmallVersion ? CustomJetConstants.SmallAddonEfficiency : CustomJetConstants.AddonEfficiency;
            // Same addon factor as the extra combuster, multiplied by InjectorThrustFactor for
            // thrust and by the separate InjectorFuelFactor for material use on the next lines.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Functions", "Functions as <<{0}>> combuster", Rounding.R1(efficiency * CustomJetConstants.InjectorThrustFactor))), Position.Middle);
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_BaseThrust", "Base thrust: <<+{0}>>", Rounding.R1(efficiency * Node.BaseThrust * CustomJetConstants.InjectorThrustFactor))), Position.Middle);
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_FuelUse", "Material use: <<+{0}/s>>", Rounding.R2(efficiency * Node.BaseMaterialPerSec * CustomJetConstants.InjectorFuelFactor))), Position.Middle);
            Node.GoverningBlock.AppendCompressionStats(tip, width);
        }
    }
}

public class JetIntake : JetIntakeBase
{
    public static ILocFile _locFile = Loc.GetFile("CJE_Intake");

    protected override float MaxEfficiencyBoost => CustomJetConstants.IntakeEfficiency;

    public override void CheckClearance()
    {
        // Needs Node to be set, since it reads the governing block's type, unlike the tooltip
        // which checks Node first. The fraction of required clearance found is stored and then
        // each intake extension on the same node is rechecked, so extensions refresh only through
        // this call.
        ClearanceFraction = PropulsionModuleHelpers.CheckPlacement(this, CustomJetConstants.IntakeClearanceNeeded, Node.GoverningBlock.Type, 0, false);
        foreach (JetIntakeExtension extension in Node.AuxIntakes)
        {
            extension.CheckClearance();
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo techInfo = base.GetTechInfo();
        // Clearance is a fixed constant shown in whole metres and does not depend on placement.
        techInfo.AddSpec(_locFile.Get("TechInfo_ClearanceNeeded", "Clearance needed", true), string.Format("{0}m", Rounding.R0(CustomJetConstants.IntakeClearanceNeeded)));
        return techInfo;
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to the controller or to compressors", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Air intake", true), _locFile.Get("SpecialDescription", "Takes in air for the combuster chambers.", true));
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Clearance", "Clearance: <<{0}%>>", Rounding.R0(100f * ClearanceFraction))), Position.Middle);
            // ClearanceFactor comes from the base intake class and is shown to two decimals next
            // to the raw clearance percentage.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_EfficiencyMultiplier", "Base efficiency multiplier: <<x{0}>>", Rounding.R2(ClearanceFactor))), Position.Middle);
            // Extension bonus is listed only when positive, so an intake with no extensions omits
            // the line.
            float auxBonus = Node.GetAuxIntakeBonusEfficiency();
            if (auxBonus > 0f)
            {
                tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_EfficiencyBonus", "Efficiency bonus from addons: <<+{0}>>", Rounding.R1(auxBonus))), Position.Middle);
            }
        }
    }
}

public class JetIntakeExtension : JetComponent
{
    public static ILocFile _locFile = Loc.GetFile("CJE_IntakeExtension");

    protected override int ConnectionType => 6;

    /// <summary>
    /// Written only by CheckClearance, which the main intake on the same node calls for each
    /// registered extension.
    /// </summary>
    public float ClearanceFraction { get; protected set; }

    public override void FeelerFlowDown(JetFeeler feeler)
    {
        // Registers this extension on the node so the main intake's CheckClearance can find it
        // through AuxIntakes.
        Node.AddAuxIntake(this);
    }

    public void CheckClearance()
    {
        ClearanceFraction = PropulsionModuleHelpers.CheckPlacement(this, CustomJetConstants.IntakeClearanceNeeded, Node.GoverningBlock.Type, 0, false);
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo techInfo = base.GetTechInfo();
        techInfo.AddSpec(_locFile.Get("TechInfo_ClearanceNeeded", "Clearance needed", true), string.Format("{0}m", Rounding.R0(CustomJetConstants.IntakeClearanceNeeded)));
        return techInfo;
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to air intake", true);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 500;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Air intake addon", true), _locFile.Get("SpecialDescription", "Auxiliary addon for air intake.", true));
        if (Node != null)
        {
            Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_Clearance", "Clearance: <<{0}%>>", Rounding.R0(100f * ClearanceFraction))), Position.Middle);
            // Bonus scales with this extension's own clearance: a fraction of 0.5 and an addon
            // bonus of 0.1 show 5%.
            tip.Add(new ProTipSegment_Text(width, _locFile.Format("Tip_EfficiencyBonus", "Efficiency bonus: <<{0}%>>", Rounding.R2(100f * ClearanceFraction * CustomJetConstants.IntakeAddonEfficiencyBonus))), Position.Middle);
        }
    }
}

public class SmokeGenerator : Block
{
    private ParticleSystemWrapper _flame;
    private ParticleSystem _smokeFromFlame;
    private ParticleSystemWrapper _smoke;
    private Material _instancedSmokeMaterial;
    private Material _instancedFlameMaterial;
    private Material _instancedSmokeFromFlameMaterial;
    private Color _defaultSmokeColor;
    /// <summary>
    /// Multiplied by the particle factor on every fixed update, so a factor of 1.5 gives 30
    /// particles per second.
    /// </summary>
    private float baseEmissionRate = 20f;

    public static ILocFile _locFile = Loc.GetFile("SmokeGenerator");

    public SmokeData Data { get; set; } = new SmokeData(1u);

    public override void BlockStart()
    {
        base.BlockStart();
        // Under unit tests no particle objects or materials are created and no change callback is
        // attached, so the particle fields stay unset.
        if (SeltaVel.Core.Constants.Get.IsUnitTesting) return;

        // Both prefabs sit half a unit above the block and are pitched -90 degrees about X.
        GameObject flameObject = R_Particles.FlareStackFlame.InstantiateACopy(GameWorldPosition, GameWorldRotation, new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
        GameObject smokeObject = R_Particles.GenSmoke.InstantiateACopy(GameWorldPosition, GameWorldRotation, new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
        // Added as carried objects of the owning construct or sub-construct so they move with the
        // block.
        GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, flameObject, (Vector3)LocalPosition, LocalRotation, default(LevelOfDetail)));
        GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, smokeObject, (Vector3)LocalPosition, LocalRotation, default(LevelOfDetail)));

        _flame = new ParticleSystemWrapper(flameObject.GetComponent<ParticleSystem>(), false);
        _smoke = new ParticleSystemWrapper(smokeObject.GetComponent<ParticleSystem>(), false);
        // The smoke that trails the flame is a child system named GasSmoke inside the flame
        // prefab; the lookup returns null when no child has that name.
        _smokeFromFlame = GetSubParticleSystem(flameObject.GetComponentsInChildren<ParticleSystem>(), "GasSmoke");

        // Reading Renderer.material gives each renderer its own material instance, so tint changes
        // affect only this block; these copies are destroyed in StateChanged.
        _instancedSmokeMaterial = _smoke.GetSystem().GetComponent<Renderer>().material;
        _instancedSmokeFromFlameMaterial = _smokeFromFlame.GetComponent<Renderer>().material;
        _instancedFlameMaterial = _flame.GetSystem().GetComponent<Renderer>().material;
        // Captured before any settings are applied so ResetColor and SetDefaultSmoke can restore
        // the prefab's own tint.
        _defaultSmokeColor = _instancedSmokeMaterial.GetColor("_TintColor");
        Data.Color.AlterDefault(_defaultSmokeColor);

        // Particle caps and velocity inheritance are set once here; ApplySettings never touches
        // them.
        SetUpBasics(_flame.GetSystem(), _smoke.GetSystem(), _smokeFromFlame);
        // Attached last because ApplySettings uses every particle system and material instance
        // assigned above.
        Data.SetChangeAction(ApplySettings, true);
    }

    public void ResetColor()
    {
        // Same effect as SetDefaultSmoke; assigning Us goes through SmokeData, which holds the
        // change callback.
        Data.Color.Us = _defaultSmokeColor;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Registration and store membership are paired with the removal in the next branch, so the
        // fixed-update hook runs only while the block belongs to a construct.
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(LateParticelSet);
            MainConstruct.iBlockTypeStorage.SmokeGeneratorStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(LateParticelSet);
            MainConstruct.iBlockTypeStorage.SmokeGeneratorStore.Remove(this);
        }

        // The instanced materials are destroyed only on permanent removal in game, since Unity
        // does not free materials made through Renderer.material along with their objects.
        if (change.IsPermanentlyRemovedOrConstructDestroyed && SeltaVel.Core.Constants.Get.IsInGame)
        {
            Object.Destroy(_instancedSmokeMaterial);
            Object.Destroy(_instancedFlameMaterial);
            Object.Destroy(_instancedSmokeFromFlameMaterial);
        }
    }

    /// <summary>
    /// Linear scan that returns the first system with a matching name, or null. A ParticleSystem
    /// array can be passed as Component[] through array covariance.
    /// </summary>
    private ParticleSystem GetSubParticleSystem(Component[] focus, string componentName)
    {
        foreach (ParticleSystem system in focus)
        {
            if (system.name == componentName)
            {
                return system;
            }
        }
        return null;
    }

    private void LateParticelSet(ITimeStep dt)
    {
        // Flame and smoke always get the same rate; the emission flags set in ApplySettings decide
        // which one is visible.
        _flame.EmissionRate = baseEmissionRate * Data.ParticleFactor.Us;
        _smoke.EmissionRate = baseEmissionRate * Data.ParticleFactor.Us;
    }

    public void SetDefaultSmoke()
    {
        Data.Color.Us = _defaultSmokeColor;
    }

    private void ApplySettings()
    {
        _flame.StartSpeed = Data.Speed.Us;
        _smoke.StartSpeed = Data.Speed.Us;
        _flame.StartSize = Data.Size.Us;
        // Smoke particles start at twice the flame size, so Size 1 gives smoke size 2.
        _smoke.StartSize = Data.Size.Us * 2f;

        // MainModule is a struct handle, so writing through this local copy still changes the
        // particle system.
        ParticleSystem.MainModule smokeFromFlameMain = _smokeFromFlame.main;
        smokeFromFlameMain.startSize = Data.Size.Us;

        _instancedSmokeMaterial.SetColor("_TintColor", Data.Color.Us);
        // When the colour equals the captured default, the trailing smoke material keeps its
        // current tint.
        if (Data.Color.Us != _defaultSmokeColor)
        {
            _instancedSmokeFromFlameMaterial.SetColor("_TintColor", Data.Color.Us);
        }

        SetGravity(Data.Gravity.Us, _flame.GetSystem(), _smoke.GetSystem(), _smokeFromFlame);
        SetDrag(Data.Drag.Us, _flame.GetSystem(), _smoke.GetSystem(), _smokeFromFlame);
        SetLifetime(Data.Lifetime.Us, _flame.GetSystem(), _smoke.GetSystem(), _smokeFromFlame);

        // Flame and smoke types turn on their own system; any other emission type turns both off.
        if (Data.EmissionType.Us == EmissionType.flame)
        {
            _flame.EnableEmission = true;
            _smoke.EnableEmission = false;
        }
        else if (Data.EmissionType.Us == EmissionType.smoke)
        {
            _flame.EnableEmission = false;
            _smoke.EnableEmission = true;
        }
        else
        {
            _flame.EnableEmission = false;
            _smoke.EnableEmission = false;
        }
    }

    private void SetLifetime(float lifeTime, params ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem system in particleSystems)
        {
            ParticleSystem.MainModule main = system.main;
            main.startLifetime = lifeTime;
        }
    }

    private void SetGravity(float gravity, params ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem system in particleSystems)
        {
            ParticleSystem.MainModule main = system.main;
            main.gravityModifier = gravity;
        }
    }

    private void SetDrag(float drag, params ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem system in particleSystems)
        {
            ParticleSystem.LimitVelocityOverLifetimeModule limitVelocity = system.limitVelocityOverLifetime;
            limitVelocity.dragMultiplier = drag;
            // A limit of 2000 with drag scaling off means the drag value alone slows particles,
            // the same for every particle size.
            limitVelocity.limit = 2000f;
            limitVelocity.enabled = true;
            limitVelocity.multiplyDragByParticleSize = false;
        }
    }

    private void SetUpBasics(params ParticleSystem[] particleSystems)
    {
        foreach (ParticleSystem system in particleSystems)
        {
            ParticleSystem.MainModule main = system.main;
            // Each system is capped at 2000 particles, and a curve of 1 makes particles take on
            // the emitter's full velocity.
            main.maxParticles = 2000;
            ParticleSystem.InheritVelocityModule inheritVelocity = system.inheritVelocity;
            inheritVelocity.enabled = true;
            inheritVelocity.curve = 1f;
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Smoke Generator", true), _locFile.Get("SpecialDescription", "Decorative block that can be set for various smoke and flame effects.", true));
        // Mirrors the three emission branches in ApplySettings.
        if (Data.EmissionType.Us == EmissionType.smoke)
        {
            tip.Add(Position.Middle, _locFile.Get("FunctionSmoke", "Currently generating smoke", true));
        }
        else if (Data.EmissionType.Us == EmissionType.flame)
        {
            tip.Add(Position.Middle, _locFile.Get("FunctionFlame", "Currently generating flame", true));
        }
        else
        {
            tip.Add(Position.Middle, _locFile.Get("FunctionStopped", "Currently stopped", true));
        }
    }

    public override void Secondary(Transform T)
    {
        // The settings window is pushed onto the GUI stack rather than replacing the open one.
        new SmokeGeneratorUi(this).ActivateGui(GuiActivateType.Stack);
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        v.FindDelimiterAndSpoolToIt(DelimiterType.SmokeSettings, false);
        // Settings are read only when at least three values follow the delimiter, in the order
        // size, speed, emission type as an int. Gravity, drag, lifetime and particle factor are
        // not read here.
        int settingsCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.SmokeSettings, false);
        if (settingsCount >= 3)
        {
            Data.Size.Us = v.GetNextFloat();
            Data.Speed.Us = v.GetNextFloat();
            Data.EmissionType.Us = (EmissionType)v.GetNextInt();
        }

        v.FindDelimiterAndSpoolToIt(DelimiterType.SmokeColor, false);
        int colorCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.SmokeColor, false);
        // Colour needs four floats in RGBA order; with fewer, the captured default colour is
        // restored instead.
        if (colorCount >= 4)
            Data.Color.Us = new Color(v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat());
        else
            SetDefaultSmoke();
    }
}

public class HeliBlock : HelicopterComponent
{
    public static ILocFile _locFile = Loc.GetFile("Heli_Block");

    /// <summary>
    /// Both stay at 1 until the first feeler pass.
    /// </summary>
    private int _radius = 1;
    private float _efficacy = 1f;

    protected override int ConnectionType
    {
        get { return 1; }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // Stored on the construct or sub-construct that owns the block, where the smoke
            // generator uses the main construct.
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.HelibladeStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.HelibladeStore.Remove(this);
        }
    }

    public override void FeelerFlowDown(HeliSpinnerFeeler feeler)
    {
        base.FeelerFlowDown(feeler);
        // Radius grows by one per blade along the feeler path. A feeler arriving with Radius 3
        // leaves with 4, giving efficacy sqrt(4) = 2 added to the governing block's counter.
        feeler.Radius++;
        // The floor of 1 keeps efficacy at least 1 even if the feeler's radius is zero or
        // negative.
        _radius = Mathf.Max(1, feeler.Radius);
        _efficacy = Mathf.Sqrt(_radius);
        feeler.Node.GoverningBlock.BladeEfficacy.InThreadCounter += _efficacy;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Dedi-blade", true), _locFile.Get("SpecialDescription", "Blade of the dedicated helicopter blade system", true));
        // Thrust data is shown only when attached, but the radius and boost line always shows,
        // using the values from the last feeler pass or the defaults.
        if (Node != null && Node.GoverningBlock != null)
            Node.GoverningBlock.AppendThrustData(tip, 500);
        tip.Add(Position.Middle, _locFile.Format("Tip_BladeProvidingBoost", "Blade placed {0}m from the pole which provides a boost of <<{1}>> to the lift produced by the blade.", _radius, Rounding.R1(_efficacy)));
    }
}

public class HelicopterBlade : HelicopterBladeAlwaysRelative
{
    public static ILocFile _locFile = Loc.GetFile("Heli_Blade");

    public override void GetMode()
    {
        // The block's world up is turned into a construct-local direction and rounded. Mode
        // becomes 1 only when it matches local up, and is left unchanged otherwise.
        if (Vectors.Round(((IAllConstructBlock)MainConstruct).SafeGlobalDirectionToLocalDirection(GameWorldUp)) == Vector3.up)
        {
            mode = 1;
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        // The lift figure is the shared static on the base class, not a per-block value.
        return new BlockTechInfo()
            .AddSpec(_locFile.Get("TechInfo_ForcePerAngVel", "Force per angular velocity", true), HelicopterBladeAlwaysRelative.lift)
            .AddStatement(_locFile.Get("TechInfo_VerticalWorldUpwards", "When placed vertical force will be world-upwards", true))
            .AddStatement(_locFile.Get("TechInfo_HorizontalBladeUpwards", "When placed horizontally force will be applied in blade-upwards direction", true))
            .AddStatement(_locFile.Get("TechInfo_StopsAt0", "Stops working when air density reaches 0 at high altitudes", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Marks the tooltip as information only.
        tip.InfoOnly = true;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Helicopter blade", true), _locFile.Get("SpecialDescription", "Provides always-up lift when placed horizontally or lift in the upwards direction of the blade when placed vertically while spun at an angular velocity", true));
        // Mode 1, set by GetMode, selects the world-vertical message; any other mode gives the
        // blade-upwards message.
        if (mode == 1)
        {
            tip.Add(Position.Middle, _locFile.Get("Return_LiftForceAlwaysWorldVertical", "Lift force always applied world-vertical due to placement", true));
        }
        else
        {
            tip.Add(Position.Middle, _locFile.Get("Return_LiftForceAlwaysBladeUpwards", "Lift force always applied blade-upwards or blade-downwards due to placement", true));
        }
    }
}
