/*
 * Defines an infra-red nose seeker by overriding the tuning values of MissileUniversalSeeker and
 * choosing its detection method. Target search and locking stay in the base class. This class
 * supplies the angle limit, the lock hold time, the laser and water flags and the aim-point search
 * type, and routes detection through PdetIr. It sends no alert to the targets it tracks, unlike
 * the radar seeker.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileIRSeeker : MissileUniversalSeeker
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.IR_SEEKER_MISSILE;

        static MissileIRSeeker()
        {
            _locFile = Loc.GetFile("Missile_IRSeeker");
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
                return _locFile.Get("SpecialName", "Infra-red seeker", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "IR seekers automatically acquire targets in a 120 degree forwards facing arc. They prefer large and hot targets and tend to aim at engines or jets. If a target does not emit enough heat in the direction of the seeker it is likely that the seeker will not see it at all.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile IR seeker";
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

        public override float MaximumAngleOffNose
        {
            get
            {
                // The IR seeker uses 60 where the radar seeker uses 180; the 120 degree arc in the
                // description is twice this value.
                return 60f;
            }
        }

        protected override float MaintainLockTime
        {
            get
            {
                // Holds lock for 1, five times the radar seeker's 0.2.
                return 1f;
            }
        }

        protected override bool AffectedByLaser
        {
            get
            {
                // Set true where the radar seeker sets it false; what a laser then does to the
                // seeker is decided in the base class.
                return true;
            }
        }

        protected override bool NewAimPointEachIteration
        {
            get
            {
                // True here and false in the radar seeker, so the base class is asked for a fresh
                // aim point on each iteration.
                return true;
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
                return MissileSeekerAimPointSearchType.HotAndCamera;
            }
        }

        public MissileIRSeeker(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
        }

        /// <summary>
        /// Every candidate is detected through the inherited PdetIr, using the direction and range
        /// supplied by the base class.
        /// </summary>
        protected override Pdet UseDetectionType(I_Targetable iT, Vector3 dirNorm, float range)
        {
            return this.PdetIr(iT, dirNorm, range);
        }

        /// <summary>
        /// Left empty, so locking onto a target with this seeker raises no alert; the radar seeker
        /// calls AlertPassiveRadar at this point.
        /// </summary>
        protected override void AlertIfApplicable(I_Targetable iT)
        {
        }
    }
}
