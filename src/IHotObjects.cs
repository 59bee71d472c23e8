using System.Collections.Generic;
using SeltaVel.Blocks.Alive.Burning;
using SeltaVel.Blocks.Alive.Burning.Flammable.HeatFields.SuperHotDamage;
using SeltaVel.Blocks.Alive.MyMainframe;
using SeltaVel.Blocks.Alive.Physics.Drag;
using SeltaVel.Blocks.Comms.Hyper;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Blocks.Feet;
using SeltaVel.Blocks.Laser.Transceiver;
using SeltaVel.Blocks.Missile.Components.Requirements;
using SeltaVel.Blocks.Missile.Components.Transmission;
using SeltaVel.Blocks.MotionControl.BigRudder;
using SeltaVel.Blocks.MotionControl.SailBlock;
using SeltaVel.Blocks.Sensors;
using SeltaVel.Blocks.SimpleLasers.LaserMissileDefence;
using SeltaVel.Blocks.SimpleLasers.LaserMultipurposeModule;
using SeltaVel.Blocks.SoundBlocks;
using SeltaVel.Blocks.SuperLAAS;
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Blocks.Weapon.Rocket.Blocks;
using SeltaVel.Core.Collections;
using SeltaVel.Ftd.AssembledMissiles.TopBlocks.BackBlocks;
using SeltaVel.Ftd.DamageModels.WeaponsStatus;
using SeltaVel.Ftd.Missiles.Components.Controllers;
using SeltaVel.Ftd.Missiles.Components.Launchers;
using UnityEngine;
using SeltaVel.Modding;

/// <summary>
/// Full hot-object manager; Modules gives the registered heat sources directly.
/// </summary>
public interface IHotObjects : IHotObjectsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
    List<IHotObject> Modules { get; }
}
