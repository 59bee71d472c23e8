/*
 * Builds the static registry of ACB actions. RecreateData clears the category and descriptor
 * registries, creates NONE, registers categories under localised group headings, and then
 * registers each action with its labels, unit, variable data or toggle list, and an activation
 * delegate. Most categories carry a function that collects target blocks from a main construct;
 * the static Get* helpers supply those collections where blocks must be filtered or merged. An
 * action delegate takes either a target block plus the executing ControlBlock, or only the
 * ControlBlock. Every public CreateNew overload funnels into one private factory that constructs
 * the descriptor and then calls PostInit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Blocks;
using SeltaVel.Blocks.ACB;
using SeltaVel.Blocks.BlueprintSpawner;
using SeltaVel.Blocks.RingShields;
using SeltaVel.Blocks.SoundBlocks;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Control;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts;
using static SeltaVel.Ui.Layouts.TogglesFtD;
using UnityEngine;
using Color = UnityEngine.Color;
using SeltaVel.Ftd.Blocks_AI;
using SeltaVel.Ftd.Detection.Datas;
using SeltaVel.Ftd.Factories;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Blocks.SteamEngines.Valves;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Blocks.DecorativeBlocks;
using SeltaVel.Core.Timing;

/// <summary>
/// Describes an ACB's action
/// </summary>
public class ACB_ActionDesc : ACB_DataDesc<ACB_ActionDesc, ACB_ActionsCategory>
{
    /// <summary>
    /// Localisation file for the category group headings, category names and tooltips, loaded once
    /// when the type is initialised. Each _locFile.Get call below passes a key together with an
    /// English text. Action names and descriptions given to CreateNew are plain strings and are not
    /// looked up here.
    /// </summary>
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("ControlBlock");

    /// <summary>
    /// The variable attached to the action
    /// </summary>
    public readonly ACB_VariableDesc VariableDesc ;

    /// <summary>
    /// Descriptor for ACB_ActionType.ActionNone. It is null until RecreateData runs, and each run
    /// assigns a fresh instance, so code holding an older reference must read the field again after
    /// the data is recreated.
    /// </summary>
    public static ACB_ActionDesc NONE = null ;
    
    // Blocks types only
    public static IEnumerable GetBlocks<BlockType>(IMainConstructBlock TheMainConstruct)
    {
        // Looks up the whole block catalogue of the construct by the short class name
        // typeof(BlockType).Name, without namespace. The method group GetBlocks<T> is passed
        // directly as the block getter for several categories in RecreateData, such as turrets,
        // LAMS, steam valves and sound blocks.
        return TheMainConstruct.iBlockTypeStorage.EntireBlockCatalogue.GetBlockListingByClassName(typeof(BlockType).Name);
    }
    
    // Propulsion
    public static IEnumerable GetPropulsionComponents(IMainConstructBlock TheMainConstruct)
    {
        // Collects propulsion parts from two sources into one list and keeps only objects that
        // implement IHasPropulsion. It is the getter of the propulsion category, whose actions
        // cast each entry to IPowerScale or IYawPitchAngle, or pass it to SetJetColorTo.
        List<IHasPropulsion> Res = new List<IHasPropulsion>();
        // The && short-circuits, so a thruster module with no User is skipped before its User is
        // cast to Block and asked IsAlive. Modules whose user block is no longer alive are skipped
        // as well.
        foreach ( var TheThruster in TheMainConstruct.ThrustersRestricted.Modules )
        if ( ( null != TheThruster.User ) && (TheThruster.User as Block).IsAlive )
        {
            IHasPropulsion TheCasted = TheThruster.User as IHasPropulsion ;
            if ( null != TheCasted ) Res.Add( TheCasted ) ;
        }
        // Spinner blocks are read straight from the spinners store and added only when they
        // implement IHasPropulsion. Both loops append to the same list, with thrusters first.
        foreach ( var TheThruster in TheMainConstruct.iBlockTypeStorage.SpinnersStore.Blocks )
        {
            IHasPropulsion TheCasted = TheThruster as IHasPropulsion ;
            if ( null != TheCasted ) Res.Add( TheCasted ) ;
        }
        
        return Res;
    }
    
    // Doors
    public static IEnumerable GetDoors(IMainConstructBlock TheMainConstruct)
    {
        // Builds one Block list from the catalogue listings for StandardDoor and MovingDoor, with
        // standard doors first. The doors category uses it as its getter, and its two actions cast
        // every entry to IDoor.
        List<Block> Res = new List<Block>();
        IEnumerable StandardList = GetBlocks<StandardDoor>(TheMainConstruct);
        IEnumerable GlitchList = GetBlocks<MovingDoor>(TheMainConstruct);
        foreach ( var TheBlock in StandardList )
        {
            Res.Add( TheBlock as Block);
        }
        foreach ( var TheBlock in GlitchList )
        {
            Res.Add( TheBlock as Block);
        }
        return Res;
    }
    
    // Weapons
    public static IEnumerable GetWeapons(IMainConstructBlock TheMainConstruct)
    {
        // Gathers the weapons of every construct that GetAllConstructsBelowUsAndIncludingUs puts
        // in the list, then appends every detonatable from the main construct's own store. Both
        // feed GunsCategory, which is why FireWeapons handles detonatables as well as
        // ConstructableWeapon.
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        // The call fills RelevantConstructables in place, and each construct it adds contributes
        // its whole WeaponryRestricted.Weapons list. The same walk is repeated in the laser,
        // simple weapon, missile, APS and particle cannon getters below, each with its own filter.
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                Res.Add(TheWeapon);
            }
        }
        // Detonatables come only from the main construct's DetonatableStore, not from the
        // constructs gathered above. Each one is cast straight to Block.
        foreach ( var TheDetonatable in TheMainConstruct.iBlockTypeStorage.DetonatableStore.Objects)
        {
            Res.Add((Block)TheDetonatable);
        }
        return Res;
    }
    
    // Lasers
    public static IEnumerable GetLaserWeapons(IMainConstructBlock TheMainConstruct)
    {
        // Uses the same walk over constructs as GetWeapons, keeping only weapons whose WeaponType
        // is laser and adding no detonatables. The result backs the lasers category, whose colour
        // action SetLasersColor receives these blocks.
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                // The test is on the WeaponType value, not on the runtime class, so any weapon
                // reporting laser is kept whatever its class.
                if ( enumWeaponType.laser == TheWeapon.WeaponType ) Res.Add(TheWeapon);
            }
        }
        return Res;
    }
    
    // Simple weapons
    public static IEnumerable GetSimpleWeapons(IMainConstructBlock TheMainConstruct)
    {
        // Keeps only weapons that cast to WorldWarCannonBase. These feed the simple weapons
        // category, whose idle azimuth and elevation actions cast back to WorldWarCannonBase.
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                // The as-cast yields null for other weapon classes, which are then skipped;
                // subclasses of WorldWarCannonBase pass.
                var casted = TheWeapon as WorldWarCannonBase;
                if ( null != casted ) Res.Add(casted);
            }
        }
        return Res;
    }
    
    // Missile weapons
    public static IEnumerable GetMissileWeapons(IMainConstructBlock TheMainConstruct)
    {
        // Keeps weapons that cast to MissileControl. Both the missiles category and the launch
        // pads category use this getter.
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                var casted = TheWeapon as MissileControl;
                if ( null != casted ) Res.Add(casted);
            }
        }
        return Res;
    }
    
    // APS weapons
    public static IEnumerable GetAPSWeapons(IMainConstructBlock TheMainConstruct)
    {
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                // IsAssignableFrom on the runtime type accepts AdvCannonFiringPiece and any
                // subclass, the same test an is-check would make. The APS actions cast each result
                // back to AdvCannonFiringPiece.
                if ( typeof(AdvCannonFiringPiece).IsAssignableFrom(TheWeapon.GetType()) ) Res.Add(TheWeapon);
            }
        }
        return Res;
    }
    
    // Particle cannons
    public static IEnumerable GetParticleCannons(IMainConstructBlock TheMainConstruct)
    {
        List<Block> Res = new List<Block>();
        List<AllConstruct> RelevantConstructables = new List<AllConstruct>();
        TheMainConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(RelevantConstructables);
        foreach ( var TheConstructable in RelevantConstructables )
        {
            foreach ( var TheWeapon in TheConstructable.WeaponryRestricted.Weapons )
            {
                // ParticleCannon and its subclasses are kept except ParticleCannonMeleeLens
                // instances. As a result, the charge-time and particle-type actions are never
                // given a melee lens through this category.
                if ( typeof(ParticleCannon).IsAssignableFrom(TheWeapon.GetType()) && !( TheWeapon is ParticleCannonMeleeLens) )
                {
                    Res.Add(TheWeapon);
                }
            }
        }
        return Res;
    }

    /// <summary>
    /// Some global functions, used to avoid reimplemnting them several times
    /// </summary>
    public static void SetJetColorTo(Block TheBlock, ControlBlock TheACB)
    {
        // Sets the smoke colour on a Jet or, failing that, on a JetController, using
        // ACB_VariableDesc.GetColor of the action value. Any other propulsion block returned by
        // GetPropulsionComponents passes through unchanged.
        var TheJet = TheBlock as Jet;
        if ( null != TheJet )
        {
            TheJet.Data.SmokeColor.Us = ACB_VariableDesc.GetColor(TheACB.ActionValue) ;
        }
        else
        {
            var TheJetController = TheBlock as JetController;
            if ( null != TheJetController )
            {
                TheJetController.Data.SmokeColor.Us = ACB_VariableDesc.GetColor(TheACB.ActionValue) ;
            }
        }
    }
    /// <summary>
    /// Expects TheBlock to be a Spinners, which the spin block category supplies. It first switches
    /// the block to rotatable mode and only then passes the action value, cast to float, to
    /// SetTargetRotationReverseSignIfNecessary. The action is registered with PhysicUnits.Degrees.
    /// </summary>
    public static void RotateTo(Block TheBlock, ControlBlock TheACB)
    {
        var TheSpin = TheBlock as Spinners;
        TheSpin.SetMode(enumSpinBlockMode.rotatable);
        TheSpin.SetTargetRotationReverseSignIfNecessary((float) TheACB.ActionValue);
    }

    /// <summary>
    /// Forces continuous mode and then writes the action value as the governed rate, in
    /// PhysicUnits.RadsPerSecond as registered. Unlike SetRotationSpeedToIfContinuous, it also
    /// changes the mode of a spinner that was rotatable.
    /// </summary>
    public static void SetRotationSpeedTo(Block TheBlock, ControlBlock TheACB)
    {
        var TheSpin = TheBlock as Spinners;
        TheSpin.SetMode(enumSpinBlockMode.continuous);
        TheSpin.RateControl.GovernedValue.Us = (float) TheACB.ActionValue;
    }
    
    /// <summary>
    /// Changes only the rate and never the mode. The current mode is read from P.Mode, and the
    /// value is written only when that mode is continuous or continuousbackwards, so rotatable
    /// spinners keep their angle control.
    /// </summary>
    public static void SetRotationSpeedToIfContinuous(Block TheBlock, ControlBlock TheACB)
    {
        var TheSpin = TheBlock as Spinners;
        // Example: a value of 10 sent to a rotatable spinner is ignored, while a spinner in
        // continuousbackwards mode gets a GovernedValue of 10 and stays in continuousbackwards.
        if ( enumSpinBlockMode.continuous == (enumSpinBlockMode) TheSpin.P.Mode || enumSpinBlockMode.continuousbackwards == (enumSpinBlockMode) TheSpin.P.Mode ) TheSpin.RateControl.GovernedValue.Us = (float) TheACB.ActionValue;
    }

    /// <summary>
    /// Switches to continuous mode and sets InstaData with StimulusDirection.Left and 1.
    /// InstaSpinReverse is identical except that it uses StimulusDirection.Right. Neither reads the
    /// action value, which is why both are registered with no variable data.
    /// </summary>
    public static void InstaSpin(Block TheBlock, ControlBlock TheACB)
    {
        var TheSpin = TheBlock as Spinners;
        TheSpin.SetMode(enumSpinBlockMode.continuous);
        TheSpin.InstaData = new InstaData(StimulusDirection.Left, 1f);
        // An insta spin factor of 0 is replaced by 1, while any non-zero factor already set on the
        // block is kept as it is.
        if ( TheSpin.P.AdvControllerInstaSpinFactor.Us == 0f )
        {
            TheSpin.P.AdvControllerInstaSpinFactor.Us = 1f;
        }
    }
    
    public static void InstaSpinReverse(Block TheBlock, ControlBlock TheACB)
    {
        var TheSpin = TheBlock as Spinners;
        TheSpin.SetMode(enumSpinBlockMode.continuous);
        TheSpin.InstaData = new InstaData(StimulusDirection.Right, 1f);
        if ( TheSpin.P.AdvControllerInstaSpinFactor.Us == 0f )
        {
            TheSpin.P.AdvControllerInstaSpinFactor.Us = 1f;
        }
    }

    public static void SetPistonVelocity(Block TheBlock, ControlBlock TheACB)
    {
        TelescopicPiston ThePiston = TheBlock as TelescopicPiston;
        // The value is clamped to 0.1–2 before it is stored as ExtensionVelocity: 5 becomes 2, 0
        // becomes 0.1, and 1.5 stays 1.5.
        ThePiston.Parameters.ExtensionVelocity.Us = Mathf.Clamp((float) TheACB.ActionValue, 0.1f, 2f);
    }

    /// <summary>
    /// Enables the mainframe's behaviour packages whose id matches the action value. The value is
    /// chosen through the custom TargetTab.SelectBehaviourAcbUI and compared with each package GUID
    /// run through ConvertGuidToInt.
    /// </summary>
    public static void SetBehaviour(Block TheBlock, ControlBlock TheACB)
    {
        AIMainframe ThisMainFrame = TheBlock as AIMainframe;
        // The double action value is truncated to int, so 12.9 is compared as 12.
        int TheBehaviour = (int) TheACB.ActionValue;
        // Only packages whose RoutineType is behaviour are candidates. The Where query is
        // evaluated lazily by the foreach below.
        var Behaviours = ThisMainFrame.Pack.Packages.Where(t => t.RoutineType == AiRoutineType.behaviour);
        foreach ( var b in Behaviours )
        {
            // There is no break, so every matching package gets EnableBehaviour with its UniqueId,
            // in package order. A mainframe with no matching behaviour is left unchanged.
            if ( b.OurId.Guid.ConvertGuidToInt() == TheBehaviour ) ThisMainFrame.Node.Master.EnableBehaviour(b.UniqueId);
        }
    }
    
    /// <summary>
    /// Fires a ConstructableWeapon through the executing ACB's own FMR, which is set up with 0 and
    /// the construct's GunnerReward right before each Fire call, so the same FMR instance is reused
    /// across calls. A block that is not a ConstructableWeapon, or that has no MainConstruct, is
    /// tried as an IDetonatable and detonated. Blocks that are neither are ignored.
    /// </summary>
    public static void FireWeapons(Block TheBlock, ControlBlock TheACB)
    {
        var TheWeapon = TheBlock as ConstructableWeapon;
        if ( null != TheWeapon && null != TheBlock.MainConstruct )
        {
            TheACB.FMR.Setup(0, TheBlock.MainConstruct.GunnerReward);
            TheWeapon.Fire(TheACB.FMR);
        }
        else
        {
            var TheDetonatable = TheBlock as IDetonatable;
            if ( null != TheDetonatable  ) TheDetonatable.Detonate();
        }
    }

    /// <summary>
    /// Colours three kinds of block from the action value, with each channel read separately
    /// through ACB_VariableDesc. A Laser gets red, green, blue and alpha; a LaserCombiner's colorer
    /// gets red, green and blue only; a ParticleCannon gets all four channels. The casts are tried
    /// in that order and the first match wins; any other block is left untouched.
    /// </summary>
    public static void SetLasersColor(Block TheBlock, ControlBlock TheACB)
    {
        var TheLaser = TheBlock as Laser;
        if ( null != TheLaser )
        {
            TheLaser.LaserData.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
            TheLaser.LaserData.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
            TheLaser.LaserData.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
            TheLaser.LaserData.Color.SetAlpha(ACB_VariableDesc.GetAlpha(TheACB.ActionValue));
        }
        else
        {
            // Reached only when the block is not a Laser.
            var TheLaserCombiner = TheBlock as LaserCombiner;
            if ( null != TheLaserCombiner )
            {
                // If the combiner has no node, the null-conditional yields null. That null, or a
                // node without a colorer, leaves the block unchanged.
                LaserColorer TheLaserColorer = TheLaserCombiner.Node?.colorer;
                if ( null != TheLaserColorer )
                {
                    TheLaserColorer.Data.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
                    TheLaserColorer.Data.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
                    TheLaserColorer.Data.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
                }
            }
            else
            {
                // Reached only when the block is neither a Laser nor a LaserCombiner.
                var TheParticle = TheBlock as ParticleCannon;
                if ( null != TheParticle )
                {
                    TheParticle.ParticleData.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
                    TheParticle.ParticleData.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
                    TheParticle.ParticleData.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
                    TheParticle.ParticleData.Color.SetAlpha(ACB_VariableDesc.GetAlpha(TheACB.ActionValue));
                }
            }
        }
    }
    
    /// <summary>
    /// Connects the ammo intake to the first ammo controller, in store order, whose IdSet.Id cast
    /// to int equals the action value. The integer is compared with the double, so 5 matches a
    /// controller with id 5 while 5.5 matches none. With no match, the intake keeps its current
    /// controller.
    /// </summary>
    public static void SetAmmoIntakes(Block TheBlock, ControlBlock TheACB)
    {
        AdvCannonAmmoIntake TheAmmoIntake = TheBlock as AdvCannonAmmoIntake;
        // Candidate controllers are read from the intake's MainConstruct store, so any controller
        // listed there can be picked by its id.
        List<AdvAmmoController> RelevantAdvAmmoControllers = TheBlock.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Blocks;
        foreach ( var TheAdvAmmoController in RelevantAdvAmmoControllers )
        {
            if ( (int) TheAdvAmmoController.IdSet.Id == TheACB.ActionValue )
            {
                TheAmmoIntake.Info.Controller = TheAdvAmmoController;
                // Returning at the first match means that when two controllers share an id, the
                // earlier one in the store wins.
                return;
            }
        }
    }

    /// <summary>
    /// Reads the action value as a FortressCommands member and moves or spins the fortress of the
    /// ACB's MainConstruct. A value that matches none of the eight cases does nothing. It is called
    /// only through the fortress control action, which needs no target blocks.
    /// </summary>
    public static void ExecuteFortressCommand(ControlBlock TheACB)
    {
        // The double is cast to int first and then to the enum, so 2.7 is treated as the member
        // whose value is 2.
        switch( (FortressCommands) (int) TheACB.ActionValue )
        {
            case FortressCommands.Forward:
                TheACB.MainConstruct.MoveFortress(TheACB.MainConstruct.SafeForward);
                break;
            case FortressCommands.Backward:
                // Backward, Left and Down negate the vectors used by Forward, Right and Up, so
                // each pair moves along the same axis. Yaw instead passes -1 or +1 to
                // SpinFortress.
                TheACB.MainConstruct.MoveFortress(-TheACB.MainConstruct.SafeForward);
                break;
            case FortressCommands.Right:
                TheACB.MainConstruct.MoveFortress(TheACB.MainConstruct.SafeRight);
                break;
            case FortressCommands.Left:
                TheACB.MainConstruct.MoveFortress(-TheACB.MainConstruct.SafeRight);
                break;
            case FortressCommands.YawLeft:
                TheACB.MainConstruct.SpinFortress(-1f);
                break;
            case FortressCommands.YawRight:
                TheACB.MainConstruct.SpinFortress(+1f);
                break;
            case FortressCommands.Up:
                TheACB.MainConstruct.MoveFortress(TheACB.MainConstruct.SafeUp);
                break;
            case FortressCommands.Down:
                TheACB.MainConstruct.MoveFortress(-TheACB.MainConstruct.SafeUp);
                break;
        }
    }

    /// <summary>
    /// This function used to register all valid actions and group them by category
    /// </summary>
    public static void RecreateData()
    {
        // Both category registries, the category descriptors and the action descriptors are
        // cleared before anything is created. This way, running RecreateData again starts from
        // empty registries instead of building on the previous run's entries.
        ACB_Category<ACB_TargetsCategory>.ClearAll();
        ACB_Category<ACB_ActionsCategory>.ClearAll();
        ACB_ActionsCategoryDesc.ReInit();
        // Clearing the action descriptors here means the count check at the end only sees entries
        // made by this run.
        ACB_DataDesc<ACB_ActionDesc, ACB_ActionsCategory>.ClearAll();
        // NONE is registered first, through CreateNew like every other action, with no category
        // and no delegates. The explicit cast of null to ActionBlockDelegate selects the toggle
        // overload, because a bare null would also fit the Action<ControlBlock> overload and the
        // call would be ambiguous.
        NONE = CreateNew(ACB_ActionType.ActionNone, null, "None", "",
            (ActionBlockDelegate) null, null,
            "Do nothing");
        // Each group heading is localised once into TheCategory and reused for every category
        // created until the next heading is assigned.
        string TheCategory = _locFile.Get("Buoyancy_ActionCategory", "Buoyancy");
        // ACB_ActionsCategoryDesc.CreateNew<T> takes the group heading, a localised name, a
        // function from main construct to its target blocks, and a tooltip; the action category is
        // then taken from TheCorrespondingActionsCategory. The actions registered further down
        // refer to these locals, so each category must be created before the first action that
        // uses it.
        ACB_ActionsCategory AirpumpsCategory = ACB_ActionsCategoryDesc.CreateNew<AirPump>(TheCategory , _locFile.Get("AirPumps", "Air pumps"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.AirPumpStore.Blocks; },
            _locFile.Get("AirPumps_Tooltip", "Air pumps actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory HeliumCategory = ACB_ActionsCategoryDesc.CreateNew<HeliumPump>(TheCategory , _locFile.Get("HeliumPumps", "Helium pumps"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.HeliumPumpStore.Blocks; },
            _locFile.Get("HeliumPumps_Tooltip", "Helium pumps actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory HydrofoilCategory = ACB_ActionsCategoryDesc.CreateNew<Hydrofoil>(TheCategory , _locFile.Get("Hydrofoils", "Hydrofoils"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.HydrofoilStore.Blocks; },
            _locFile.Get("Hydrofoils_Tooltip", "Hydrofoil actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory BalloonCategory = ACB_ActionsCategoryDesc.CreateNew<BalloonDeployer>(TheCategory , _locFile.Get("Balloons", "Balloons"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.BalloonStore.Blocks; },
            _locFile.Get("Balloons_Tooltip", "Air baloons actions")).TheCorrespondingActionsCategory;
        
        TheCategory = _locFile.Get("AI_ActionCategory", "AI");
        ACB_ActionsCategory MainFrameCategory = ACB_ActionsCategoryDesc.CreateNew<AIMainframe>(TheCategory , _locFile.Get("Mainframes", "Mainframes"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.MainframeStore.Blocks; },
            _locFile.Get("Mainframes_Tooltip", "Mainframes actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory DetectionComponentsCategory = ACB_ActionsCategoryDesc.CreateNew<AiDetectionComponent>(TheCategory , _locFile.Get("Detection", "Detection components"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.DetectionComponents.Blocks; },
            _locFile.Get("Detection_Tooltip", "Detection components actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory AimPointCatrgory = ACB_ActionsCategoryDesc.CreateNew<AIAimPointSelection>(TheCategory , _locFile.Get("AimPoint", "AimPoint cards"),
            GetBlocks<AIAimPointSelection>,
            _locFile.Get("AimPoint_Tooltip", "Aimpoint cards actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory ACBCategoty = ACB_ActionsCategoryDesc.CreateNew<ControlBlock>(TheCategory , _locFile.Get("ACBs", "ACBs"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.AcbStore.Blocks; } ,
            _locFile.Get("ACBs_Tooltip", "ACBs actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory GeneralPurposePIDCategory = ACB_ActionsCategoryDesc.CreateNew<PIDGP>(TheCategory , _locFile.Get("GPPIDs", "General purpose PIDs"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.GeneralPurposePidStore.Blocks; },
            _locFile.Get("GPPIDs_Tooltip", "General purpose PIDs actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory WirelessTransmitterCategory = ACB_ActionsCategoryDesc.CreateNew<AIWirelessTransmitter>(TheCategory , _locFile.Get("WirelessTransmitters", "Wireless transmitters"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.AiWirelessTransmitterStore.Blocks; },
            _locFile.Get("WirelessTransmitters_Tooltip", "Wireless transmitters actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory WirelessReceiverCategory = ACB_ActionsCategoryDesc.CreateNew<AIWirelessReciever>(TheCategory , _locFile.Get("WirelessReceivers", "Wireless receivers"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.AiWirelessReceiverStore.Blocks; },
            _locFile.Get("WirelessReceivers_Tooltip", "Wireless receivers actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory EnemySimulatorCategory = ACB_ActionsCategoryDesc.CreateNew<EnemySimulator>(TheCategory , _locFile.Get("Simulators", "Enemy simulators"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.EnemySimulatorStore.Blocks; },
            _locFile.Get("Simulators_Tooltip", "Enemy simulator actions")).TheCorrespondingActionsCategory;
        
        TheCategory = _locFile.Get("MovingPartsDrones_ActionCategory", "Moving parts / drones");
        ACB_ActionsCategory SpinBlocksCategory = ACB_ActionsCategoryDesc.CreateNew<Spinners>(TheCategory , _locFile.Get("Spinblocks", "Spin blocks"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.SpinnersStore.Blocks; },
            _locFile.Get("Spinblocks_Tooltip", "SpinBlocks actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory PistonsCategory = ACB_ActionsCategoryDesc.CreateNew<TelescopicPiston>(TheCategory , _locFile.Get("Pistons", "Pistons"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.PistonsStore.Blocks; },
            _locFile.Get("Pistons_Tooltip", "Pistons actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SpawnersCategory = ACB_ActionsCategoryDesc.CreateNew<Spawner>(TheCategory , _locFile.Get("Spawners", "Constructable spawners"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.BlueprintSpawnerStore.Blocks; },
            _locFile.Get("Spawners_Tooltip", "Constructable spawners actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory DockingCategory = ACB_ActionsCategoryDesc.CreateNew<TractorBeam>(TheCategory , _locFile.Get("Docking", "Docking stations"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.TractorBeamStore.Blocks; },
            _locFile.Get("Docking_Tooltip", "Docking stations actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory TurretsCategory = ACB_ActionsCategoryDesc.CreateNew<Turret360Precision>(TheCategory , _locFile.Get("Turrets", "Turrets"),
            GetBlocks<Turret360Precision>,
            _locFile.Get("Turrets_Tooltip", "Turrets actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory DoorsCategory = ACB_ActionsCategoryDesc.CreateNew<IDoor>(TheCategory ,_locFile.Get("Doors", "Doors"),
            GetDoors,
            _locFile.Get("Doors_Tooltip", "Doors actions")).TheCorrespondingActionsCategory;
        
        TheCategory = _locFile.Get("Controls_ActionCategory", "Controls");
        // Categories built with the non-generic CreateNew get no block getter. Every action in the
        // speed, fortress and complex controls categories uses the Action<ControlBlock> form and
        // works from the executing ACB instead of from target blocks.
        ACB_ActionsCategory SpeedCategory = ACB_ActionsCategoryDesc.CreateNew(TheCategory , _locFile.Get("Speed", "Desired speed"),
             _locFile.Get("Speed_Tooltip", "Speed command actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory FortressCategory = ACB_ActionsCategoryDesc.CreateNew(TheCategory , _locFile.Get("Fortress", "Fortress control"),
            _locFile.Get("Fortress_Tooltip", "Fortress control actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory PropulsionCategory = ACB_ActionsCategoryDesc.CreateNew<IHasPropulsion>(TheCategory , _locFile.Get("Propulsion", "Propulsion components"),
            GetPropulsionComponents,
            _locFile.Get("Propulsion_Tooltip", "Propulsion blocks actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory ControlSurfacesCategory = ACB_ActionsCategoryDesc.CreateNew<IHasPropulsion>(TheCategory , _locFile.Get("Control surfaces", "Control surface components"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.ControlSurfaceBlocks.Objects; },
            _locFile.Get("ControlSurface_Tooltip", "Control surface blocks actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory WarpDriveCategory = ACB_ActionsCategoryDesc.CreateNew<WarpDriveController>(TheCategory , _locFile.Get("Warp", "Warp drives"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.WarpControllerStore.Blocks; },
            _locFile.Get("Warp_Tooltip", "Warp drives actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory ComplexControlsCategory = ACB_ActionsCategoryDesc.CreateNew(TheCategory , _locFile.Get("Complex", "Complex controls"),
            _locFile.Get("Complex_Tooltip", "Complex controls actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory WinchCategory = ACB_ActionsCategoryDesc.CreateNew<SailWinch>(TheCategory , _locFile.Get("Sails", "Sails"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.WinchStore.Blocks; },
            _locFile.Get("Sails_Tooltip", "Sails actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory WheelsCategory = ACB_ActionsCategoryDesc.CreateNew<DriveWheel>(TheCategory , _locFile.Get("Wheels", "Wheels"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.DriveWheelStore.Blocks; },
            _locFile.Get("Wheels_Tooltip", "Wheels actions")).TheCorrespondingActionsCategory;
            
        TheCategory = _locFile.Get("WeaponsDefenses_ActionCategory", "Weapons / defenses");
        ACB_ActionsCategory ShieldsCategory = ACB_ActionsCategoryDesc.CreateNew<ShieldProjector>(TheCategory , _locFile.Get("Shields", "Shield projectors"), 
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.ShieldProjectorStore.Blocks; },
            _locFile.Get("Shields_Tooltip", "Shields actions")).TheCorrespondingActionsCategory;
        // Ring shields here, and steam boilers further down, are not read from iBlockTypeStorage
        // but from the ImportantBlocks of a node set on the main construct.
        ACB_ActionsCategory RingShieldsCategory = ACB_ActionsCategoryDesc.CreateNew<RingShieldGenerator>(TheCategory , _locFile.Get("RingShields", "Ring Shields"), 
            (TheMainConstruct) => { return TheMainConstruct.NodeSetsRestricted.RingShieldNodes.ImportantBlocks; },
            _locFile.Get("RingShields_Tooltip", "Ring Shields actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory LAMSCategory = ACB_ActionsCategoryDesc.CreateNew<LaserMissileDefence>(TheCategory , _locFile.Get("LAMS", "LAMS"), 
            GetBlocks<LaserMissileDefence>,
            _locFile.Get("LAMS_Tooltip", "LAMS actions")).TheCorrespondingActionsCategory;
        // GunsCategory takes GetWeapons, so its targets include detonatables beside weapons, and
        // its actions check the cast before use.
        ACB_ActionsCategory GunsCategory = ACB_ActionsCategoryDesc.CreateNew<IACB_Fire>(TheCategory , _locFile.Get("Weapons", "Weapon systems"), 
            GetWeapons,
            _locFile.Get("Weapons_Tooltip", "Weapons actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory MissilesCategory = ACB_ActionsCategoryDesc.CreateNew<MissileControl>(TheCategory , _locFile.Get("Missiles", "Missile systems"), 
            GetMissileWeapons,
            _locFile.Get("Missiles_Tooltip", "Missiles actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory MissileTransmittersCategory = ACB_ActionsCategoryDesc.CreateNew<MissileWirelessTransmitter>(TheCategory , _locFile.Get("MissileWirelessTransmitters", "Missile Wireless transmitters"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.MissileWirelessTransmitterStore.Blocks; },
            _locFile.Get("MissileWirelessTransmitters_Tooltip", "Missile wireless transmitters actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory MissileReceiversCategory = ACB_ActionsCategoryDesc.CreateNew<MissileWirelessReceiver>(TheCategory , _locFile.Get("MissileWirelessReceivers", "Missile Wireless receivers"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.MissileWirelessReceiverStore.Blocks; },
            _locFile.Get("MissileWirelessReceivers_Tooltip", "Missile wireless receivers actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory LaunchpadsCategory = ACB_ActionsCategoryDesc.CreateNew<LaunchpadAbstract>(TheCategory , _locFile.Get("Launchpads", "Launch pads"), 
            GetMissileWeapons,
            _locFile.Get("Launchpads_Tooltip", "Launch pads actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory APSCategory = ACB_ActionsCategoryDesc.CreateNew<AdvCannonFiringPiece>(TheCategory , _locFile.Get("APS", "APS"), 
            GetAPSWeapons,
            _locFile.Get("APS_Tooltip", "APS actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory LasersCategory = ACB_ActionsCategoryDesc.CreateNew<IACB_Fire>(TheCategory , _locFile.Get("Lasers", "Laser systems"),
            GetLaserWeapons,
            _locFile.Get("Lasers_Tooltip", "Lasers actions")).TheCorrespondingActionsCategory;
        // Ammo intakes come from the catalogue by class name. SetAmmoIntakes then picks a
        // controller for each intake by id.
        ACB_ActionsCategory AmmoIntakeCategory = ACB_ActionsCategoryDesc.CreateNew<AdvCannonAmmoIntake>(TheCategory , _locFile.Get("AmmoIntakes", "Ammo intakes"),
            GetBlocks<AdvCannonAmmoIntake>,
            _locFile.Get("AmmoIntakes_Tooltip", "Ammo intakes actions")).TheCorrespondingActionsCategory;

        ACB_ActionsCategory PoweredDecoysCategory = ACB_ActionsCategoryDesc.CreateNew<PoweredDecoy>(TheCategory , _locFile.Get("PoweredDecoys", "Powered decoys"), 
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.PoweredDecoyStore.Blocks; },
            _locFile.Get("PoweredDecoys_Tooltip", "All powered decoys actions (heat, radar and sonar)")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory HeatDecoyCategory = ACB_ActionsCategoryDesc.CreateNew<HeatDecoy>(TheCategory , _locFile.Get("HeatDecoys", "Heat decoys"), 
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.HeatDecoyStore.Blocks; },
            _locFile.Get("HeatDecoys_Tooltip", "Heat decoys actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory RadarDecoyCategory = ACB_ActionsCategoryDesc.CreateNew<RadarDecoy>(TheCategory , _locFile.Get("RadarDecoys", "Radar decoys"), 
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.RadarDecoyStore.Blocks; },
            _locFile.Get("RadarDecoys_Tooltip", "Radar decoys actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SonarDecoyCategory = ACB_ActionsCategoryDesc.CreateNew<SonarDecoy>(TheCategory , _locFile.Get("SonarDecoys", "Sonar decoys"), 
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.SonarDecoyStore.Blocks; },
            _locFile.Get("SonarDecoys_Tooltip", "Sonar decoys actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory ChaffDecoyCategory = ACB_ActionsCategoryDesc.CreateNew<ChaffEmitter>(TheCategory , _locFile.Get("ChaffDecoys", "Chaff emitters"), 
            GetBlocks<ChaffEmitter>,
            _locFile.Get("ChaffDecoys_Tooltip", "Chaff emitters actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SensorScramblerCategory = ACB_ActionsCategoryDesc.CreateNew<SonarDecoy>(TheCategory , _locFile.Get("SensorScramblers", "ECM Signal Jammers"),
            GetBlocks<AISensorScrambler>,
            _locFile.Get("SensorScramblers_Tooltip", "Signal jammers actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SimpleWeaponsCategory = ACB_ActionsCategoryDesc.CreateNew<WorldWarCannonBase>(TheCategory , _locFile.Get("SimpleWeapons", "Simple weapons"),
            GetSimpleWeapons,
            _locFile.Get("SimpleWeapons_Tooltip", "Simple weapons actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory ParticleCannonsCategory = ACB_ActionsCategoryDesc.CreateNew<ParticleCannon>(TheCategory , _locFile.Get("ParticleCannons", "Particle cannons"),
            GetParticleCannons,
            _locFile.Get("ParticleCannons_Tooltip", "Particle cannon actions")).TheCorrespondingActionsCategory;
        
        TheCategory = _locFile.Get("Resources_ActionCategory", "Resources");
        var RefineryCategory = ACB_ActionsCategoryDesc.CreateNew<FuelRefineryStill>(TheCategory , _locFile.Get("Refineries", "Refineries"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.FuelRefineryStore.Blocks; },
            _locFile.Get("Refineries_Tooltip", "Refineries actions")).TheCorrespondingActionsCategory;

        TheCategory = _locFile.Get("Power_ActionCategory", "Power");
        ACB_ActionsCategory ElectricEngineCategory = ACB_ActionsCategoryDesc.CreateNew<ElectricEngine>(TheCategory , _locFile.Get("ElectricEngines", "Electric engines"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.ElectricEngineStore.Blocks; },
            _locFile.Get("ElectricEngines_Tooltip", "Electric engines actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory FuelEngineCategory = ACB_ActionsCategoryDesc.CreateNew<EngineModelBlock>(TheCategory , _locFile.Get("FuelEngines", "Fuel engines"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.FuelEngineStore.Blocks; },
            _locFile.Get("FuelEngines_Tooltip", "Fuel engines actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SteamBoilerCategory = ACB_ActionsCategoryDesc.CreateNew<SteamBoilerController>(TheCategory , _locFile.Get("SteamBoilers", "Steam boilers"),
            (TheMainConstruct) => { return TheMainConstruct.NodeSetsRestricted.BoilerNodes.ImportantBlocks; },
            _locFile.Get("SteamBoilers_Tooltip", "Steam boiler controllers actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SteamValveCategory = ACB_ActionsCategoryDesc.CreateNew<SteamValve>(TheCategory , _locFile.Get("SteamValves", "Steam valves"),
            GetBlocks<SteamValve>,
            _locFile.Get("SteamValves_Tooltip", "Steam valve actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory JetGeneratorsCategory = ACB_ActionsCategoryDesc.CreateNew<JetGenerator>(TheCategory , _locFile.Get("JetGenerators", "Custom jet generators"),
            GetBlocks<JetGenerator>,
            _locFile.Get("JetGenerators_Tooltip", "Custom jet generator actions")).TheCorrespondingActionsCategory;

        TheCategory = _locFile.Get("Misc_ActionCategory", "Misc");
        ACB_ActionsCategory LightCategory = ACB_ActionsCategoryDesc.CreateNew<LightFitting>(TheCategory , _locFile.Get("Lights", "Lights"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.LightFittingStore.Blocks; },
            _locFile.Get("Lights_Tooltip", "Lights actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SpotLightCategory = ACB_ActionsCategoryDesc.CreateNew<SpotLightFitting>(TheCategory , _locFile.Get("Spotlights", "Spotlights"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.SpotLightFittingStore.Blocks; },
            _locFile.Get("Spotlights_Tooltip", "Spotlights actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SmokeGeneratorCategory = ACB_ActionsCategoryDesc.CreateNew<SmokeGenerator>(TheCategory , _locFile.Get("SmokeGenerators", "Smoke generators"),
            GetBlocks<SmokeGenerator>,
            _locFile.Get("SmokeGenerators_Tooltip", "Smoke generators actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory VideoScreenCategory = ACB_ActionsCategoryDesc.CreateNew<VideoBlock>(TheCategory , _locFile.Get("VideoScreens", "Video screens"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.VideoScreenStore.Blocks; },
            _locFile.Get("VideoScreens_Tooltip", "Video screens actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory HologramCategory = ACB_ActionsCategoryDesc.CreateNew<HologramProjector>(TheCategory , _locFile.Get("HologramProjectors", "Hologram projectors"),
            (TheMainConstruct) => { return TheMainConstruct.iBlockTypeStorage.HologramProjectorStore.Blocks; },
            _locFile.Get("HologramProjectors_Tooltip", "Hologram projectors actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory MLECategory = ACB_ActionsCategoryDesc.CreateNew<MissileBlockLaser>(TheCategory , _locFile.Get("MissileLaserEmitters", "Missile laser emitters"),
            GetBlocks<MissileBlockLaser>,
             _locFile.Get("MissileLaserEmitters_Tooltip", "Missile laser emitters actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SmokeDispenserCategory = ACB_ActionsCategoryDesc.CreateNew<SmokeDispenser>(TheCategory , _locFile.Get("SmokeDispensers", "Smoke dispensers"),
            GetBlocks<SmokeDispenser>,
             _locFile.Get("SmokeDispensers_Tooltip", "Smoke dispensers actions")).TheCorrespondingActionsCategory;
        ACB_ActionsCategory SoundBlocksCategory = ACB_ActionsCategoryDesc.CreateNew<SoundBlock>(TheCategory , _locFile.Get("SoundBlocks", "Sound blocks"),
            GetBlocks<SoundBlock>,
             _locFile.Get("SoundBlocks_Tooltip", "Sound block actions")).TheCorrespondingActionsCategory;
        
        // Air pumps
        CreateNew(ACB_ActionType.AirPump_ActivateAtFull, AirpumpsCategory, "Activate at 100%", "activate airpump at 100%",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AirPump).Responder.GovernedValue.Us = 1f;
            }, null,
            "Set the airpumps to 100%");
        CreateNew(ACB_ActionType.AirPump_Disable, AirpumpsCategory, "Disable", "disable airpump",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AirPump).Responder.GovernedValue.Us = 0f;
            }, null,
            "Disable the airpumps");
        // Percent actions divide the value by 100 before writing it, so 50 becomes a governed
        // value of 0.5 and 100 becomes 1. This matches the 1 and 0 written by the activate and
        // disable actions above, and helium pumps below follow the same scale.
        CreateNew(ACB_ActionType.AirPump_SetValue, AirpumpsCategory, "Set buoyancy", "set airpump to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AirPump).Responder.GovernedValue.Us = (float)TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 50),
            "Set the ratio of the airpumps");
            
        // Helium pumps
        CreateNew(ACB_ActionType.HeliumPump_ActivateAtFull, HeliumCategory, "Activate at 100%", "activate heliumpump at 100%",
            (TheBlock, TheACB) =>
            {
                (TheBlock as HeliumPump).Responder.GovernedValue.Us = 1f;
            }, null,
            "Set the helium pumps to 100%");
        CreateNew(ACB_ActionType.HeliumPump_Disable, HeliumCategory, "Disable", "disable heliumpump",
            (TheBlock, TheACB) =>
            {
                (TheBlock as HeliumPump).Responder.GovernedValue.Us = 0f;
            }, null,
            "Disable the helium pumps");
        CreateNew(ACB_ActionType.HeliumPump_SetValue, HeliumCategory, "Set buoyancy", "set heliumpump to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as HeliumPump).Responder.GovernedValue.Us = (float)TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 50),
            "Set the ratio of the helium pumps");

        // Hydrofoils
        CreateNew(ACB_ActionType.Hydrofoil_Set, HydrofoilCategory, "Set angle", "set hydrofoil angle to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as Hydrofoil).Responder.GovernedValue.Us = (float)TheACB.ActionValue;
            }, new Vector4d(-45, 45, 0, 1),
            "Set the angle of the hydrofoils");

        // Balloons
        CreateNew(ACB_ActionType.Balloon_Activate, BalloonCategory, "Activate", "activate balloon",
            (TheBlock, TheACB) =>
            {
                (TheBlock as BalloonDeployer).SetDemandForBalloon(1);
            }, null,
            "Acivate the balloons");
        // Balloon activation and cut-off pass a demand of 1 or 0 to SetDemandForBalloon, while the
        // size action below writes the governed value directly.
        CreateNew(ACB_ActionType.Balloon_Disable, BalloonCategory, "Disable", "disable balloon",
            (TheBlock, TheACB) =>
            {
                (TheBlock as BalloonDeployer).SetDemandForBalloon(0);
            }, null, 
            "Cut off the balloons");
        CreateNew(ACB_ActionType.Balloon_SetSizeTo, BalloonCategory, "Set size", "set ballon size to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as BalloonDeployer).Responder.GovernedValue.Us = (float)TheACB.ActionValue;
            }, new Vector4d(0, 1, 0.5, 1),
            "Set the balloon's size (0 to 1)");

        // Mainframes
        CreateNew(ACB_ActionType.Mainframe_ON, MainFrameCategory, "Weapons only", "Weapons enabled but movement disabled",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Node?.Master.SetOn();
            }, null,
            "Enable the weapons control and disable the movement");
        // The null-conditional on Node skips the whole call chain when the mainframe has no node.
        // On such a block these mode actions do nothing instead of reaching Master.
        CreateNew(ACB_ActionType.Mainframe_OFF, MainFrameCategory, "OFF", "No weapons or movement",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Node?.Master.SetOff();
            }, null,
            "Shutdown the mainframes");
        CreateNew(ACB_ActionType.Mainframe_COMBAT, MainFrameCategory, "COMBAT", "set mainframes to COMBAT",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Node?.Master.SetAutomatic();
            }, null,
            "Set the mainframes to COMBAT mode");
        CreateNew(ACB_ActionType.Mainframe_PATROL, MainFrameCategory, "PATROL", "set mainframes to PATROL",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Node?.Master.SetPatrol();
            }, null,
            "Set the mainframes to PATROL mode");
        CreateNew(ACB_ActionType.Mainframe_FLEET_MOVE, MainFrameCategory, "FLEET MOVE", "set mainframe to FLEET MOVE",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Node?.Master.SetFleetMove();
            }, null,
            "Set the mainframes to FLEET MOVE mode");
        // Ceasefire and allow fire change only Pack.Firing and leave Pack.Movement alone. Cease
        // movement likewise changes only Pack.Movement.
        CreateNew(ACB_ActionType.Mainframe_CeaseFire, MainFrameCategory, "Ceasefire", "turn weapons off",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.Firing.Us = FiringType.ceasefire;
            }, null,
            "Disable the weapons control");
        CreateNew(ACB_ActionType.Mainframe_Fire, MainFrameCategory, "Allow fire", "turn weapons back on",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.Firing.Us = FiringType.weaponsControl;
            }, null,
            "Enable the weapons control");
        CreateNew(ACB_ActionType.Mainframe_CeaseMovement, MainFrameCategory, "Cease movement", "turn movement off",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.Movement.Us = MovementType.ceaseMovement;
            }, null,
            "Stop moving");
        // Registered through the overload with a custom UI: the value is picked with
        // TargetTab.SelectBehaviourAcbUI and shown by
        // TargetTab.GetDisplayedBehaviourNameFromAcbId. Since that overload takes no variable
        // data, the descriptor gets the fixed vector with w equal to 0.
        CreateNew(ACB_ActionType.Mainframe_SetBehaviour, MainFrameCategory, "Set behaviour", "set the behaviour of the mainframes to [value]", PhysicUnits.None,
            SetBehaviour, "Set the selected behaviour to the mainframes (if they have it)"
            , TargetTab.SelectBehaviourAcbUI, TargetTab.GetDisplayedBehaviourNameFromAcbId
            );
        // The three averaging actions write the value in seconds, unchanged, to BearingWeighting,
        // RangeWeighting and SpeedWeighting of the mainframe's track collection.
        CreateNew(ACB_ActionType.Mainframe_SetBearingAverage, MainFrameCategory, "Bearing average", "Set the bearing averaging interval to [value]", PhysicUnits.Seconds,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).TrackCollection.BearingWeighting.Us = (float)TheACB.ActionValue;
            }, new Vector4d(0, 10, 1, 1),
            "Set the bearing averaging period");
        CreateNew(ACB_ActionType.Mainframe_SetRangeAverage, MainFrameCategory, "Range average", "Set the range averaging interval to [value]", PhysicUnits.Seconds,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).TrackCollection.RangeWeighting.Us = (float)TheACB.ActionValue;
            }, new Vector4d(0, 10, 1, 1),
            "Set the range averaging period");
        CreateNew(ACB_ActionType.Mainframe_SetVelocityAverage, MainFrameCategory, "Velocity average", "Set the velocity averaging interval to [value]", PhysicUnits.Seconds,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).TrackCollection.SpeedWeighting.Us = (float)TheACB.ActionValue;
            }, new Vector4d(0, 10, 1, 1),
            "Set the velocity averaging period");
        CreateNew(ACB_ActionType.Mainframe_SetMinimumDetections, MainFrameCategory, "Minimum detections", "Set the minimum number of detections to average to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).TrackCollection.MinimumDetectionPoints.Us = (float)TheACB.ActionValue;
            }, new Vector4d(1, 50, 10, 0),
            "Set the minimum number of detections to average");
        // Each toggle entry pairs a label with the integer stored as the action value. The tracker
        // mode lambda casts that integer straight to TrackerAssignmentMode, so 0 and 1 must line
        // up with that enum's values.
        List<OneToggleFtD> MainFrameToggles = new List<OneToggleFtD>();
        MainFrameToggles.Add(new OneToggleFtD("primary target", 0));
        MainFrameToggles.Add(new OneToggleFtD("Two per target", 1));
        CreateNew(ACB_ActionType.Mainframe_SetTrackerMode, MainFrameCategory, "Set tracker mode ", "Set the tracker assignment mode to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).TrackerManagement.Mode.Us = (TrackerAssignmentMode) (int) TheACB.ActionValue;
            }, MainFrameToggles,
            "Set the tracker assignment mode");
            
        // Detection systems
        CreateNew(ACB_ActionType.Detector_SetOnOff, DetectionComponentsCategory, "Turn on/off", "turn [value] detection components",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AiDetectionComponent).ParametersAndMaths.OnOff.Us = ((1 == TheACB.ActionValue) ? true : false);
            }, ACB_VariableDesc.ON_OFF_TOGGLES,
            "Turn the detectors on/off");
            
        // Aimpoints
        List<OneToggleFtD> AimpointTogglesList = new List<OneToggleFtD>();
        // The set-type action casts these integers 0, 1 and 2 directly to enumAimpointSelection,
        // so each label must follow the enum value it stands beside.
        AimpointTogglesList.Add(new OneToggleFtD("random", 0));
        AimpointTogglesList.Add(new OneToggleFtD("block clusters", 1));
        AimpointTogglesList.Add(new OneToggleFtD("hot blocks", 2));
        CreateNew(ACB_ActionType.Aimpoint_SetType, AimPointCatrgory, "Set aimpoint type ", "set aimpoint type to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIAimPointSelection).Data.AimPointType.Us = (enumAimpointSelection) (int) TheACB.ActionValue;
            }, AimpointTogglesList,
            "Set the aimpoint type");
        CreateNew(ACB_ActionType.AimPoint_SetTypeToRandom, AimPointCatrgory, "Set to random", "set AimPoint cards to random",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIAimPointSelection).Data.AimPointType.Us = enumAimpointSelection.random;
            }, null,
            "Aimpoint cards will select the block to target randomly");
        CreateNew(ACB_ActionType.AimPoint_SetTypeToSpecific, AimPointCatrgory, "Set to specific", "set AimPoint cards to specific",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIAimPointSelection).Data.AimPointType.Us = enumAimpointSelection.random;
            }, null,
            "Aimpoint cards will select the block to target randomly");
        // The delay in seconds is written unchanged as MaxTimeBeforeReTargeting. Its x, y and z
        // are 1, 300 and 30.
        CreateNew(ACB_ActionType.AimPoint_SetTimeTo, AimPointCatrgory, "Set timer to", "set AimPoint card timer to [value]", PhysicUnits.Seconds,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIAimPointSelection).Data.MaxTimeBeforeReTargeting.Us = (float) TheACB.ActionValue;
            }, new Vector4d(1, 300, 30),
            "Set the delay before the aimpoint card target another block within the same targeted vehicle");
            
        // ACB
        CreateNew(ACB_ActionType.ACB_ON, ACBCategoty, "Activate", "turn ACBs on",
            (TheBlock, TheACB) =>
            {
                (TheBlock as ControlBlock).Data.IsEnabled.Us = true;
            }, null,
            "Activate ACBs");
        // Enabling and disabling write Data.IsEnabled of each target ACB taken from the
        // construct's AcbStore.
        CreateNew(ACB_ActionType.ACB_OFF, ACBCategoty, "Disable", "turn ACBs off",
            (TheBlock, TheACB) =>
            {
                (TheBlock as ControlBlock).Data.IsEnabled.Us = false;
            }, null,
            "Disable ACBs");
        CreateNew(ACB_ActionType.ACB_Execute, ACBCategoty, "Execute", "Execute ACBs",
            (TheBlock, TheACB) =>
            {
                (TheBlock as ControlBlock).Execute();
            }, null,
            "Force the execution of the ACBs (same as if their 'Test' button has been pressed)");
            
        // Spawners
        CreateNew(ACB_ActionType.Spawner_Spawn, SpawnersCategory, "Spawn default vehicle", "spawn the default vehicle",
            (TheBlock, TheACB) =>
            {
                (TheBlock as Spawner).SpawnDefault();
            }, null,
            "Spawn the default vehicle");
        CreateNew(ACB_ActionType.Spawner_Release, SpawnersCategory, "Release vehicle", "release the currently held vehicle",
            (TheBlock, TheACB) =>
            {
                (TheBlock as Spawner).Release();
            }, null,
            "Release the currently held vehicle");
        
        // Spinblocks
        CreateNew(ACB_ActionType.Spinblock_RotateTo, SpinBlocksCategory, "Rotate", "rotate spinblocks to [value]", PhysicUnits.Degrees,
            RotateTo, new Vector4d(-180, 180, 0, 1),
            "Rotate the spinblocks");
        CreateNew(ACB_ActionType.Spinblock_SetRotationSpeed, SpinBlocksCategory, "Set rotation speed", "set spinblock rotation speed to [value]", PhysicUnits.RadsPerSecond,
            SetRotationSpeedTo, new Vector4d(-30, 30, 0, 1),
            "Set the spinblocks speed");
        CreateNew(ACB_ActionType.Spinblock_SetContinuousSpeed, SpinBlocksCategory, "Set rotation speed (if in continuous mode)", "set spinblock rotation speed to [value] (if in continous mode)", PhysicUnits.RadsPerSecond,
            SetRotationSpeedToIfContinuous, new Vector4d(-30, 30, 0, 1),
            "Set the spinblocks speed (only for the spinblocks in 'continuous mode')");
        // InstaSpin and InstaSpinReverse ignore the action value, so both are registered with null
        // toggles and the fixed no-value vector.
        CreateNew(ACB_ActionType.Spinblock_InstaSpinTo, SpinBlocksCategory, "Insta spin", "insta spin spinblock",
            InstaSpin, null,
            "Instantly spin the spinblocks");
        CreateNew(ACB_ActionType.Spinblock_ReverseInstaSpin, SpinBlocksCategory, "Insta spin reverse", " insta spin reverse spinblock",
            InstaSpinReverse, null,
            "Instantly spin the spinblocks in reverse");

        // Pistons
        CreateNew(ACB_ActionType.Piston_SetExtension, PistonsCategory, "Set extension (%)", "set pistons extension to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as TelescopicPiston).SetExtensionPercent((float) TheACB.ActionValue / 100f);
            }, new Vector4d( 0, 100, 0, 2),
            "Set the extension of the pistons (using a ratio as input)");
        // There are two ways to set extension. The percent action above passes value/100 to
        // SetExtensionPercent, so 50 gives 0.5, while this one passes metres straight to
        // SetExtension.
        CreateNew(ACB_ActionType.Piston_SetExtensionTo, PistonsCategory, "Set extension (m)", "set pistons extension to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as TelescopicPiston).SetExtension((float) TheACB.ActionValue);
            }, new Vector4d(0, 20, 0, 2),
            "Set the extension of the pistons (using a distance as input)");
        // The x and y here are 0.1 and 2, the same bounds SetPistonVelocity clamps to.
        CreateNew(ACB_ActionType.Piston_SetVelocity, PistonsCategory, "Set velocity", "set pistons extension velocity to [value]", PhysicUnits.MetersPerSecond,
            SetPistonVelocity, new Vector4d(0.1f, 2, 0, 1),
            "Set the velocity of the extension of the pistons");

        // Turrets
        CreateNew(ACB_ActionType.Turret_IdleAzimuth, TurretsCategory, "Set turret azimuth", "set the turrets idle azimuth to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as Turret360Precision).TurretData.IdleAzimuth.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-180, 180, 0, 1),
            "Set the idle azimuth of the turrets");
        // Turret and simple weapon elevations use -89 and 89 for x and y, while azimuths use -180
        // and 180. In both cases the value is written as a float to the idle setting.
        CreateNew(ACB_ActionType.Turret_IdleElevation, TurretsCategory, "Set turret elevation", "set the turrets idle elevation to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as Turret360Precision).TurretData.IdleElevation.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-89, 89, 0, 1),
            "Set the idle elevation of the turrets");

        // APS
        CreateNew(ACB_ActionType.APS_IdleElevation, APSCategory, "Set APS elevation", "set the APS firing pieces idle elevation to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AdvCannonFiringPiece).Data.IdleElevation.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-89, 89, 0, 1),
            "Set the idle elevation of the APS firing pieces");
            
        // Simple weapons
        CreateNew(ACB_ActionType.SW_IdleAzimuth, SimpleWeaponsCategory, "Set simple weapon azimuth", "set the simple weapons idle azimuth to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as WorldWarCannonBase).SWData.IdleAzimuth.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-180, 180, 0, 1),
            "Set the idle azimuth of the simple weapons");
        CreateNew(ACB_ActionType.SW_IdleElevation, SimpleWeaponsCategory, "Set simple weapon elevation", "set the simple weapons idle elevation to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as WorldWarCannonBase).SWData.IdleElevation.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-89, 89, 0, 1),
            "Set the idle elevation of the simple weapons");
            
        // Doors
        CreateNew(ACB_ActionType.Doors_Open, DoorsCategory, "Open", "open doors",
            (TheBlock, TheACB) =>
            {
                (TheBlock as IDoor).Open();
            }, null,
            "Open doors");
        // Both door actions cast each target to IDoor, so standard and moving doors from GetDoors
        // go through the same Open and Close calls.
        CreateNew(ACB_ActionType.Doors_Close, DoorsCategory, "Close", "close doors",
            (TheBlock, TheACB) =>
            {
                (TheBlock as IDoor).Close();
            }, null,
            "Close doors");
            
        // Vehicle controls
        CreateNew(ACB_ActionType.Vehicle_MainDrive, SpeedCategory, "Set main drive command", "set main drive commands to [value]", PhysicUnits.Percent,
            (TheACB) =>
        {
            // Drive commands scale -100 to 100 percent down to -1 to 1: 50 sets the main drive to
            // 0.5, and -100 sets it to -1. They act on the ACB's MainConstruct through
            // ControlsRestricted and need no target blocks.
            TheACB.MainConstruct.ControlsRestricted.SetDrive(Drive.main, (float)TheACB.ActionValue / 100f);
        }, new Vector4d(-100,100),
            "Set the main drive command");
        CreateNew(ACB_ActionType.Vehicle_SecondaryDrive, SpeedCategory, "Set secondary drive command", "set secondary drive command to [value]", PhysicUnits.Percent,
            (TheACB) =>
        {
            TheACB.MainConstruct.ControlsRestricted.SetDrive(Drive.secondary, (float)TheACB.ActionValue / 100f);
        }, new Vector4d(-100,100),
            "Set the secondary drive command");
        CreateNew(ACB_ActionType.Vehicle_TertiaryDrive, SpeedCategory, "Set tertiary drive command", "set tertiary drive command to [value]", PhysicUnits.Percent,
            (TheACB) =>
        {
            TheACB.MainConstruct.ControlsRestricted.SetDrive(Drive.tertiary, (float)TheACB.ActionValue / 100f);
        }, new Vector4d(-100,100),
            "Set the tertiary drive command");
        // The one-parameter lambda selects the Action<ControlBlock> overload, so the fortress
        // action runs once per execution on the ACB's own construct.
        CreateNew(ACB_ActionType.Vehicle_FortressControl, FortressCategory, "Set fortress turbines command", "set fortress turbines command to [value]",
            (TheACB) => { ExecuteFortressCommand(TheACB); }, TogglesFtD.AutoGenerateToggles<FortressCommands>(),
            "Set the fortress turbines command");
        
        // Docking
        CreateNew(ACB_ActionType.Docking_ReleaseAll, DockingCategory, "Release all assigned vehicles", "release all assigned vehicles",
            (TheBlock, TheACB) =>
            {
                (TheBlock as TractorBeam).SetOff();
            }, null,
            "Release docked vehicles");
        // Release and recall switch each target tractor beam off and on. The undock and dock
        // actions below do the same to DockingRestricted.TractorBeamTargettingUs of the ACB's own
        // construct.
        CreateNew(ACB_ActionType.Docking_RecallAll, DockingCategory, "Recall all assigned vehicles", "recall all assigned vehicles",
            (TheBlock, TheACB) =>
            {
                (TheBlock as TractorBeam).SetOn();
            }, null,
            "Recall vehicles to be docked");
        CreateNew(ACB_ActionType.Docking_Undock, DockingCategory, "Undock with mothership", "undock with mothership",
            (TheACB) =>
            {
                // When TractorBeamTargettingUs is null, the undock action does nothing; the dock
                // action below applies the same check.
                if ( null != TheACB.MainConstruct.DockingRestricted.TractorBeamTargettingUs ) TheACB.MainConstruct.DockingRestricted.TractorBeamTargettingUs.SetOff();
            }, null,
            "Undock vehicle from mothership");
        CreateNew(ACB_ActionType.Docking_Dock, DockingCategory, "Dock with mothership", "dock with mothership",
            (TheACB) =>
            {
                if ( null != TheACB.MainConstruct.DockingRestricted.TractorBeamTargettingUs ) TheACB.MainConstruct.DockingRestricted.TractorBeamTargettingUs.SetOn();
            }, null,
            "Dock vehicle to mothership");
        // HoldDistance receives metres unchanged, with x and y of 5 and 100.
        CreateNew(ACB_ActionType.Docking_Distance, DockingCategory, "Set distance", "set tractor beams distance to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as TractorBeam).Data.HoldDistance.Us = (float) TheACB.ActionValue;
            }, new Vector4d(5, 100, 10),
            "Set docking distance");
            
        // Shields
        CreateNew(ACB_ActionType.Shield_SetDriveTo, ShieldsCategory, "Set drive (below 1 disables)", "set shields drive to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as ShieldProjector).ShieldData.ExcessDrive.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 10, 1, 1),
            "Set the shields strength");
        // The drive action above writes ExcessDrive, and this one writes ExternalDriveFactor; both
        // take the raw value.
        CreateNew(ACB_ActionType.Shield_SetDriveFactoredBy, ShieldsCategory, "Set drive factor", "set shields drive factor by [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as ShieldProjector).ShieldData.ExternalDriveFactor.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 10, 1, 1),
            "Set the shields drive factor");
            
        // Colour actions share x and y of 0 and 8388607, with the same z. Each channel is read
        // from the chosen number through ACB_VariableDesc.GetRed, GetGreen, GetBlue and GetAlpha,
        // and shields take all four.
        CreateNew(ACB_ActionType.Shield_SetColorTo, ShieldsCategory, "Set color", "set shields color to [value]", PhysicUnits.RGBA,
            (TheBlock, TheACB) =>
            {
                ShieldProjector TheShield = TheBlock as ShieldProjector;
                TheShield.ShieldData.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
                TheShield.ShieldData.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
                TheShield.ShieldData.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
                TheShield.ShieldData.Color.SetAlpha(ACB_VariableDesc.GetAlpha(TheACB.ActionValue));
            }, new Vector4d(0, 8388607, 8388607),
            "Set the shields color");
            
        // Ring shields
        CreateNew(ACB_ActionType.RingShield_SetDriveTo, RingShieldsCategory, "Set drive", "set ring shields drive to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as RingShieldGenerator).DriveGoverner.GovernedValue.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 1, 1, 2),
            "Set the ring shields drive");
        // Drive and power scale are separate fields of the same DriveGoverner, each written
        // unchanged from the value.
        CreateNew(ACB_ActionType.RingShield_SetPowerScaleTo, RingShieldsCategory, "Set power scale", "set ring shields power scale to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as RingShieldGenerator).DriveGoverner.PowerScale.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 1, 1, 2),
            "Set the ring shields power scale");
            
        // Enemy simulator
        CreateNew(ACB_ActionType.EnemySimulator_ActivateFor, EnemySimulatorCategory, "Activate", "activate enemy simulation for [value]", PhysicUnits.Seconds,
            (TheBlock, TheACB) =>
            {
                (TheBlock as EnemySimulator).ChangeTeam((float) TheACB.ActionValue < 600 ? (float) TheACB.ActionValue : -1);
            }, new Vector4d(10, 600, 60, 0),
            "Activate enemy simulation");
        // The activation above passes values under 600 to ChangeTeam as they are and turns 600
        // into -1, so 60 gives 60 and 600 gives -1. Disabling calls RevertTeam with 0.
        CreateNew(ACB_ActionType.EnemySimulator_Disable, EnemySimulatorCategory, "Disable", "disable enemy simulation",
            (TheBlock, TheACB) =>
            {
                (TheBlock as EnemySimulator).RevertTeam(0);
            }, null,
            "Stop enemy simulation");

        // AI
        CreateNew(ACB_ActionType.AerialCard_SetMinAltitudeOverLandTo, MainFrameCategory, "Set min altitude over land", "set AIs min altitude over land to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.ExternalMessage(MessageType.islandAvoidanceAltitude, (float) TheACB.ActionValue);
            }, new Vector4d(-1000, 4000, 100, 0),
            "Set minimum altitude over land");
        // Altitude actions send Pack.ExternalMessage with a MessageType and the value in metres
        // instead of writing a mainframe field. The islandAvoidanceAltitude, minOceanAltitude,
        // maxAltitude and combatAltitude messages each get one action, all with x and y of -1000
        // and 4000.
        CreateNew(ACB_ActionType.AerialCard_SetMinAltitudeOverWaterTo, MainFrameCategory, "Set min altitude over water", "set AIs min altitude over water to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.ExternalMessage(MessageType.minOceanAltitude, (float) TheACB.ActionValue);
            }, new Vector4d(-1000, 4000, 100, 0),
            "Set minimum altitude over water");
        CreateNew(ACB_ActionType.AerialCard_SetMaxAltitudeTo, MainFrameCategory, "Set max altitude", "set AIs max altitude to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.ExternalMessage(MessageType.maxAltitude, (float) TheACB.ActionValue);
            }, new Vector4d(-1000, 4000, 100, 0),
            "Set maximum altitude");
        CreateNew(ACB_ActionType.AerialCard_SetCombatAltitudeTo, MainFrameCategory, "Set combat/hover altitude", "set aerial AIs combat/hover altitude to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIMainframe).Pack.ExternalMessage(MessageType.combatAltitude, (float) TheACB.ActionValue);
            }, new Vector4d(-1000, 4000, 100, 0),
            "Set combat/hover altitude");

        // Electric engines
        CreateNew(ACB_ActionType.ElectricEngine_SetOutputTo, ElectricEngineCategory, "Set output", "set electric engines output to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as ElectricEngine).PowerOutput = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 100),
            "Set electric engine output ratio");

        // Weapons
        CreateNew(ACB_ActionType.Weapon_Fire, GunsCategory, "Fire", "fire weapons",
            FireWeapons, null,
            "Fire weapons");
        // Only ConstructableWeapon targets receive the restriction; detonatables that GetWeapons
        // also returns fail the cast and are skipped. The percent is stored as given, without
        // dividing by 100.
        CreateNew(ACB_ActionType.Weapon_AmmoStorageRestriction, GunsCategory, "Set material/energy storage restriction", "set material/energy storage restriction to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                var TheWeapon = TheBlock as ConstructableWeapon;
                if ( null != TheWeapon )
                    TheWeapon.WeaponData.MinResorucePercentBeforeFiring.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 100),
            "Set the minimum percent of material/energy necessary in order to fire (or reload)");
        CreateNew(ACB_ActionType.Weapon_SetLasersColorTo, LasersCategory, "Set lasers color", "set lasers color to [value]", PhysicUnits.RGB,
            SetLasersColor, new Vector4d(0, 8388607, 8388607),
            "Set lasers color");

        // Missiles
        CreateNew(ACB_ActionType.Missile_OpenHatches, MissilesCategory, "Force hatches open", "force hatches to open",
            (TheBlock, TheACB) =>
            {
                (TheBlock as MissileControl).ForceOpenHatches(true);
            }, null,
            "Force the hatches to open");
        // Open and automate both call ForceOpenHatches, with true and false respectively.
        CreateNew(ACB_ActionType.Missile_CloseHatches, MissilesCategory, "Automate hatches", "automate hatches",
            (TheBlock, TheACB) =>
            {
                (TheBlock as MissileControl).ForceOpenHatches(false);
            }, null,
            "Stop forcing the hatches to open, they will open if an AI detect an enemy or if the weapon is selected");
        // Channel values are truncated to int, so 3.6 gives channel 3. Missile and AI wireless
        // transmitters and receivers all use x and y of 0 and 9.
        CreateNew(ACB_ActionType.MissileTransmitter_SetChannel, MissileTransmittersCategory, "Set missile wireless transmitters channel", "set missile wireless transmitters channel to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as MissileWirelessTransmitter).Data.Channel.Us = (int) TheACB.ActionValue;
            }, new Vector4d(0, 9, 1, 0),
            "Set missile wireless transmitters channel");
        CreateNew(ACB_ActionType.MissileReceiver_SetChannel, MissileReceiversCategory, "Set missile wireless receivers channel", "set missile wireless receivers channel to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as MissileWirelessReceiver).Data.Channel.Us = (int) TheACB.ActionValue;
            }, new Vector4d(0, 9, 1, 0),
            "Set missile wireless receivers channel");
        // Launch pad smoke colour uses GetColor to build the whole colour in one call rather than
        // setting channels one by one.
        CreateNew(ACB_ActionType.Launchpad_SetColorTo, LaunchpadsCategory, "Set smoke color", "set launchpads' smoke color to [value]", PhysicUnits.RGBA,
            (TheBlock, TheACB) =>
            {
                (TheBlock as LaunchpadAbstract).parameters.SmokeColor.Us = ACB_VariableDesc.GetColor(TheACB.ActionValue);
            }, new Vector4d(0, 8388607, 8388607),
            "Set the launchpads' smoke color");
        // APS weapons
        CreateNew(ACB_ActionType.APS_ClearClips, APSCategory, "Clear shells", "clear all shells",
            (TheBlock, TheACB) =>
            {
                (TheBlock as AdvCannonFiringPiece).ClearAllClips();
            }, null,
            "Clear all shells and clips in this weapon");
        // Ammo intakes
        CreateNew(ACB_ActionType.Weapon_SetAmmoInputFeederTo, AmmoIntakeCategory, "Set Ammo intakes", "set ammo intakes to ammo controller Id [value]", PhysicUnits.None,
            SetAmmoIntakes, new Vector4d(0, (int) 1e7, 0),
            "Set the connected ammo controller");

        // Wireless transmitters
        CreateNew(ACB_ActionType.WirelessTransmitter_SetChannel, WirelessTransmitterCategory, "Set channel", "set transmitters channel to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIWirelessTransmitter).Data.Channel.Us = (int) TheACB.ActionValue;
            }, new Vector4d(0, 9, 1, 0),
            "Set wireless transmitters channel");
        // Wireless receivers
        CreateNew(ACB_ActionType.WirelessReceiver_SetChannel, WirelessReceiverCategory, "Set channel", "set receivers channel to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AIWirelessReciever).Data.Channel.Us = (int) TheACB.ActionValue;
            }, new Vector4d(0, 9, 1, 0),
            "Set wireless receivers channel");

        // Propulsion
        CreateNew(ACB_ActionType.Propulsion_SetDrive, PropulsionCategory, "Set propulsion", "set drives to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as IPowerScale).PowerScale = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(-400, 400, 400, 0),
            "Set the power scale of the propulsion blocks");
        // The drive action above divides by 100, so 400 becomes a power scale of 4 and -400
        // becomes -4. Yaw and pitch write the angle only when the block reports
        // SupportsYawPitchAngle; other propulsion blocks keep their angles.
        CreateNew(ACB_ActionType.Propulsion_SetYaw, PropulsionCategory, "Set yaw", "set yaws to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                var TheJet = TheBlock as IYawPitchAngle;
                if ( TheJet.SupportsYawPitchAngle ) TheJet.YawAngle = (float) TheACB.ActionValue;
            }, new Vector4d(-15, 15, 0, 0),
            "Set the yaw angle of the propulsion force");
        CreateNew(ACB_ActionType.Propulsion_SetPitch, PropulsionCategory, "Set pitch", "set pitches to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                var TheJet = TheBlock as IYawPitchAngle;
                if ( TheJet.SupportsYawPitchAngle ) TheJet.PitchAngle = (float) TheACB.ActionValue;
            }, new Vector4d(-15, 15, 0, 0),
            "Set the pitch angle of the propulsion force");
        // Smoke colour goes through SetJetColorTo, which affects only jets and jet controllers
        // among the propulsion blocks.
        CreateNew(ACB_ActionType.Propulsion_SetColorTo, PropulsionCategory, "Set smoke color", "set jets' smoke color to [value]", PhysicUnits.RGBA,
            SetJetColorTo, new Vector4d(0, 8388607, 8388607),
            "Set the jets' smoke color");

        // Control surfaces
        CreateNew(ACB_ActionType.ControlSurface_SetPowerScale, ControlSurfacesCategory, "Set power scale", "set power scales to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as IPowerScale).PowerScale = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(-100, 100, 100, 0),
            "Set the power scale of the control surface blocks");
        
        // Powered decoys
        CreateNew(ACB_ActionType.AllDecoy_SetPower, PoweredDecoysCategory, "Set consumption", "set all powered decoys power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as PoweredDecoy).SetPower((float) TheACB.ActionValue);
            }, new Vector4d(0, 1000, 10, 0),
            "Set the powered decoys power consumption (heat, sonar, radar decoys)");
        // Each decoy kind has its own action calling SetPower on blocks from its own store, while
        // the action above calls SetPower on every block in PoweredDecoyStore.
        CreateNew(ACB_ActionType.HeatDecoy_SetPower, HeatDecoyCategory, "Set consumption", "set heat decoys power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as HeatDecoy).SetPower((float) TheACB.ActionValue);
            }, new Vector4d(0, 1000, 10, 0),
            "Set the heat decoys power consumption");
        CreateNew(ACB_ActionType.RadarDecoy_SetPower, RadarDecoyCategory, "Set consumption", "set radar decoys power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as RadarDecoy).SetPower((float) TheACB.ActionValue);
            }, new Vector4d(0, 1000, 10, 0),
            "Set the radar decoys power consumption");
        CreateNew(ACB_ActionType.SonarDecoy_SetPower, SonarDecoyCategory, "Set consumption", "set sonar decoys power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SonarDecoy).SetPower((float) TheACB.ActionValue);
            }, new Vector4d(0, 1000, 10, 0),
            "Set the sonar decoys power consumption");
        // Chaff emitters
        CreateNew(ACB_ActionType.ChaffEmitter_SetMaterial, ChaffDecoyCategory, "Set consumption", "set chaff emitters material to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as ChaffEmitter).SetMaterialUse((float) TheACB.ActionValue);
            }, new Vector4d(0, 10, 1, 1),
            "Set the chaff emitters material consumption");
        // Sensor scramblers
        CreateNew(ACB_ActionType.SensorScrambler_SetPower, SensorScramblerCategory, "Set consumption", "set signal jammers power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as AISensorScrambler).Data.TargetPower.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 20000, 1000),
            "Set the signal jammers consumption");
            
        // Particle cannons
        CreateNew(ACB_ActionType.ParticleCannon_SetChargeTime, ParticleCannonsCategory, "Set charge time", "set PAC charge time power to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as ParticleCannon).ReloadTime = (float) TheACB.ActionValue;
            }, new Vector4d(ParticleCannonConstants.MinReloadTime, ParticleCannonConstants.MaxReloadTime, ParticleCannonConstants.DefaultReloadTime, 1),
            "Set the particle cannon's charge time");
        // Particle types
        List<OneToggleFtD> ParticleTypesToggleList = new List<OneToggleFtD>();
        // Toggle values here are not in list order: impact is 1 and piercing is 0. The set-type
        // action casts the double value directly to ParticleType, so each integer must match that
        // enum.
        ParticleTypesToggleList.Add(new OneToggleFtD("impact", 1));
        ParticleTypesToggleList.Add(new OneToggleFtD("piercing", 0));
        ParticleTypesToggleList.Add(new OneToggleFtD("EMP", 2));
        ParticleTypesToggleList.Add(new OneToggleFtD("explosive", 3));
        CreateNew(ACB_ActionType.ParticleCannon_SetDamageType, ParticleCannonsCategory, "Set particle type ", "set PAC particle type to [value]",
            (TheBlock, TheACB) =>
            {
                 (TheBlock as ParticleCannon).ParticleData.ParticleType.Us = (ParticleType) TheACB.ActionValue;
             }, ParticleTypesToggleList, 
            "Set the particle type");
            
        // Refineries
         CreateNew(ACB_ActionType.Refinery_SetOnOff, RefineryCategory, "Turn on/off", "turn [value] refineries",
            (TheBlock, TheACB) =>
            {
                (TheBlock as FuelRefineryStill).IsOn = (1 == TheACB.ActionValue);
            }, ACB_VariableDesc.ON_OFF_TOGGLES,
            "Turn refieneries on/off");
            
         // General purpose PIDs
        CreateNew(ACB_ActionType.GPID_TurnFakePointOnOff, GeneralPurposePIDCategory, "Turn on/off fake point", "turn [value] fake point",
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Controller.FakeSetPointInUse.Us = (1 == (int) TheACB.ActionValue );
            }, ACB_VariableDesc.ON_OFF_TOGGLES,
            "Turn the fake point on/off");
        // The fake set point is written unchanged here, and writing it does not turn the fake
        // point on. The on/off action above does that, truncating the value to int before
        // comparing it with 1, so 1.7 also counts as on.
        CreateNew(ACB_ActionType.GPID_SetTo, GeneralPurposePIDCategory, "Set fake point value", "set GP PIDs fake point value to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Controller.FakeSetPoint.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-10000, 10000, 0, 3),
            "Set General Purpose PIDs test stimulus (note that this does not enable the use of the test stimulus)");
        CreateNew(ACB_ActionType.GPID_SetChangeTo, GeneralPurposePIDCategory, "Set point value change", "set GP PIDs point value change to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Controller.SetPointAdjust.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-50, 50, 0, 1),
            "This value is used to change the General Purpose PIDs fake point by being added to it");
        CreateNew(ACB_ActionType.GPID_SetMulTo, GeneralPurposePIDCategory, "Set point value multiplier", "set GP PIDs point value multiplier to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Controller.SetPointMultiple.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0.10f, 10, 1, 2),
            "This value is used to change the General Purpose PIDs fake point by being multiplied by it");
        // The mode value is cast from double straight to VariableControllerType, and the toggles
        // are generated from that same enum.
        CreateNew(ACB_ActionType.GPID_SetModeTo, GeneralPurposePIDCategory, "Set mode", "set to [value] mode",
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Controller.Type.Us = (VariableControllerType) TheACB.ActionValue;
            }, TogglesFtD.AutoGenerateToggles<VariableControllerType>(),
            "Set the GP PID controller mode");

        // Input toggle integers are cast directly to GpPidInput. They are listed in display order,
        // not numeric order: 1, 3, 4 and 2 for the altitude entries, then 10 to 12 for roll, pitch
        // and yaw.
        List<OneToggleFtD> StimIn = new List<OneToggleFtD>();
        StimIn.Add(new OneToggleFtD("none", 0));
        StimIn.Add(new OneToggleFtD("altitude above mean sea level", 1));
        StimIn.Add(new OneToggleFtD("altitude above terrain", 3));
        StimIn.Add(new OneToggleFtD("altitude above terrain or waves", 4));
        StimIn.Add(new OneToggleFtD("altitude above waves", 2));
        StimIn.Add(new OneToggleFtD("roll", 10));
        StimIn.Add(new OneToggleFtD("pitch", 11));
        StimIn.Add(new OneToggleFtD("yaw", 12));
        CreateNew(ACB_ActionType.GPID_SetInput, GeneralPurposePIDCategory, "Set input", "set [value] as input",
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Data.InputType.Us = (GpPidInput) TheACB.ActionValue;
            }, StimIn,
            "Set the input to use for the GP-PIDs");
            
        // Output toggle integers are single bits, from 1 up to 8192, so they can be combined as
        // flags. Set output replaces the whole value with one bit, while add and remove below OR a
        // bit in or mask it out.
        List<OneToggleFtD> StimOut = new List<OneToggleFtD>();
        StimOut.Add(new OneToggleFtD("none", 0));
        StimOut.Add(new OneToggleFtD("propulsion roll", 1));
        StimOut.Add(new OneToggleFtD("propulsion pitch", 2));
        StimOut.Add(new OneToggleFtD("propulsion vertical", 4));
        StimOut.Add(new OneToggleFtD("airpump fraction control", 16));
        StimOut.Add(new OneToggleFtD("hydrofoil angle control", 8));
        StimOut.Add(new OneToggleFtD("A", 32));
        StimOut.Add(new OneToggleFtD("B", 64));
        StimOut.Add(new OneToggleFtD("C", 128));
        StimOut.Add(new OneToggleFtD("first stim drive", 256));
        StimOut.Add(new OneToggleFtD("second stim drive", 512));
        StimOut.Add(new OneToggleFtD("third stim drive", 1024));
        StimOut.Add(new OneToggleFtD("primary drive", 2048));
        StimOut.Add(new OneToggleFtD("secondary drive", 4096));
        StimOut.Add(new OneToggleFtD("tertiary drive", 8192));
        CreateNew(ACB_ActionType.GPID_SetOutput, GeneralPurposePIDCategory, "Set output", "set [value] as output",
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).Data.OutputType.Us = (GpPidOutput) TheACB.ActionValue;
            }, StimOut,
            "Set the output to use for the GP-PIDs (and disable all other outputs)");
        CreateNew(ACB_ActionType.GPID_AddOutput, GeneralPurposePIDCategory, "Add output", "add [value] output",
            (TheBlock, TheACB) =>
            {
                // Reads the current flags through OutputType and writes the combination back.
                // Example: with roll (1) and pitch (2) set the value is 3; adding hydrofoil angle
                // (8) gives 11, and adding pitch again leaves it at 11.
                VarGpPidOutput Output = (TheBlock as PIDGP).Data.OutputType;
                Output.Us |= (GpPidOutput) TheACB.ActionValue;
            }, StimOut,
            "Add the output to use for the GP-PIDs (the other outputs will still be enabled)");
        CreateNew(ACB_ActionType.GPID_RemoveOutput, GeneralPurposePIDCategory, "Remove output", "remove [value] output",
            (TheBlock, TheACB) =>
            {
                VarGpPidOutput Output = (TheBlock as PIDGP).Data.OutputType;
                // Clears the chosen bit with AND NOT: from 11, removing pitch (2) gives 9.
                // Removing a bit that is not set leaves the value unchanged.
                Output.Us &= ~(GpPidOutput) TheACB.ActionValue;
            }, StimOut,
            "Remove the output to use for the GP-PIDs (the other outputs will still be enabled)");
        // The value is cast to ControlVariableType and passed to MigrateOldType with false,
        // instead of being written to a field as in the other PID actions.
        CreateNew(ACB_ActionType.GPID_SetTypeTo, GeneralPurposePIDCategory, "Set PID type (depreciated)", "set GP PIDs type to [value] (depreciated)",
            (TheBlock, TheACB) =>
            {
                (TheBlock as PIDGP).MigrateOldType((ControlVariableType) TheACB.ActionValue, false);
            }, TogglesFtD.AutoGenerateToggles<ControlVariableType>(),
            "Set General Purpose PIDs type (depreciated)");
            
        // Fuel engines
        CreateNew(ACB_ActionType.FuelEngine_SetBatteryFractionTo, FuelEngineCategory, "Set battery charging", "set fuel engines battery charging to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as EngineModelBlock).Data.BatteryChargeDrive.Us = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 100),
            "Set fuel engines battery charging ratio");
            
        // Lights
        CreateNew(ACB_ActionType.Light_SetIntensityTo, LightCategory, "Set intensity", "set lights intensity to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as LightFitting).LightData.Intensity.Us = (float) TheACB.ActionValue / 10f;
            }, new Vector4d(0, 100, 100),
            "Set lights intensity");
        // Range is written in metres unchanged, while the intensity action above divides by 10, so
        // an input of 100 gives an intensity of 10.
        CreateNew(ACB_ActionType.Light_SetRangeTo, LightCategory, "Set range", "set lights range to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as LightFitting).LightData.Range.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 500, 30),
            "Set lights range");
        // Lights take red, green and blue only; their alpha is left as it was.
        CreateNew(ACB_ActionType.Light_SetColorTo, LightCategory, "Set color", "set lights color to [value]", PhysicUnits.RGBA,
            (TheBlock, TheACB) =>
            {
                LightFitting TheLight = TheBlock as LightFitting;
                TheLight.LightData.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
                TheLight.LightData.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
                TheLight.LightData.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
            }, new Vector4d(0, 8388607, 8388607),
            "Set lights color");
        // The shadow mode is cast from the value to LightShadowsType, with toggles generated from
        // that same enum.
        CreateNew(ACB_ActionType.Light_SetShadowTo, LightCategory, "Set shadows", "set lights shadows to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as LightFitting).LightData.Shadows.Us = (LightShadowsType) TheACB.ActionValue;
            }, TogglesFtD.AutoGenerateToggles<LightShadowsType>(),
            "Set how the shadows of the lights are generated");
        // Spotlights
        CreateNew(ACB_ActionType.SpotLight_SetConeAngleTo, SpotLightCategory, "Set cone angle", "set spotlights cone angle to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SpotLightFitting).SpotLightData.ConeAngle.Us = (float) TheACB.ActionValue;
            }, new Vector4d(10, 140, 30, 1),
            "Set spotlights cone angle");
        CreateNew(ACB_ActionType.SpotLight_SetAzimuthAngleTo, SpotLightCategory, "Set azimuth angle", "set spotlights azimuth angle to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SpotLightFitting).SpotLightData.AzimuthAngle.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-180, 180, 0, 1),
            "Set spotlights azimuth");
        CreateNew(ACB_ActionType.SpotLight_SetElevationAngleTo, SpotLightCategory, "Set elevation angle", "set spotlights elevation angle to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SpotLightFitting).SpotLightData.ElevationAngle.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-89, 89, 0, 1),
            "Set spotlights elevation");
            
        // Warp drives
        CreateNew(ACB_ActionType.WarpDrive_Warp, WarpDriveCategory, "Force engage", "engage warp drives, no matter the distance",
            (TheBlock, TheACB) =>
            {
                // Both engage actions request a warp to the block's stored TargetDistance, not to
                // the action value. The force action passes false as the second argument, and the
                // other passes true.
                WarpDriveController TheWarpDrive = TheBlock as WarpDriveController;
                TheWarpDrive.RequestWarp(TheWarpDrive.Data.TargetDistance.Us, false);
            }, null,
            "Force engage warp drives");
        CreateNew(ACB_ActionType.WarpDrive_WarpIfDistanceIsPossible, WarpDriveCategory, "Engage", "engage warp drives if target jump is possible",
            (TheBlock, TheACB) =>
            {
                WarpDriveController TheWarpDrive = TheBlock as WarpDriveController;
                TheWarpDrive.RequestWarp(TheWarpDrive.Data.TargetDistance.Us, true);
            }, null,
            "Engage warp drives");
        // Setting the target distance only stores it; the engage actions above read it when they
        // run.
        CreateNew(ACB_ActionType.WarpDrive_SetTargetDistance, WarpDriveCategory, "Set target distance", "set target distance to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as WarpDriveController).Data.TargetDistance.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-0, 5000, 0),
            "Set distance to warp to");
        CreateNew(ACB_ActionType.WarpDrive_SetChargeRate, WarpDriveCategory, "Set charge rate", "set warp charge rate to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as WarpDriveController).Data.ChargeRate.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-0, 1, 0, 2),
            "Set warp rod charge rate");
            
        // Complex controls
        CreateNew(ACB_ActionType.ComplexController_ActivateControl, ComplexControlsCategory, "Activate", "activate complex control key '[value]'",
            (TheACB) =>
            {
                // The value is cast to enumStimulus, while its toggles come from
                // enumStimulusACBValues, so the integer values of the two enums must agree. The
                // stimulus is sent to TheACB.GetConstructable(), not to MainConstruct as the drive
                // commands use.
                TheACB.GetConstructable().AdvStimuliiRestricted.Stimulus((enumStimulus) (int)TheACB.ActionValue);
            }, TogglesFtD.AutoGenerateToggles<enumStimulusACBValues>(),
            "Execute complex control");

        // Sails
        CreateNew(ACB_ActionType.Sail_WinchInOut, WinchCategory, "Winch in/out", "Winch sails [value]",
            (TheBlock, TheACB) =>
            {
                // Exactly 0 winches in; every other value, including 0.5, winches out.
                if ( 0 == TheACB.ActionValue ) (TheBlock as SailWinch).WinchIn();
                else (TheBlock as SailWinch).WinchOut();
            }, ACB_VariableDesc.IN_OUT_TOGGLES,
            "Winch sails in/out");

        // Wheels
        CreateNew(ACB_ActionType.Wheels_SetSpringForceTo, WheelsCategory, "Set spring force", "set wheels spring force to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.SpringMaximumForce.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 50, 20, 1),
            "Set wheels spring force");
        // Wheel settings are written unchanged to TheWheelData fields. Extension length, spring
        // length and axle offset are in metres, and the forces and frictions have no unit.
        CreateNew(ACB_ActionType.Wheels_SetExtensionLengthTo, WheelsCategory, "Set extension length", "set wheels extension length to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.SolidExtensionLength.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 2, 0, 2),
            "Set wheels extension length");
        CreateNew(ACB_ActionType.Wheels_SetSpringLengthTo, WheelsCategory, "Set spring length", "set wheels spring length to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.SpringLength.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 3, 1, 2),
            "Set wheels spring length");
        CreateNew(ACB_ActionType.Wheels_SetForwardFrictionTo, WheelsCategory, "Set forward friction", "set wheels forward friction to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.ForwardFriction.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 2, 1, 2),
            "Set wheels forward friction");
        CreateNew(ACB_ActionType.Wheels_SetSideFrictionTo, WheelsCategory, "Set side friction", "set wheels side friction to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.SideFriction.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 2, 0.5, 2),
            "Set wheels side friction");
        CreateNew(ACB_ActionType.Wheels_SetDamperBumpForceTo, WheelsCategory, "Set damper bump force", "set wheels damper bump force to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.DamperUnitBumpForce.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 6, 3, 1),
            "Set wheels damper bump force");
        CreateNew(ACB_ActionType.Wheels_SetDamperReboundForceTo, WheelsCategory, "Set damper rebound force", "set wheels damper rebound force to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.DamperUnitReboundForce.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 6, 3, 1),
            "Set wheels damper rebound force");
        CreateNew(ACB_ActionType.Wheels_SetAxleOffsetTo, WheelsCategory, "Set axle offset", "set wheels axle offset to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as DriveWheel).TheWheelData.AxelOffset.Us = (float) TheACB.ActionValue;
            }, new Vector4d(-0.5, 1, 0, 2),
            "Set wheels axle offset");
            
        // Boilers
        CreateNew(ACB_ActionType.Boiler_SetTo, SteamBoilerCategory, "Set burn rate", "set boilers burn rate to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SteamBoilerController).Data.BurnRate.Us = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 100),
            "Set steam boilers burn rate");
            
        // Steam valves
        CreateNew(ACB_ActionType.SteamValve_ForceOpen, SteamValveCategory, "Open valves", "open valves, regardless of pressure settings (breach detection overrides this)",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SteamValve).SendAcbCommand(AcbCommand.ForceOpen);
            }, null,
            "Open steam valves");
        // Valve actions send an AcbCommand instead of writing data: ForceOpen for the action above
        // and ForceClose here.
        CreateNew(ACB_ActionType.SteamValve_ForceClosed, SteamValveCategory, "Close valves", "close valves, regardless of pressure settings",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SteamValve).SendAcbCommand(AcbCommand.ForceClose);
            }, null,
            "Close steam valves");

        // Jet generators
        CreateNew(ACB_ActionType.JetGenerator_SetMaxThrustFraction, JetGeneratorsCategory, "Set thrust fraction used", "set jet generator thrust fraction used to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as JetGenerator).Data.MaxThrustFractionUsed.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 1, 0.2f, 2),
            "Set jet generator thrust fraction used");
        // Output mode actions take no value and write a fixed JetGeneratorMode.
        CreateNew(ACB_ActionType.JetGenerator_SetOutputModePower, JetGeneratorsCategory, "Set output to power", "change output to power",
            (TheBlock, TheACB) =>
            {
                (TheBlock as JetGenerator).Data.Mode.Us = JetGeneratorMode.Power;
            }, null,
            "Set output to power");
        CreateNew(ACB_ActionType.JetGenerator_SetOutputModeEnergy, JetGeneratorsCategory, "Set output to energy", "change output to energy",
            (TheBlock, TheACB) =>
            {
                (TheBlock as JetGenerator).Data.Mode.Us = JetGeneratorMode.Energy;
            }, null,
            "Set output to energy");

        // Smoke generators
        CreateNew(ACB_ActionType.SmokeGenerator_SetType, SmokeGeneratorCategory, "Set type", "set smoke generators type to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeGenerator).Data.EmissionType.Us = (EmissionType) TheACB.ActionValue;
            }, TogglesFtD.AutoGenerateToggles<EmissionType>(),
            "Set smoke generators emission type");
        CreateNew(ACB_ActionType.SmokeGenerator_SetSpeed, SmokeGeneratorCategory, "Set speed", "set smoke generators speed to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeGenerator).Data.Speed.Us = (float) TheACB.ActionValue;
            }, new Vector4d(1, 25, 1),
            "Set smoke generators emissions speed");
        CreateNew(ACB_ActionType.SmokeGenerator_SetSize, SmokeGeneratorCategory, "Set size", "set smoke generators size to [value]", PhysicUnits.None,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeGenerator).Data.Size.Us = (float) TheACB.ActionValue;
            }, new Vector4d(1, 5, 1, 0),
            "Set smoke generators emission size");
        // Red, green and blue are passed as decoded, but alpha is multiplied by 10 before the
        // colour is built; the LAMS colour action scales alpha the same way.
        CreateNew(ACB_ActionType.SmokeGenerator_SetSmokeColor, SmokeGeneratorCategory, "Set smoke color", "set smoke generators color to [value]", PhysicUnits.RGB,
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeGenerator).Data.Color.Us = new Color(ACB_VariableDesc.GetRed(TheACB.ActionValue), ACB_VariableDesc.GetGreen(TheACB.ActionValue), ACB_VariableDesc.GetBlue(TheACB.ActionValue), ACB_VariableDesc.GetAlpha(TheACB.ActionValue)*10);
            }, new Vector4d(0, 8388607, 8388607),
            "Set smoke generators smoke color (will have no effect if configured to produce flames)");
        CreateNew(ACB_ActionType.SmokeGenerator_SetStandardSmoke, SmokeGeneratorCategory, "Set standard smoke color", "set smoke's color to standard for smoke generators",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeGenerator).SetDefaultSmoke();
            }, null,
            "Set smoke generators smoke to default color (will have no effect if configured to produce flames)");

        // Smoke dispensers
        CreateNew(ACB_ActionType.SmokeDispenser_Release, SmokeDispenserCategory, "Release smoke", "release smoke from smoke dispensers",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SmokeDispenser).Activate();
            }, null,
            "Force to release smoke from the smoke dispensers");

        // LAMS
        CreateNew(ACB_ActionType.LAMS_SetColorTo, LAMSCategory, "Set color", "set LAMS color to [value]", PhysicUnits.RGB,
            (TheBlock, TheACB) =>
            {
                LaserMissileDefence TheLAMS = TheBlock as LaserMissileDefence;
                TheLAMS.Data.Color.SetRed(ACB_VariableDesc.GetRed(TheACB.ActionValue));
                TheLAMS.Data.Color.SetGreen(ACB_VariableDesc.GetGreen(TheACB.ActionValue));
                TheLAMS.Data.Color.SetBlue(ACB_VariableDesc.GetBlue(TheACB.ActionValue));
                TheLAMS.Data.Color.SetAlpha(ACB_VariableDesc.GetAlpha(TheACB.ActionValue)*10);
            }, new Vector4d(0, 8388607, 8388607),
            "Set LAMS color");
        // LAMS range and angle are written unchanged; the angle uses x and y of 0 and 90.
        CreateNew(ACB_ActionType.LAMS_SetRangeTo, LAMSCategory, "Set range", "set LAMS range to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as LaserMissileDefence).Data.RangeToEngage.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 1000, 300),
            "Set LAMS range");
        CreateNew(ACB_ActionType.LAMS_SetAngleTo, LAMSCategory, "Set angle", "set LAMS angle to [value]", PhysicUnits.Degrees,
            (TheBlock, TheACB) =>
            {
                (TheBlock as LaserMissileDefence).Data.AngleToEngage.Us = (float) TheACB.ActionValue;
            }, new Vector4d(0, 90, 90),
            "Set LAMS engagement angle");
        
        // Video screens
        CreateNew(ACB_ActionType.Video_On, VideoScreenCategory, "Turn on", "turn on video screens",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Data.IsOn.Us = true;
            }, null,
            "Turn on video screens (will play automatically)");
        CreateNew(ACB_ActionType.Video_Off, VideoScreenCategory, "Turn off", "turn off video screens",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Data.IsOn.Us = false;
            }, null,
            "Turn off video screens (will stop playing automatically)");
        // The channel is cast from the value to VideoChannel, with toggles generated from that
        // same enum.
        CreateNew(ACB_ActionType.Video_SetChannel, VideoScreenCategory, "Set channel", "set video screens channel to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Data.Channel.Us = (VideoChannel) TheACB.ActionValue;
            }, TogglesFtD.AutoGenerateToggles<VideoChannel>(),
            "Set the desired channel");
        CreateNew(ACB_ActionType.Video_PreviousChannel, VideoScreenCategory, "Previous channel", "change the video screens channel to the previous one",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).PreviousChannel();
            }, null,
            "Go to the previous valid channel (a valid channel has its URL configured or the camera selected)");
        CreateNew(ACB_ActionType.Video_NextChannel, VideoScreenCategory, "Next channel", "change the video screens channel to the next one",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).NextChannel();
            }, null,
            "Go to the next valid channel (a valid channel has its URL configured or the camera selected)");
        CreateNew(ACB_ActionType.Video_Play, VideoScreenCategory, "Play", "play the videos",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Play();
            }, null,
            "Play the videos");
        CreateNew(ACB_ActionType.Video_Pause, VideoScreenCategory, "Pause", "pause the videos",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Pause();
            }, null,
            "Pause the videos");
        CreateNew(ACB_ActionType.Video_Stop, VideoScreenCategory, "Stop", "stop the videos",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Stop();
            }, null,
            "Stop the videos ");
        CreateNew(ACB_ActionType.Video_Rewind, VideoScreenCategory, "Rewind", "rewind the videos",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Rewind();
            }, null,
            "Rewind the videos by 30s");
        CreateNew(ACB_ActionType.Video_FastForward, VideoScreenCategory, "Fast forward", "Fast forward the videos",
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).FastForward();
            }, null,
            "Fast forward the videos by 30s");
        // Volume is a percent divided by 100, so 50 gives 0.5. The max volume distance below is
        // written in metres unchanged.
        CreateNew(ACB_ActionType.Video_Volume, VideoScreenCategory, "Set volume", "set the videos volumes to [value]", PhysicUnits.Percent,
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Data.Volume.Us = (float) TheACB.ActionValue / 100f;
            }, new Vector4d(0, 100, 100),
            "Set videos volumes");
        CreateNew(ACB_ActionType.Video_MaxVolumeDistance, VideoScreenCategory, "Set max volume distance", "set the max volume distance to [value]", PhysicUnits.Meters,
            (TheBlock, TheACB) =>
            {
                (TheBlock as VideoBlock).Data.MaxVolumeDistance.Us = (float) TheACB.ActionValue;
            }, new Vector4d(5, 500, 50),
            "Set the distance under which the volume of the videos is at maximum");
            
        // Hologram projectors
        CreateNew(ACB_ActionType.Hologram_On, HologramCategory, "Turn on", "turn on hologram projectors",
            (TheBlock, TheACB) =>
            {
                (TheBlock as HologramProjector).HoloData.IsOn.Us = true;
            }, null,
            "Turn on hologram projectors");
        CreateNew(ACB_ActionType.Hologram_Off, HologramCategory, "Turn off", "turn off hologram projectors",
            (TheBlock, TheACB) =>
            {
                (TheBlock as HologramProjector).HoloData.IsOn.Us = false;
            }, null,
            "Turn off hologram projectors");
        // Image and text colours each take a full colour from GetColor in a single assignment.
        CreateNew(ACB_ActionType.Hologram_ImageColor, HologramCategory, "Set image color", "set projected image color to [value]", PhysicUnits.RGB,
            (TheBlock, TheACB) =>
            {
                (TheBlock as HologramProjector).HoloData.HologramColor.Us = ACB_VariableDesc.GetColor(TheACB.ActionValue);
            }, new Vector4d(0, 8388607, 8388607),
            "Set the color of the projected image");
        CreateNew(ACB_ActionType.Hologram_TextColor, HologramCategory, "Set text color", "set projected text color to [value]", PhysicUnits.RGB,
            (TheBlock, TheACB) =>
            {
                (TheBlock as HologramProjector).HoloData.TextColor.Us = ACB_VariableDesc.GetColor(TheACB.ActionValue);
            }, new Vector4d(0, 8388607, 8388607),
            "Set the color of the projected text");

        // Missile laser emitters
        CreateNew(ACB_ActionType.MLE_SetTypeTo, MLECategory, "Set type", "set missile laser emitters to [value]",
            (TheBlock, TheACB) =>
            {
                (TheBlock as MissileBlockLaser).Data.Encoding.Us = (LaserEncoding) TheACB.ActionValue;
            }, TogglesFtD.AutoGenerateToggles<LaserEncoding>(),
            "Set the missile laser emitters type");
        
        // Sound blocks
        CreateNew(ACB_ActionType.SoundBlock_Play, SoundBlocksCategory, "Play sound", "play sound",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SoundBlock).PlayNow();
            }, null,
            "Play sound");
        CreateNew(ACB_ActionType.SoundBlock_Stop, SoundBlocksCategory, "Stop sound", "stop playing sound",
            (TheBlock, TheACB) =>
            {
                (TheBlock as SoundBlock).Stop();
            }, null,
            "Stop playing sound");

        // Check is all fine
        if ( AllDataDescPerType.Count != Enum.GetNames(typeof(ACB_ActionType)).Length )
        {
            // Compares the number of registered descriptors with the number of names in
            // ACB_ActionType, which includes ActionNone because NONE is registered above. If each
            // CreateNew adds one entry, an enum member with no CreateNew here makes the counts
            // differ. The mismatch is logged with LogOptions.LogToAll; nothing is thrown, and
            // RecreateData still completes.
            AdvLogger.LogError("ACB action types inconsistent, " + AllDataDescPerType.Count + " actions out of " + Enum.GetNames(typeof(ACB_ActionType)).Length,
                LogOptions.LogToAll);
        }
    }

    /// <summary>
    /// Creates a new <see cref="ACB_ActionDesc"/> to describe an action
    /// </summary>
    /// <param name="InitActionType">Type of the action</param>
    /// <param name="InitSubCategory">Associated category</param>
    /// <param name="InitName">Name</param>
    /// <param name="InitDescription">Full name</param>
    /// <param name="InitGenericActivate">Activation function when fed in with a <see cref="ControlBlock"/></param>
    /// <param name="InitToggles">Can link toggles to actions (dropdown menus)</param>
    /// <param name="Tooltip">Tooltips</param>
    public static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        Action<ControlBlock> InitGenericActivate,
        IList<OneToggleFtD> InitToggles = null, string Tooltip = "")
    {
        // Overload for actions that need only the ACB. It passes null for the block delegate and
        // fills the variable data with double.MinValue, double.MaxValue, double.MinValue and -1,
        // which the constructor hands to ACB_VariableDesc as x, y, z and w.
        return CreateNew(InitActionType, InitSubCategory, InitName, InitDescription, PhysicUnits.None, null,
            InitGenericActivate, new Vector4d(double.MinValue, double.MaxValue, double.MinValue, -1.0), InitToggles, Tooltip);
    }

    /// <summary>
    /// Creates a new <see cref="ACB_ActionDesc"/> to describe an action
    /// </summary>
    /// <param name="InitActionType">Type of the action</param>
    /// <param name="InitSubCategory">Associated category</param>
    /// <param name="InitName">Name</param>
    /// <param name="InitDescription">Full name</param>
    /// <param name="InitUnit">Unit of the action variable</param>
    /// <param name="InitGenericActivate">Activation function when fed in with a <see cref="ControlBlock"/></param>
    /// <param name="InitVariableData">Variable associated with the action</param>
    /// <param name="Tooltip">Tooltips</param>
    /// <param name="specificUI">If the default UI is not enough you can provide yours</param>
    /// <param name="specificDisplay">This has to go with the parameter "specificUI", it allows you to change the way the variable value is displayed</param>
    public static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        PhysicUnits InitUnit,
        Action<ControlBlock> InitGenericActivate,
        Vector4d InitVariableData, string Tooltip = "", 
        Action<ScreenSegmentAbstract, Block, ACB_VariableValue> specificUI = null, Func<double, string> specificDisplay = null)
    {
        // Overload for ACB-only actions with a numeric value and an optional custom UI and
        // display. Toggles and the block delegate are passed as null, and the caller's unit and
        // variable data are kept.
        return CreateNew(InitActionType, InitSubCategory, InitName, InitDescription, InitUnit, null,
            InitGenericActivate,
            InitVariableData, null, Tooltip,
             specificUI, specificDisplay);
    }

    /// <summary>
    /// Creates a new <see cref="ACB_ActionDesc"/> to describe an action
    /// </summary>
    /// <param name="InitActionType">Type of the action</param>
    /// <param name="InitSubCategory">Associated category</param>
    /// <param name="InitName">Name</param>
    /// <param name="InitDescription">Full name</param>
    /// <param name="InitActivate">Activation function when fed in with a <see cref="Block"/> and a <see cref="ControlBlock"/></param>
    /// <param name="InitToggles">Can link toggles to actions (dropdown menus)</param>
    /// <param name="Tooltip">Tooltips</param>
    public static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        ActionBlockDelegate InitActivate,
        IList<OneToggleFtD> InitToggles = null, string Tooltip = "")
    {
        // Block overload for toggles or no value. The unit is None, and the variable data is the
        // same fixed vector of double.MinValue, double.MaxValue, double.MinValue and -1 as in the
        // ACB-only toggle overload.
        return CreateNew(InitActionType, InitSubCategory, InitName, InitDescription, PhysicUnits.None,
            InitActivate, null, new Vector4d(double.MinValue, double.MaxValue, double.MinValue, -1.0), InitToggles, Tooltip);
    }

    /// <summary>
    /// Creates a new <see cref="ACB_ActionDesc"/> to describe an action
    /// </summary>
    /// <param name="InitActionType">Type of the action</param>
    /// <param name="InitSubCategory">Associated category</param>
    /// <param name="InitName">Name</param>
    /// <param name="InitDescription">Full name</param>
    /// <param name="InitUnit">Unit of the action variable</param>
    /// <param name="InitActivate">Activation function when fed in with a <see cref="Block"/> and a <see cref="ControlBlock"/></param>
    /// <param name="InitVariableData">Variable associated with the action</param>
    /// <param name="Tooltip">Tooltips</param>
    public static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        PhysicUnits InitUnit,
        ActionBlockDelegate InitActivate, Vector4d InitVariableData, string Tooltip = "")
    {
        // Block overload with a numeric value. The caller's unit and variable data are kept, while
        // toggles and the generic delegate are null.
        return CreateNew(InitActionType, InitSubCategory, InitName, InitDescription, InitUnit, InitActivate,
            null, InitVariableData, null, Tooltip);
    }
    
    /// <summary>
    /// Creates a new <see cref="ACB_ActionDesc"/> to describe an action
    /// </summary>
    /// <param name="InitActionType">Type of the action</param>
    /// <param name="InitSubCategory">Associated category</param>
    /// <param name="InitName">Name</param>
    /// <param name="InitDescription">Full name</param>
    /// <param name="InitUnit">Unit of the action variable</param>
    /// <param name="InitActivate">Activation function when fed in with a <see cref="Block"/> and a <see cref="ControlBlock"/></param>
    /// <param name="Tooltip">Tooltips</param>
    /// <param name="specificUI">If the default UI is not enough you can provide yours</param>
    /// <param name="specificDisplay">This has to go with the parameter "specificUI", it allows you to change the way the variable value is displayed</param>
    public static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        PhysicUnits InitUnit,
        ActionBlockDelegate InitActivate,
        string Tooltip = "", 
        Action<ScreenSegmentAbstract, Block, ACB_VariableValue> specificUI = null, Func<double, string> specificDisplay = null)
    {
        // Block overload with a custom UI but no variable data. It passes double.MinValue,
        // double.MaxValue, double.MinValue and 0, differing from the toggle overloads only in w,
        // which is 0 here instead of -1. Mainframe_SetBehaviour is registered through it.
        return CreateNew(InitActionType, InitSubCategory, InitName, InitDescription, InitUnit, InitActivate,
            null, new Vector4d(double.MinValue, double.MaxValue, double.MinValue, 0.0), null, Tooltip, specificUI, specificDisplay);
    }
    
    /// <summary>
    /// Every public overload ends here. The descriptor is constructed first, and PostInit runs only
    /// after the constructor has finished, so it sees the fully built object, including
    /// VariableDesc and both delegate fields.
    /// </summary>
    private static ACB_ActionDesc CreateNew(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        PhysicUnits InitUnit,
        ActionBlockDelegate InitActivate,
        Action<ControlBlock> InitGenericActivate,
        Vector4d InitVariableData, IList<OneToggleFtD> InitToggles, string Tooltip = "", Action<ScreenSegmentAbstract, Block, ACB_VariableValue> specificUI = null, Func<double, string> specificDisplay = null)
    {
        ACB_ActionDesc NewActionDesc = new ACB_ActionDesc(InitActionType, InitSubCategory, InitName, InitDescription, InitUnit, InitActivate,
            InitGenericActivate,
            InitVariableData, InitToggles, Tooltip, specificUI, specificDisplay);
        NewActionDesc.PostInit();
        return NewActionDesc;
    }


    /// <summary>
    /// Activation function when fed in with a <see cref="Block"/> and a <see cref="ControlBlock"/>
    /// </summary>
    public readonly ActionBlockDelegate m_ActivateFunction = null;
    
    /// <summary>
    /// Activation function when fed in with a <see cref="ControlBlock"/>
    /// </summary>
    public readonly Action<ControlBlock> m_ActivateGenericFunction = null;

    /// <summary>
    /// Private constructor, use one of the CreateNew methods
    /// </summary>

    private ACB_ActionDesc(ACB_ActionType InitActionType, ACB_ActionsCategory InitSubCategory,
        string InitName, string InitDescription,
        PhysicUnits InitUnit,
        ActionBlockDelegate InitActivate,
        Action<ControlBlock> InitGenericActivate,
        Vector4d InitVariableData, IList<OneToggleFtD> InitToggles, string Tooltip, Action<ScreenSegmentAbstract, Block, ACB_VariableValue> specificUI, Func<double, string> specificDisplay)
        : base((int) InitActionType, InitSubCategory, InitName, InitDescription, Tooltip, InitActionType.ToString())
    {
        // Each overload sets at most one of the two delegates, so a descriptor holds either a
        // block delegate or a generic one; only NONE leaves both null.
        m_ActivateFunction = InitActivate;
        m_ActivateGenericFunction = InitGenericActivate;
        // VariableDesc is built from the toggles and the four vector components in order, with w
        // truncated to int: -1.0 becomes -1 and 2.0 becomes 2. The unit and the custom UI and
        // display delegates are passed through unchanged.
        VariableDesc = new ACB_VariableDesc(InitToggles
            , InitVariableData.x, InitVariableData.y, InitVariableData.z, (int) InitVariableData.w, InitUnit, specificUI, specificDisplay);
    }

    /// <summary>
    /// Activation function signature taking the target block and the ACB executing the action
    /// </summary>
    public delegate void ActionBlockDelegate(Block TheBlock, ControlBlock TheACB);
}
