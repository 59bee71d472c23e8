/*
 * Nose seeker that hunts enemy missiles and CRAM shells reported by the launching construct's
 * missile warnings, then detonates once within Range of its chosen target. Parameter 0 sets which
 * projectile kinds it accepts. AffectMissileFlowDown caches the construct, the missile/torpedo
 * flags and that setting, so it must run before Run. Run re-picks a target when the current one is
 * unusable, and DistanceTrigger damages it and every other enemy projectile in range. Targets are
 * shared among interceptors through DefenseDamageLocked: claiming one adds the expected damage,
 * and releasing it subtracts the same amount.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileInterceptor : MissileComponent, ISeeker
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.InterceptorWarhead;
        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Nose;
            }
        }

        public static ILocFile _locFile;

        public override string Name => _locFile.Get("SpecialName", "Missile interceptor");

        public override string Description => _locFile.Get("SpecialDescription", "Targets missiles and CRAM shells. The interceptor gets its target from the AI's Missile Warning Cameras. When it gets close enough to that target it'll detonate and saturate the area with tiny fragments, potentially destroying multiple nearby enemy projectiles. Larger projectiles get hit by more fragments.");


        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile interceptor";
            }
        }

        protected override float DragModifier
        {
            get
            {
                return 0.4f;
            }
        }

        public float Range { get; }
        public float MaxDamage { get; }
        /// <summary>
        /// Damage at the edge of Range; DamageTarget blends from MaxDamage at distance 0 down to
        /// this.
        /// </summary>
        public float MinDamage { get { return MaxDamage * 0.75f; } }
        public static string TargetString;
        private IProjectile _target;
        /// <summary>
        /// Cached so ApplyAoeToProjectile can compare squared distances without a square root per
        /// projectile.
        /// </summary>
        private float _sqrRange;
        private float _scale;
        private bool _isMissile;
        private bool _isTorpedo;
        public InterceptorTargetType TargetType;
        private IMainConstructBlock _construct;
        /// <summary>
        /// Only gates whether Run submits the target; target picking continues while it is off.
        /// </summary>
        private bool _guidanceActive = true;

        static MissileInterceptor()
        {
            _locFile = Loc.GetFile("Missile_Interceptor");
            // Cached once and used as the label of every submitted target.
            TargetString = _locFile.Get("Target_MissileToIntercept", "Projectile to intercept");
        }


        public MissileInterceptor(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
            Range = MissileConstants.BaseInterceptorRange;
            MaxDamage = Size.IntercDamageDone;
            _scale = Size.Scale;
            _sqrRange = Range * Range;
            // Index 0, with the values 0, 1 and 2 labelled below; AffectMissileFlowDown rounds it
            // to InterceptorTargetType.
            var value = parameters.Add(_locFile.Get("Param_InterceptorType", "Target "), _locFile.Get("Param_InterceptorType_Desc", "Determines what kind of projectiles will the interceptors target"), 0f, 2f, 0f, 1f);
            value.DisplayValues = new Dictionary<float, string>()
            {
                {0f, _locFile.Get("String_AllProjectiles", "missiles & CRAMs")},
                {1f, _locFile.Get("String_MissilesOnly", "only missiles")},
                {2f, _locFile.Get("String_CramsOnly", "only CRAMs")},

            };
        }
        protected override void AffectMissileFlowDown()
        {
            _isMissile = Missile.Blueprint.IsMissile;
            _isTorpedo = Missile.Blueprint.IsTorpedo;
            _construct = Missile.LaunchPad.MainConstruct;
            // Rounds before casting, so a stored value such as 0.9999 still maps to 1.
            TargetType =(InterceptorTargetType)Rounding.FloatToInt(parameters[0].Value);
        }
        public override bool CanBePlaced(MissileBlueprint blueprint, int position)
        {
            // Only blueprints with size scale below 2 may carry it.
            return blueprint.Size.Scale < 2;
        }
        public void Run()
        {
            // Re-picks when there is no target, it is inactive, its health is 1 or less, it is
            // deeper than -5 (unless this is a torpedo and the target is not a CRAM), or it is
            // above 5 while this is not a missile. These are the same height rules GetTarget
            // filters by.
            if (_target == null || !_target.IsActive || _target.Health <= 1f || (!(_isTorpedo && _target.ProjectileType != enumProjectileType.cram) && _target.Position.y < -5f) || (!_isMissile && _target.Position.y > 5f))
            {
                GetTarget();
            }
            if (_guidanceActive && _target != null)
            {
                // ApplyRegardless, so each Run overwrites whatever target the missile held.
                Missile.TargetManager.SetTarget(new MissileTarget($"{TargetString}",new PositionReturnProjectile(_target), MissileTargetPriority.SeekerProvided), MissileTargetPriorityUse.ApplyRegardless);
            }
        }        
        public void DistanceTrigger()
        {
            if (_target == null)
            {
                return;
            }
            // The main target takes distance-scaled damage here, and Explode then sweeps the rest.
            float distance = Vector3.Distance(Missile.Position, _target.Position);
            if (distance < Range)
            {
                DamageTarget(_target, distance);
                Explode();
            }
        }
        /// <summary>
        /// Collects every enemy missile and every active enemy CRAM shell and hands each one to the
        /// area check.
        /// </summary>
        protected void DamageTargets()
        {
            // Returns when the missile's Unity object is gone, because its position and team are
            // needed.
            if (!Missile) return;
            var ourTeam = Missile.Team;
            Vector3 position = Missile.Position;
            var otherMissiles = Objects.Instance.Missiles.GetAll(I => I.Team != ourTeam);

            var cramShellPool = Pooler.GetPool<CramProjectilePool>();

            foreach (Missile P in otherMissiles)
            {
                ApplyAoeToProjectile(P, position);
            }

            foreach (PooledCramProjectile P in cramShellPool.ActiveShells)
            {
                if (P.Active && (P.Team != ourTeam)) 
                {
                    ApplyAoeToProjectile(P, position);
                }
            }
        }
        protected void ApplyAoeToProjectile(IProjectile projectile, Vector3 ourPosition)
        {
            // Skips the main target, which DistanceTrigger has already damaged, so it is not hit
            // twice.
            if (projectile.Equals(_target))
            {
                return;
            }
            Vector3 offset = projectile.Position - ourPosition;
            float sqrMagnitude = offset.sqrMagnitude;
            if (sqrMagnitude < _sqrRange)
            {
                DamageTarget(projectile, Mathf.Sqrt(sqrMagnitude));
            }
        }
        protected void DamageTarget(IProjectile targetProjectile, float distance)
        {
            // Lerp clamps its blend factor to 0..1. At distance 0 the damage is MaxDamage, at half
            // range 0.875 × MaxDamage and at Range 0.75 ×, each times the target's
            // InterceptorDamageTaken.
            ParticleDamageDescription particleDamageDescription = new ParticleDamageDescription(Missile.Gunner, Mathf.Lerp(MaxDamage, MinDamage, distance / Range) * targetProjectile.InterceptorDamageTaken, SharedWeaponConstants.ProjectileArmor);
            targetProjectile.ApplyDamage(particleDamageDescription);
        }
        protected void GetTarget()
        {

            // Returns without releasing the current target, so Run keeps submitting it.
            if (_construct == null || _construct.Destroyed || _construct.MWM == null)
            {
                return;
            }
            if (_target != null)
            {
                // Gives back the damage this interceptor reserved on the old target, clamped so
                // the lock never goes below 0.
                _target.DefenseDamageLocked = Math.Max(_target.DefenseDamageLocked - DamageDoneToTarget(_target), 0f);
                _target = null;
            }
            // Starting at 0 means only strictly positive scores can win; a target with
            // InterceptorDamageTaken 0 scores 0 and is never chosen.
            float bestScore = 0f;
            for (int i = 0; i < _construct.MWM.Warnings.Count; i++)
            {
                MissileWarning missileWarning = _construct.MWM.Warnings[i];
                if (!missileWarning.IsValid)
                {
                    continue;
                }
                IProjectile p = missileWarning.P;
                if (p.ProjectileType != enumProjectileType.missile && p.ProjectileType != enumProjectileType.cram)
                    continue;
                if (p.ProjectileType == enumProjectileType.missile && TargetType == InterceptorTargetType.cram)
                    continue;
                if (p.ProjectileType == enumProjectileType.cram && TargetType == InterceptorTargetType.missile)
                    continue;

                // Targets below -5 are skipped unless this is a torpedo and the target is not a
                // CRAM; non-missiles also skip targets above 5.
                if ((!_isTorpedo || p.ProjectileType == enumProjectileType.cram) && p.Position.y < -5f)
                {
                    continue;
                }
                if (!_isMissile && p.Position.y > 5f)
                {
                    continue;
                }
                Vector3 toTarget = p.Position - Missile.Position;
                float distance = toTarget.magnitude;
                // Normalised so Vector3.Angle receives a unit direction.
                toTarget /= distance;
                float claimWeight;
                // Unclaimed targets weigh 1, and targets whose lock is under 1.5 × health weigh 3.
                // Beyond that the weight shrinks as 0.5 × health / lock, e.g. health 100 with lock
                // 300 gives about 0.17.
                if (p.DefenseDamageLocked == 0f)
                {
                    claimWeight = 1f;
                }
                else if (p.Health * 1.5f > p.DefenseDamageLocked)
                {
                    claimWeight = 3f;
                }
                else
                {
                    claimWeight = 0.5f * p.Health / p.DefenseDamageLocked;
                }
                float damageTakenSquared = p.InterceptorDamageTaken * p.InterceptorDamageTaken;
                // Runs from 1.2 for a target dead ahead down to 0.2 for one directly behind.
                float facingWeight = 1.2f - Vector3.Angle(toTarget, Missile.Forward) / 180f;
                // Every target within 300 is scored as if it were at 300.
                float flooredDistance = Mathf.Max(300f, distance);
                // Example: damage-taken factor 1, facing 1.2, claim 1 and distance 600 gives 10000
                // × 1.2 / 600 = 20.
                float score = 10000f * damageTakenSquared * facingWeight * claimWeight / flooredDistance;
                if (score > bestScore)
                {
                    _target = p;
                    bestScore = score;
                }
            }
            if (_target == null)
                return;
            // Reserves this interceptor's expected damage on the newly chosen target.
            _target.DefenseDamageLocked += DamageDoneToTarget(_target);
        }
        protected void Explode()
        {
            // Runs while _target is still set, so the area sweep skips the target DistanceTrigger
            // already hit; the claim is released only afterwards.
            DamageTargets();
            if (_target != null)
            {
                _target.DefenseDamageLocked = Math.Max(_target.DefenseDamageLocked - DamageDoneToTarget(_target), 0f);
                _target = null;
            }
            Missile.ExplosionHandler.ExplodeNow();
        }
        /// <summary>
        /// The expected damage used for claims is the zero-distance damage, MaxDamage ×
        /// InterceptorDamageTaken.
        /// </summary>
        protected float DamageDoneToTarget(IProjectile target)
        {
            return MaxDamage * target.InterceptorDamageTaken;
        }
        /// <summary>
        /// Only a Missile is accepted; anything else is ignored. No claim is added to
        /// DefenseDamageLocked here.
        /// </summary>
        public void SetTarget(IProjectile projectile)
        {
            Missile missile = projectile as Missile;
            if (missile != null)
            {
                _target = missile;
            }
        }
        public void SetGuidanceOnOff(bool on)
        {
            _guidanceActive = on;
        }
    }
}
