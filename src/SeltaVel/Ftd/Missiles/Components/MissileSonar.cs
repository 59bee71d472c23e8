/*
 * Defines a torpedo nose seeker on the universal seeker base that works only below water and
 * searches with sonar out to 60 degrees off the nose. It keeps its aim point, holds lock for one
 * second and is not affected by lasers. Detection uses the base sonar probability, and targets go
 * to the passive sonar alert.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileSonar : MissileUniversalSeeker
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.Sonar;

        public static ILocFile _locFile = Loc.GetFile("Missile_Sonar");

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Nose;

        public override string Name => _locFile.Get("SpecialName", "Torpedo sonar");

        public override string Description => _locFile.Get("SpecialDescription", "This sonar unit will find targets underwater within a 120 degrees forwards facing arc. Most useful for hunting ships and submarines. Only targets components that are underwater and only works when underwater.");

        protected override string MeshPath => "R_Missiles/missile sonar";

        public override float HealthModifier => 1;

        protected override float DragModifier => 0.4f;

        public override enumSignalType SignalType => enumSignalType.Sonar;

        public override float MaximumAngleOffNose => 60;

        /// <summary>
        /// Holds lock for one second and keeps the same aim point between iterations, unlike the IR
        /// seeker.
        /// </summary>
        protected override float MaintainLockTime => 1f;
        protected override bool AffectedByLaser => false;
        protected override bool NewAimPointEachIteration => false;
        protected override WaterFunctionalityRequirement WaterFunctionality => WaterFunctionalityRequirement.Below;
        protected override MissileSeekerAimPointSearchType AimPointSearchType => MissileSeekerAimPointSearchType.Sonar;

        public MissileSonar(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }

        /// <summary>
        /// Uses the sonar detection probability for the target, direction and range given by the
        /// base seeker.
        /// </summary>
        protected override Pdet UseDetectionType(I_Targetable iT, Vector3 dirNorm, float range)
        {
            return PdetSonar(iT, dirNorm, range);
        }

        /// <summary>
        /// The target passed in is handed to the base passive sonar alert.
        /// </summary>
        protected override void AlertIfApplicable(I_Targetable iT)
        {
            AlertPassiveSonar(iT);
        }
    }
}
