/*
 * Defines an active radar nose seeker by overriding MissileUniversalSeeker's tuning values and
 * detection method. Compared with the IR seeker, it allows 180 degrees off nose, holds lock for
 * 0.2 instead of 1, and ignores lasers. It also keeps its aim point between iterations and
 * searches by radar. Detection runs through PdetRadar, and each target it locks is passed to
 * AlertPassiveRadar.
 */
using UnityEngine;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileRadarSeeker : MissileUniversalSeeker
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.RADAR_SEEKER_MISSILE;

        static MissileRadarSeeker()
        {
            _locFile = Loc.GetFile("Missile_RadarSeeker");
        }

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Nose;
            }
        }

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "Active radar seeker", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "This active radar seeker will target above water targets based on their radar profile. Any vehicle with a passive radar detector will create missile warnings on these missiles if they become the target of the missile.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile radar seeker";
            }
        }

        public override float HealthModifier
        {
            get
            {
                return 0.2f;
            }
        }

        protected override float DragModifier
        {
            get
            {
                return 0.6f;
            }
        }

        public override enumSignalType SignalType
        {
            get
            {
                // Radar signal type; the IR seeker keeps the inherited signal type.
                return enumSignalType.Radar;
            }
        }

        public override float MaximumAngleOffNose
        {
            get
            {
                // 180 here against 60 for the IR seeker.
                return 180f;
            }
        }

        protected override float MaintainLockTime
        {
            get
            {
                return 0.2f;
            }
        }

        protected override bool AffectedByLaser
        {
            get
            {
                return false;
            }
        }

        protected override bool NewAimPointEachIteration
        {
            get
            {
                // False here, so the base class is not asked for a new aim point on each
                // iteration; the IR seeker sets it true.
                return false;
            }
        }

        protected override WaterFunctionalityRequirement WaterFunctionality
        {
            get
            {
                return WaterFunctionalityRequirement.Above;
            }
        }

        protected override MissileSeekerAimPointSearchType AimPointSearchType
        {
            get
            {
                return MissileSeekerAimPointSearchType.Radar;
            }
        }

        public MissileRadarSeeker(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
        }

        protected override Pdet UseDetectionType(I_Targetable iT, Vector3 dirNorm, float range)
        {
            // Each candidate is detected through the inherited PdetRadar, using the direction and
            // range from the base class.
            return this.PdetRadar(iT, dirNorm, range);
        }

        protected override void AlertIfApplicable(I_Targetable iT)
        {
            // The IR seeker leaves this override empty; here the target is forwarded to
            // AlertPassiveRadar, which the description ties to passive radar detector warnings.
            this.AlertPassiveRadar(iT);
        }
    }
}
