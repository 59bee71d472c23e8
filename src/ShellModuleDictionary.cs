/*
 * Builds and serves one shared catalogue of shell module templates, keyed by module type, each
 * with its localised name and description, model loader, placement and stat modifiers. The
 * singleton is created lazily; its constructor fills the catalogue once and then rebuilds it from
 * scratch whenever the language changes, so names and descriptions follow the current locale.
 * Every entry goes through Add, which stamps the key onto the module and its default parameters
 * before storing it. Callers read single entries through GetModule, which redirects one type and
 * logs misses, or take a placement-sorted copy of all entries. Test teardown clears the catalogue,
 * drops the instance and detaches the language handler, so the next access builds a fresh one.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

/// <summary>
/// Holds exactly one ShellModule per registered type; the set of types and their values are fixed
/// by GenerateDictionary, and only the localised text changes between rebuilds.
/// </summary>
public class ShellModuleDictionary {
    /// <summary>
    /// Null until first access and again after TearDown; a non-null value means the catalogue is
    /// filled and the language handler is registered.
    /// </summary>
    private static ShellModuleDictionary _instance;
    /// <summary>
    /// Static, so the localisation file is fetched once when the type is first used, before any
    /// instance exists. It survives TearDown and is reused by every rebuilt instance.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("APS_ShellModuleDictionary");

    /// <summary>
    /// Lazy creation: the first read runs the private constructor, and later reads return the same
    /// object until TearDown resets the field.
    /// </summary>
    public static ShellModuleDictionary Instance => _instance ?? ( _instance = new ShellModuleDictionary() );

    /// <summary>
    /// Public and mutable, but GenerateDictionary clears and refills it, so entries added or
    /// changed from outside are lost on the next language change.
    /// </summary>
    public Dictionary<ShellModuleType, ShellModule> ModuleDictionary = new Dictionary<ShellModuleType, ShellModule>();

    /// <summary>
    /// The catalogue is filled before the language handler is registered, so the instance is usable
    /// as soon as the constructor returns, without waiting for a language event.
    /// </summary>
    private ShellModuleDictionary() {
        GenerateDictionary();
        // Each language change reruns the whole build, replacing every module object rather than
        // updating text in place.
        GameEvents.LanguageChanged.RegWithEvent( GenerateDictionary, false );
        // Registers TearDown so test runs do not carry one instance, or its event subscription,
        // into the next.
        TestTearDown.RegisterForSingletonTeardown( TeardownPhase.Singleton_Release, TearDown );
    }

    /// <summary>
    /// Order matters: with _instance nulled but the handler still registered, a language change
    /// would keep rebuilding this orphaned dictionary, so the handler is detached here as well.
    /// </summary>
    private void TearDown() {
        ModuleDictionary.Clear();
        _instance = null;
        GameEvents.LanguageChanged.UnregWithEvent( GenerateDictionary );
    }

    /// <summary>
    /// Clears first because Add uses Dictionary.Add, which throws on a key that is already present;
    /// without the clear, the first language change would fail on the first entry. Each run creates
    /// new ShellModule objects, so references that callers got before a rebuild keep pointing at
    /// the old, no longer stored objects.
    /// </summary>
    private void GenerateDictionary() {
        ModuleDictionary.Clear();

        // Add returns the stored module, so entries that need non-default values keep a local and
        // set them afterwards. Because it is the same object reference, changes made after
        // insertion show up in the dictionary.
        var altFuse = Add( ShellModuleType.AltitudeFuse, new ShellModule( _locFile.Get( "Type_AltFuse", "Altitude Fuse" ),
                _locFile.Get( "Type_AltFuse_Desc", "Ability to set an Altitude or Target Altitude for shell detonation." ),
                new GameObjectLoader( "adv shell altitude fuse" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier,
                AdvCannonConstants.GeneralAPModifier, AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Default window for the altitude fuse: above 50 and below -50.
        altFuse.DefaultParameters.AltitudeToExplodeAbove = 50f;
        altFuse.DefaultParameters.AltitudeToExplodeBelow = -50f;
        // Fuse modules share the MaxFuseLength cap; the same constant is used for the timed,
        // penetration depth and inertial fuses and for the ejection defuser.
        altFuse.MaximumLength = AdvCannonConstants.MaxFuseLength;

        // Passes literal 0.1 in the two slots where other entries pass kinetic and AP modifier
        // constants; the shaped charge head below uses the same pair.
        Add( ShellModuleType.SquashHead, new ShellModule( _locFile.Get( "Type_SquashHead", "Squash Head" ),
                _locFile.Get( "Type_SquashHead_Desc",
                        "Concentrates explosives placed directly behind it into a shockwave that can create interior spalling and destroy chunks of vehicle walls." ),
                new GameObjectLoader( "adv shell squash" ), ShellPlacement.ShellFront, 0.1f, 0.1f,
                AdvCannonConstants.HeadMediumSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        // Default timer for the timed fuse is 15.
        var timedFuse = Add( ShellModuleType.TimedFuse, new ShellModule( _locFile.Get( "Type_TimedFuse", "Timed fuse" ),
                _locFile.Get( "Type_TimedFuse_Desc", "Ability to set a timer for shell detonation" ), new GameObjectLoader( "adv shell timed fuse" ),
                ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        timedFuse.DefaultParameters.TimedFuseLength = 15f;
        timedFuse.MaximumLength = AdvCannonConstants.MaxFuseLength;

        // Two defaults: a penetration depth of 5 and a time since first surface of 0.01.
        var penFuse = Add( ShellModuleType.PenetrationDepthFuse, new ShellModule( _locFile.Get( "Type_PenDepthFuse", "Penetration depth fuse" ),
                _locFile.Get( "Type_PenDepthFuse_Desc", "Ability to detonate after passing X meters of armour or Y seconds after hitting the first surface." ),
                new GameObjectLoader( "adv shell fuse penetrationdepth" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier,
                AdvCannonConstants.GeneralAPModifier, AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        penFuse.DefaultParameters.PenetrationDepthLength = 5f;
        penFuse.DefaultParameters.TimeSinceFirstSurface = 0.01f;
        penFuse.MaximumLength = AdvCannonConstants.MaxFuseLength;

        // Rear placement; the recoil effect in its description is not set here, only general
        // modifiers are passed.
        Add( ShellModuleType.GravitonRam, new ShellModule( _locFile.Get( "Type_GravRam", "Graviton Ram" ),
                _locFile.Get( "Type_GravRam_Desc",
                        "The shell will exert a force equal to its unmitigated recoil on the vehicle it hits. Slightly reduces kinetic damage." ),
                new GameObjectLoader( "adv shell graviton ram" ), ShellPlacement.ShellRear, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Stored under CappedHead although its localisation keys say heavy head; lookups go by the
        // enum key, so renaming the text does not affect callers.
        Add( ShellModuleType.CappedHead, new ShellModule( _locFile.Get( "Type_HeavyHead", "Heavy head" ),
                _locFile.Get( "Type_HeavyHead_Desc", "Shell with high kinetic damage, but low armor piercing. Ideal against softer targets." ),
                new GameObjectLoader( "adv shell apcapped" ), ShellPlacement.ShellFront, AdvCannonConstants.HeadMediumKineticModifier,
                AdvCannonConstants.HeadMediumApModifier, AdvCannonConstants.HeadMediumSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Stored under CompositeHead with the APHead localisation keys; it takes the HeadFast
        // kinetic, AP and speed constants.
        Add( ShellModuleType.CompositeHead, new ShellModule( _locFile.Get( "Type_APHead", "Armor piercing head" ),
                _locFile.Get( "Type_APHead_Desc",
                        "High velocity and armor piercing, medium kinetic damage. Ideal against medium-strong armor and for most shells with a penetration depth fuse." ),
                new GameObjectLoader( "adv shell composite" ), ShellPlacement.ShellFront, AdvCannonConstants.HeadFastKineticModifier,
                AdvCannonConstants.HeadFastApModifier, AdvCannonConstants.HeadFastSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Shares HeadFastSpeedModifier with the composite and sabot heads but has its own
        // HeadSkimmerApModifier. The skim behaviour in the text is not configured here.
        Add( ShellModuleType.SkimmerTip, new ShellModule( _locFile.Get( "Type_SkimmerTip", "Skimmer Tip" ),
                _locFile.Get( "Type_SkimmerTip_Desc",
                        "The shell will have a 100% chance to skim back off the water surface and up into the air. Increases the angle of incident for skimming from 15% to 30%." ),
                new GameObjectLoader( "shell skimmer head" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier,
                AdvCannonConstants.HeadSkimmerApModifier, AdvCannonConstants.HeadFastSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // The 25 percent payload reduction named in the description is not applied by this entry;
        // it only supplies the HeadSabot kinetic and AP constants.
        Add( ShellModuleType.SabotHead, new ShellModule( _locFile.Get( "Type_SabotHead", "Sabot head" ),
                _locFile.Get( "Type_SabotHead_Desc",
                        "High velocity and even higher armor penetration/lower kinetic damage than the AP head, for use against extremely hard targets. Presence of this head sets HE/EMP/frag/flak damage to 25%." ),
                new GameObjectLoader( "adv shell sabot head" ), ShellPlacement.ShellFront, AdvCannonConstants.HeadSabotKineticModifier,
                AdvCannonConstants.HeadSabotApModifier, AdvCannonConstants.HeadFastSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Same literal 0.1 kinetic and AP values as the squash head, also with the medium speed
        // and weak head health constants.
        Add( ShellModuleType.ShapedHead, new ShellModule( _locFile.Get( "Type_ShapedChargeHead", "Shaped charge head" ),
                _locFile.Get( "Type_ShapedChargeHead_Desc",
                        "Uses immediately connected explosive warheads to blast a stream of super heated armour piercing copper into the target." ),
                new GameObjectLoader( "adv shell shaped" ), ShellPlacement.ShellFront, 0.1f,
                0.1f, AdvCannonConstants.HeadMediumSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        // The HE, flak, EMP and frag heads below all receive the same four modifiers: general
        // kinetic, weak AP, slow head speed and weak head health.
        Add( ShellModuleType.HeHead,
                new ShellModule( _locFile.Get( "Type_HEHEad", "HE head" ), _locFile.Get( "Type_HEHEad_Desc", "Slow head that creates an explosion on detonation." ),
                        new GameObjectLoader( "adv shell hehead" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                        AdvCannonConstants.HeadSlowSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        Add( ShellModuleType.FlakHead, new ShellModule( _locFile.Get( "Type_FlakHead", "Flak head" ),
                _locFile.Get( "Type_FlakHead_Desc", "Slow head that creates an explosion. Higher radius, lower damage and is weaker against armor than a standard HE warhead" ),
                new GameObjectLoader( "adv shell flakhead" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                AdvCannonConstants.HeadSlowSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        Add( ShellModuleType.EmpHead,
            new ShellModule( _locFile.Get( "Type_EMPHead", "EMP head" ), _locFile.Get( "Type_EMPHead_Desc", "Slow head with an EMP charge." ),
                    new GameObjectLoader( "adv shell emphead" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                    AdvCannonConstants.HeadSlowSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        // Kept in a local to set fragment spread defaults after insertion.
        var frag = Add( ShellModuleType.FragHead,
            new ShellModule( _locFile.Get( "Type_FragHead", "Frag head" ), _locFile.Get( "Type_FragHead_Desc", "Slow head that creates a cloud of shrapnel on detonation." ),
                    new GameObjectLoader( "adv shell fraghead" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                    AdvCannonConstants.HeadSlowSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        // Default cone angle of 60 with no elevation offset; the frag warhead body gets the same
        // pair.
        frag.DefaultParameters.FragConeAngle = 60;
        frag.DefaultParameters.FragElevationAngleOffset = 0f;

        // Unlike the shaped charge head, the secondary may sit anywhere in the shell (ShellAny)
        // rather than only at the front.
        Add( ShellModuleType.ShapedChargeSecondary, new ShellModule( _locFile.Get( "Type_ShapedChargeSecondary", "Shaped charge secondary" ),
            _locFile.Get( "Type_ShapedChargeSecondary_Desc",
                "Uses explosive charges connected behind it to blast a stream of super heated armour piercing copper into the target. Allows dual warhead HEAT shells for penetration of ERA armour. A secondary warhead is 80% as powerful as a primary one with the same number of HE modules." ),
            new GameObjectLoader( "adv shell shaped secondary" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier,
            AdvCannonConstants.WeakAPModifier, AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // The only entry with a literal speed value, 0.95 in the speed slot.
        var stabFin = Add( ShellModuleType.StabilisingFin,
            new ShellModule( _locFile.Get( "Type_StabFinBody", "Stabiliser fin body" ), _locFile.Get( "Type_StabFinBody_Desc", "Increases accuracy at the expense of speed." ),
                    new GameObjectLoader( "adv shell fins" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                    0.95f, AdvCannonConstants.GeneralHealthModifier ) );

        // Sets an inaccuracy modifier of 0.2 and a cap of 0.3 on length; no other entry here sets
        // RelativeInaccuracyModifier.
        stabFin.RelativeInaccuracyModifier = 0.2f;
        stabFin.MaximumLength = 0.3f;

        // A body counterpart to the frag head, with ShellAny placement and general speed instead
        // of slow head speed.
        var fragWarhead =
            Add( ShellModuleType.FragWarhead, new ShellModule( _locFile.Get( "Type_FragWarheadBody", "Frag warhead body" ), _locFile.Get( "Type_FragWarheadBody_Desc", "Creates a cloud of shrapnel on detonation." ),
                    new GameObjectLoader( "adv shell flak" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                    AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Same defaults as the frag head, so both frag modules start with a cone angle of 60 and
        // no elevation offset.
        fragWarhead.DefaultParameters.FragConeAngle = 60;
        fragWarhead.DefaultParameters.FragElevationAngleOffset = 0f;

        // Uses the same four modifiers as the EMP, smoke and flak warhead bodies.
        Add( ShellModuleType.HeWarhead,
            new ShellModule( _locFile.Get( "Type_HEWarheadBody", "HE warhead body" ), _locFile.Get( "Type_HEWarheadBody_Desc", "Creates an explosion on detonation" ),
                    new GameObjectLoader( "adv shell he" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                    AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // The only entry using the Body kinetic, speed and health constants.
        Add( ShellModuleType.SolidWarhead,
            new ShellModule( _locFile.Get( "Type_SolidWarheadBody", "Solid warhead body" ), _locFile.Get( "Type_SolidWarheadBody_Desc", "Adds a large amount of mass for kinetic damage, and allows for faster flight." ),
                    new GameObjectLoader( "adv shell solid" ), ShellPlacement.ShellAny, AdvCannonConstants.BodyKineticModifier, AdvCannonConstants.GeneralAPModifier,
                    AdvCannonConstants.BodySpeedModifier, AdvCannonConstants.BodyHealthModifier ) );

        // Uses the dedicated Sabot constants for kinetic, AP and speed, with general health.
        Add( ShellModuleType.SabotWarhead,
            new ShellModule( _locFile.Get( "Type_SabotWarheadBody", "Sabot warhead body" ), _locFile.Get( "Type_SabotWarheadBody_Desc", "Increases AP but reduces kinetic damage. Presence of this warhead sets HE/EMP/frag/flak damage to 25%." ),
                    new GameObjectLoader( "adv shell sabot" ), ShellPlacement.ShellAny, AdvCannonConstants.SabotKineticModifier, AdvCannonConstants.SabotApModifier,
                    AdvCannonConstants.SabotSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // One of only two entries with Casing placement; the other is the railgun casing.
        var casing = Add( ShellModuleType.PropellantCasing, new ShellModule( _locFile.Get( "Type_GunCasing", "Gunpowder casing" ),
                _locFile.Get( "Type_GunCasing_Desc", "Standard propellant.\nCasings only count as 1/4 a normal part for ammo cost and reload calculations." ),
                new GameObjectLoader( "adv shell powder" ), ShellPlacement.Casing, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Both casings override RelativeAmmoCost with CasingCostModifier; all other modules keep
        // their default cost.
        casing.RelativeAmmoCost = AdvCannonConstants.CasingCostModifier;

        // Built like the gunpowder casing apart from its text and loader; the rail energy effect
        // is not set here.
        var railCasing =
            Add( ShellModuleType.RailCasing,
                new ShellModule( _locFile.Get( "Type_RailgunCasing", "Railgun casing" ),
                        _locFile.Get( "Type_RailgunCasing_Desc", "Increases the maximum rail energy that can be used to fire the shell.\nCasings only count as 1/4 a normal part for ammo cost and reload calculations." ),
                        new GameObjectLoader( "adv shell rail casing" ), ShellPlacement.Casing,
                        AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier, AdvCannonConstants.GeneralSpeedModifier,
                        AdvCannonConstants.GeneralHealthModifier ) );

        // Same reduced ammo cost as the gunpowder casing.
        railCasing.RelativeAmmoCost = AdvCannonConstants.CasingCostModifier;

        Add( ShellModuleType.EmpWarhead,
                new ShellModule( _locFile.Get( "Type_EMPWarhead", "EMP warhead" ), _locFile.Get( "Type_EMPWarhead_Desc", "Contains an EMP charge." ),
                        new GameObjectLoader( "adv shell EMP" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                        AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Front placement with its own HeadHp kinetic and AP constants and the medium head speed.
        Add( ShellModuleType.HollowPoint,
                new ShellModule( _locFile.Get( "Type_HollowHead", "Hollow point head" ), _locFile.Get( "Type_HollowHead_Desc",
                        "The hollow point head converts kinetic to impact damage. Impact damage ignores armor stacking and is not reduced by angled armor. If the block hit by it is destroyed the remaining damage is passed on to neighbouring blocks." ),
                        new GameObjectLoader( "adv shell hollow point" ), ShellPlacement.ShellFront, AdvCannonConstants.HeadHpKineticModifier,
                        AdvCannonConstants.HeadHpApModifier, AdvCannonConstants.HeadMediumSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // The speed and inaccuracy changes in its description are not encoded here; it gets the
        // general speed modifier and only a length cap is set below.
        var baseBleed =
            Add( ShellModuleType.BaseBleed, new ShellModule( _locFile.Get( "Type_BaseBleeder", "Base Bleeder" ),
                _locFile.Get( "Type_BaseBleeder_Desc", "Increases the shell's speed modifier by 0.15, but also destabilizes it so inaccuracy is multiplied by 1.35." ),
                new GameObjectLoader( "adv shell base bleed" ), ShellPlacement.ShellRear, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Short modules are capped at 0.1 in length: base bleeder, supercavitation base, grav
        // compensator and tracer.
        baseBleed.MaximumLength = 0.1f;

        // Besides its own key, this entry answers lookups for ProximityFuse through the redirect
        // in GetModule.
        var inertialFuse = Add( ShellModuleType.InertialFuse, new ShellModule( _locFile.Get( "Type_InertialFuse", "Inertial Fuse" ),
            _locFile.Get( "Type_InertialFuse_Desc", "This fuse detonates when a course change is measured. Ricochets, shield reflections and water skims can set this off." ),
            new GameObjectLoader( "adv shell inertial fuse" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
            AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Default angle change threshold of 10 before detonation.
        inertialFuse.DefaultParameters.AngleChangeBeforeExplode = 10f;
        inertialFuse.MaximumLength = AdvCannonConstants.MaxFuseLength;

        // Same four modifiers as the HE and EMP warhead bodies; the gauge limit in its text is not
        // checked here.
        Add( ShellModuleType.SmokeWarhead, new ShellModule( _locFile.Get( "Type_SmokeWarhead", "Smoke Warhead" ),
                _locFile.Get( "Type_SmokeWarhead_Desc", "The smoke warhead will release a smoke cloud upon shell detonation. It will only do this if it is of gauge 0.2m (20cm) or higher." ),
                new GameObjectLoader( "adv shell smoke" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Stored under Flak, a separate key from FlakHead, so the two coexist in the dictionary.
        Add( ShellModuleType.Flak, new ShellModule( _locFile.Get( "Type_FlakWarhead", "Flak Warhead" ),
            _locFile.Get( "Type_FlakWarhead_Desc", "The flak warhead creates an explosion that is larger in radius, is less damaging and is weaker against armor than a standard HE warhead." ),
            new GameObjectLoader( "adv shell flack" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
            AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.WeakHealthModifier ) );

        // Rear placement with a 0.1 length cap set below; the water and payload effects in the
        // text are not configured here.
        var waterPen = Add( ShellModuleType.WaterPenetrator, new ShellModule( _locFile.Get( "Type_CavBase", "Supercavitation base" ),
            _locFile.Get( "Type_CavBase_Desc", "The supercavitation base removes 90% of the slow down incurred by water. It also removes entirely the chance of a projectile 'skimming' off the water. They lower warhead payloads to 75% of standard(exp,frag,emp)." ),
            new GameObjectLoader( "adv shell waterpen" ), ShellPlacement.ShellRear, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
            AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        waterPen.MaximumLength = 0.1f;

        // General modifiers in all four slots; only the length cap below differs from a default
        // entry.
        var gravComp = Add( ShellModuleType.GravCompensator, new ShellModule( _locFile.Get( "Type_GravComp", "Grav. compensator" ),
            _locFile.Get( "Type_GravComp_Desc",
                "The grav. compensator adds a down force where possible to simulate the gravity strength of the aiming/firing altitude at all higher altitudes. This helps maintain accuracy when firing on high trajectories." ),
            new GameObjectLoader( "adv shell rectifier" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
            AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        gravComp.MaximumLength = 0.1f;

        // The entry with the most overrides: tracer width, colour, length cap and detectability.
        var tracer = Add( ShellModuleType.VisibleFlare, new ShellModule( _locFile.Get( "Type_Tracer", "Visible Tracer" ), _locFile.Get( "Type_Tracer_Desc",
                "The visible tracer increases the accuracy of shots fired after it as long as the subsequent shots are fairly quickly fired and have the same or similar muzzle velocity. Tracers make the shell more detectable for enemy counter-measures." ),
                new GameObjectLoader( "adv shell flare" ), ShellPlacement.ShellRear, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
                AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        // Defaults to a width of 2 and red colour; DetectabilityFactor is 1.5 and is set on no
        // other entry.
        tracer.DefaultParameters.TracerWidth = 2f;
        tracer.DefaultParameters.VisibleFlareRealColor = Color.red;
        tracer.MaximumLength = 0.1f;
        tracer.DetectabilityFactor = 1.5f;

        // Front placement with fast head speed and weak AP and head health; the payload reduction
        // in its description is not applied by this entry.
        Add( ShellModuleType.ShieldBuster, new ShellModule( _locFile.Get( "Type_Disruptor", "Disruptor Conduit" ), _locFile.Get( "Type_Disruptor_Desc",
            "The disruptor conduit scrambles shields it passes through, reducing their effective strength. This effect scales with the EMP charge of the shell. Delicate electronics take up a lot of space, reducing strength of all payloads to 50%." ),
            new GameObjectLoader( "adv shell shield buster" ), ShellPlacement.ShellFront, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.WeakAPModifier,
            AdvCannonConstants.HeadFastSpeedModifier, AdvCannonConstants.HeadWeakHealthModifier ) );

        // Loads the asset named "adv shell proximity fuse"; this is separate from the
        // ProximityFuse type, which resolves to the inertial fuse in GetModule.
        var defuser = Add( ShellModuleType.SafetyEjectionDefuse, new ShellModule( _locFile.Get( "Type_Defuser", "Emergency ejection defuse" ), _locFile.Get( "Type_Defuser_Desc",
            "This component is linked to the ejecting system attached to the autoloader and will automatically defuse the shell prior to its ejection, making it totally harmless. WARNING: works only when the shells are ejected." ),
            new GameObjectLoader( "adv shell proximity fuse" ), ShellPlacement.ShellAny, AdvCannonConstants.GeneralKineticModifier, AdvCannonConstants.GeneralAPModifier,
            AdvCannonConstants.GeneralSpeedModifier, AdvCannonConstants.GeneralHealthModifier ) );

        defuser.MaximumLength = AdvCannonConstants.MaxFuseLength;
    }

    /// <summary>
    /// Writes the key into both the module and its DefaultParameters, so a module taken from the
    /// dictionary always reports the type it is stored under. Dictionary.Add throws
    /// ArgumentException on a duplicate key, so each type can be registered only once per rebuild.
    /// </summary>
    private ShellModule Add( ShellModuleType type, ShellModule part ) {
        part.Type = type;
        part.DefaultParameters.Type = type;
        ModuleDictionary.Add( type, part );
        return part;
    }

    /// <summary>
    /// Returns the shared stored instance, not a copy, so a caller that modifies it changes it for
    /// all callers until the next rebuild. A missing type yields null after an error is logged, so
    /// callers must handle null.
    /// </summary>
    public ShellModule GetModule( ShellModuleType type ) {
        ShellModule module = null;

        // GenerateDictionary never adds a ProximityFuse entry; without this redirect every such
        // lookup would miss and return null. For example, asking for ProximityFuse returns the
        // Inertial Fuse module, whose Type is InertialFuse.
        if ( type == ShellModuleType.ProximityFuse )
            type = ShellModuleType.InertialFuse;

        // On a miss TryGetValue leaves module null, which the check below treats as not found.
        ModuleDictionary.TryGetValue( type, out module );

        // Outside unit tests, a found module is also checked for a loaded game object; the module
        // is still returned even if that check logs an error.
        if ( module == null )
            AdvLogger.LogError( "Tried to get a module out of the shell module dictionary but never found it." );
        else if ( !Get.IsUnitTesting && module.GameObjectLoader.Get() == null )
                AdvLogger.LogError( "The module returned had a null gameobject" );

        return module;
    }

    /// <summary>
    /// Builds a new list on each call, so sorting or editing it leaves the dictionary untouched,
    /// though the module objects inside are shared.
    /// </summary>
    public List<ShellModule> GetAllModulesTypes() {
        var modules = ModuleDictionary.Values.ToList();
        // Groups modules by Placement. List.Sort is not stable and dictionary value order is
        // unspecified, so the order of modules with the same placement can vary between calls or
        // rebuilds.
        modules.Sort( ( x, y ) => x.Placement.CompareTo( y.Placement ) );
        return modules;
    }
}
