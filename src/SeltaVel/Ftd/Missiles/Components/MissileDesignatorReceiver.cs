/*
 * Nose seeker that steers the missile toward the hit point of a chosen missile laser block, with a
 * random offset that grows with smoke. Parameter 0 picks the candidate pool: lasers on the
 * missile's own node, lasers on its vehicle encoded MyVehicle or MyTeam, or lasers on every
 * construct of the missile's team. Each Run scores every candidate by squared distance over a
 * smoke multiplier, keeps the lowest score and submits the hit point as a LaserPoint-priority
 * target. The error direction is drawn once at construction, and only its magnitude changes per
 * Run.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileDesignatorReceiver:MissileComponent,ISeeker
    {
        /// <summary>
        /// Drawn once in the constructor from MissileGuidance.GetErrorSeed, so the offset direction
        /// is fixed for this component's lifetime.
        /// </summary>
        private Vector3 errorSeed;
        /// <summary>
        ///     A vector which, when multiplied by the error magnitude, will
        ///     alter the aiming of the seeker/designator, to create random error
        /// </summary>
        public Vector3 ErrorSeed
        {
            get { return errorSeed; }
        }

        /// <summary>
        /// Reset to 0 at the start of each undamaged Run, and set again only when a laser is
        /// chosen.
        /// </summary>
        public float ErrorMagnitude { get; private set; }

        public const enumMissileComponentType ComponentType = enumMissileComponentType.LaserSeeker;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Nose;
            }
        }


        public static ILocFile _locFile;

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "Laser designator");
            }
        }

        public override string Description => _locFile.Get("SpecialDescription",
            "Laser designator receivers will aim the missile at whatever the \"Missile Laser\" block is pointing at.");

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile designator reciever";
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

        /// <summary>
        /// Parameter 0 takes the values 0, 1 or 2. Values below 1 select own lasers, values from 1
        /// up to 2 select the vehicle, and 2 or more select the team, so exactly one of these three
        /// flags is true.
        /// </summary>
        public bool OursOnly
        {
            get { return parameters[0].Value < 1f; }
        }
        public bool OurVehicleOnly
        {
            get { return parameters[0].Value < 2f && parameters[0].Value >= 1f; }
        }
        public bool OurTeamOnly
        {
            get { return parameters[0].Value >= 2f; }
        }

  

        /// <summary>
        /// Loads the localisation file before any instance reads Name, Description or the parameter
        /// texts.
        /// </summary>
        static MissileDesignatorReceiver()
        {
            _locFile = Loc.GetFile("Missile_DesignatorReceiver");
        }


        public MissileDesignatorReceiver(MissileSize size, UIParameterBag bag):base(size, bag)
        {
            errorSeed = MissileGuidance.GetErrorSeed();
            // Registers the only parameter at index 0, with the range 0 to 2, which OursOnly,
            // OurVehicleOnly and OurTeamOnly read.
            var param = parameters.Add(_locFile.Get("Param_AimAt", "Aim at"), _locFile.Get("Param_AimAt_Desc", "0 = our lasers, 1 = our vehicle's lasers, 2 = our team's lasers"), 0f, 2f, 0f, 1f, _locFile.Get("Param_AimAt_Format", "{0}"));
            // One label per allowed value, matching the three modes.
            param.DisplayValues = new Dictionary<float, string>
            {
                {0f, _locFile.Get("String_OurLasers", "our lasers") },
                {1f, _locFile.Get("String_OurVicsLasers", "our vehicle's lasers") },
                {2f, _locFile.Get("String_OurTeamsLasers", "our team's lasers") }
            };
        }
        public void Run()
        {
            // While the laser is damaged, Run returns before resetting ErrorMagnitude, so the
            // previous magnitude stays and no new target is submitted.
            if (Missile.IsLaserDamaged())
            {
                return;
            }
            ErrorMagnitude = 0f;
            // Kept so the team branch can tell the missile's own construct apart from other team
            // constructs.
            IMainConstructBlock mainConstructBlock = null;
            if (Missile.MissileNode != null)
            {
                mainConstructBlock = Missile.MissileNode.MainConstruct;
            }
            MissileBlockLaser missileLaser = null;
            // Lower scores are better. Unusable lasers score infinity and the comparison is
            // strict, so they are never picked.
            float bestScore = float.PositiveInfinity;
            if (OursOnly)
            {
                if (Missile.MissileNode == null || Missile.MissileNode.IsDeleted)
                {
                    return;
                }
                // This pool has no encoding filter; GetScore still rejects lasers with encoding 0.
                foreach (var laser in Missile.MissileNode.lasers)
                {
                    var score = GetScore(laser);
                    if (score < bestScore)
                    {
                        bestScore = score;
                        missileLaser = laser;
                    }
                }
            }
            else if (OurVehicleOnly)
            {
                if (Missile.MissileNode == null || Missile.MissileNode.IsDeleted)
                {
                    return;
                }
                var mainConstruct = Missile.MissileNode.MainConstruct;
                if (mainConstruct == null || mainConstruct.Destroyed)
                {
                    return;
                }
                foreach (var laser in mainConstruct.iBlockTypeStorage.MissileLaserStore.Blocks)
                {
                    // The vehicle pool accepts both MyVehicle and MyTeam encodings.
                    if ((LaserEncoding)laser.Data.Encoding == LaserEncoding.MyVehicle || (LaserEncoding)laser.Data.Encoding == LaserEncoding.MyTeam)
                    {
                        var score = GetScore(laser);
                        if (score < bestScore)
                        {
                            bestScore = score;
                            missileLaser = laser;
                        }
                    }
                }
            }
            else if (OurTeamOnly)
            {
                // On any construct of the missile's team, MyTeam lasers count. MyVehicle lasers
                // count only on the missile's own construct.
                var team = Missile.Team;
                foreach (var teamConstruct in StaticConstructablesManager.constructables)
                {
                    if (teamConstruct.GetTeam() == team)
                    {
                        foreach (var laser in teamConstruct.iBlockTypeStorage.MissileLaserStore.Blocks)
                        {
                            if ((teamConstruct == mainConstructBlock && (LaserEncoding)laser.Data.Encoding == LaserEncoding.MyVehicle) ||
                                (LaserEncoding)laser.Data.Encoding == LaserEncoding.MyTeam)
                            {
                                var score = GetScore(laser);
                                if (score < bestScore)
                                {
                                    bestScore = score;
                                    missileLaser = laser;
                                }
                            }
                        }
                    }
                }
            }
            // The Unity object check skips destroyed lasers, and a zero HitPoint is treated as
            // having no hit.
            if (missileLaser && missileLaser.HitPoint != Vector3.zero)
            {
                ErrorMagnitude = GetErrorMagnitude(missileLaser.SmokeStrength);
                // With magnitude 0 the target is the exact hit point; otherwise it is pushed
                // ErrorMagnitude units along the fixed seed direction.
                Vector3 potition = missileLaser.HitPoint + ErrorSeed * ErrorMagnitude;
                // A fixed point with zero measured velocity. It replaces the current target only
                // when its priority is at least as high.
                var missileTarget = new MissileTarget(_locFile.Get("Target_LaserDesSpot", "Laser designation spot", true) , new PositionReturnConstantPosition(potition), MissileTargetPriority.LaserPoint)
                {
                    VelocityMeasurement = new ZeroVelocityMeasurement()
                };
                Missile.TargetManager.SetTarget(missileTarget, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
            }
        }

        /// <summary>
        /// A missing laser, encoding 0 or a zero hit point scores infinity. Otherwise the score is
        /// squared distance divided by the smoke multiplier, e.g. 100 m gives 10000, or 20000 with
        /// a multiplier of 0.5.
        /// </summary>
        protected float GetScore(MissileBlockLaser laser)
        {
            if (!laser || (LaserEncoding)laser.Data.Encoding == 0 || laser.HitPoint == Vector3.zero)
            {
                return float.PositiveInfinity;
            }
            float sqrMagnitude = (laser.HitPoint - Missile.Position).sqrMagnitude;
            float smokeMultiplier = LaserDamageHelper.APMultiplierForDefenseStrength(laser.SmokeStrength);
            return sqrMagnitude / smokeMultiplier;
        }
        
        /// <summary>
        /// Computes (1/m - 1) * BaseSmokeError from the smoke multiplier m: m = 1 gives 0, m = 0.5
        /// gives 1 × BaseSmokeError, and m = 0.25 gives 3 ×.
        /// </summary>
        public static float GetErrorMagnitude(float smokeStrength)
        {
            float smokeMultiplier = LaserDamageHelper.APMultiplierForDefenseStrength(smokeStrength);
            return (1f / smokeMultiplier - 1f) * MissileConstants.BaseSmokeError;
        }
    }
}
