/*
 * Defines a nose seeker on the universal seeker base with fixed tuning: a cone from 3 to 30
 * degrees off the nose, heat-based aim point search, a new aim point every iteration and no lock
 * retention. It is affected by lasers and works only above water. Detection goes through the base
 * infrared check, and it raises no alert on the target.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using System.Security.Permissions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Maths;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Unity.Rendering;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.Effects;
using SeltaVel.Profiling;
using SeltaVel.Core;
using SeltaVel.Core.Particles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    /// <summary>
    /// Like IR but harder to use effectively
    /// </summary>
    public class MissileSimpleIRSeeker : MissileUniversalSeeker
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.SimpleIrSeeker;

        public static ILocFile _locFile = Loc.GetFile("Missile_SimpleIRSeeker");

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Nose;

        public override string Name => _locFile.Get("Specialname", "Single pixel IR seeker");

        public override string Description => _locFile.Get("SpecialDescription", "A simple single pixel seeker is very good at focusing on the few targets in its narrow detection angle, but doesn't have the capacity to process data from signal processors.");

        protected override string MeshPath => "R_Missiles/missile simple IR seeker";

        /// <summary>
        /// Half health and low drag of 0.2, matching the thumper head's drag.
        /// </summary>
        public override float HealthModifier => 0.5f;

        protected override float DragModifier => 0.2f;

        public override float MinimumAngleOffNose => 3;

        public override float MaximumAngleOffNose => 30;

        /// <summary>
        /// Decoy strength multipliers from 0.15 to 0.3, passed to the base seeker.
        /// </summary>
        public override float MinDecoyStrengthMultiplier => 0.15f;

        public override float MaxDecoyStrengthMultiplier => 0.3f;

        /// <summary>
        /// Zero lock retention and a fresh aim point each iteration, the opposite of the sonar's
        /// one-second retention and kept aim point.
        /// </summary>
        protected override float MaintainLockTime => 0;

        protected override bool NewAimPointEachIteration => true;

        protected override bool AffectedByLaser => true;

        protected override MissileSeekerAimPointSearchType AimPointSearchType => MissileSeekerAimPointSearchType.Hot;

        protected override WaterFunctionalityRequirement WaterFunctionality => WaterFunctionalityRequirement.Above;

        public MissileSimpleIRSeeker(MissileSize size, UIParameterBag bag) : base(size, bag)
        {

        }
        /// <summary>
        /// Uses the infrared detection probability for the target, direction and range supplied by
        /// the base seeker.
        /// </summary>
        protected override Pdet UseDetectionType(I_Targetable iT, Vector3 dirNorm, float range)
        {
            return PdetIr(iT, dirNorm, range);
        }

        /// <summary>
        /// Empty, so this seeker raises no alert on what it detects.
        /// </summary>
        protected override void AlertIfApplicable(I_Targetable iT)
        {
        }
    }
}
