/*
 * Drives a missile's engine on each call to Run, which takes an optional thrust fraction. Run
 * ramps the base thrust in after a start delay and caps it for partial throttle. It then scales
 * the thrust by missile health and either pushes the rigidbody and burns fuel, or shuts the
 * effects down. Subclasses tune the engine by overriding the virtual constants, and
 * HandleActiveThrust can veto a step after the fuel and water checks. Activate then PostActivate
 * create and configure the thruster effect, init smoke and trail widths. PreDestroy and Destroy
 * detach the effect so it expires after the smoke duration, and Destroy also starts fading the
 * trail.
 */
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
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public abstract class MissilePropulsion : MissileComponent
    {
        /// <summary>
        /// Base thrust times the game-wide missile thrust factor, which the constructor looks up
        /// once. ScaleThisThrust applies the same factor to any value, as Run does for the ramped
        /// thrust.
        /// </summary>
        public float ScaledThrust => Thrust * _weaponSpeedFactor.Value;
        public float ScaleThisThrust(float thrust)
        {
            return thrust * _weaponSpeedFactor.Value;
        }
        /// <summary>
        /// 1000 per unit of the size's efficiency modifier; the ramp, the fuel burn and the
        /// Missile.Thrust total in Run all start from this value.
        /// </summary>
        public virtual float Thrust => 1000*Size.EfficiencyModifier;
        public virtual float FuelPerThrust => 1;
        public virtual float LaunchSpeed => 0;
        /// <summary>
        /// Speed at which thrust starts to fade, and the extra speed over which it fades to
        /// nothing: with 300 and 100, a missile at 350 gets half the force and one at 400 or more
        /// gets none.
        /// </summary>
        public virtual float FalloffStart => 300;
        public virtual float FalloffRange => 100f;
        /// <summary>
        /// Seconds after launch before any thrust, then seconds to rise linearly to full; see
        /// GetRampedThrust.
        /// </summary>
        protected virtual float StartDelay => 0;
        protected virtual float RampTime => 0f;
        /// <summary>
        /// Propellers thrust only when wet and other engines only when dry; in the wrong medium Run
        /// stops the effect and fades the trail. Fixed-thrust engines ignore the modifier passed to
        /// Run.
        /// </summary>
        protected virtual bool IsPropeller => false;
        protected virtual bool IsFixedThrust => false;

        /// <summary>
        /// Trail widths at head and tail, and the base length that UpdateTrail divides by forward
        /// speed to get the trail's time.
        /// </summary>
        protected virtual float TrailStartWidth => 0.5f;

        protected virtual float TrailEndWidth => 3f;
        protected virtual float TrailBaseLength => 200;
        public float MinThrust { get; protected set; }

        /// <summary>
        /// In Run, thrust above half of this counts as afterburner, and the effect's emission
        /// strength is the ramped thrust as a share of it.
        /// </summary>
        public float MaxThrust { get; protected set; }

        /// <summary>
        /// Set by Activate and cleared on the first step that actually thrusts, which is when init
        /// smoke emission is switched on.
        /// </summary>
        protected bool _isJustLaunched = false;

        protected IParticleSystemWrapper _initSmoke;
        protected IAdvancedSpecialEffects _effectSystem = null;

        /// <summary>
        /// Jet effect tuning passed to JetEffectConfig in PostActivate; effect size and flame
        /// length multiplier are scaled by missile size. _smokeDuration also sets how long a
        /// detached effect lingers before it is destroyed.
        /// </summary>
        private float _effectSize = 0.25f;
        private float _lightShift = -0.6f;
        private float _flameShift = -0.8f;
        private float _flameLengthMultiplier = 0.75f;
        private float _flameLengthAdded = 0.1f;
        private float _flameRatio = 0.1f;
        private float _flameMaxRatio = 0.4f;
        private float _smokeDensityFactor = 3f;
        private float _smokeSizeFactor = 1.5f;
        private float _smokeDuration = 5f;

        private GameConfigAttribute _weaponSpeedFactor;

        public MissilePropulsion(MissileSize size, UIParameterBag bag) : base (size, bag)
        {
            _weaponSpeedFactor = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<MissileThrustFactorAttribute>();
        }

        /// <summary>
        /// Activate must come before PostActivate, because PostActivate initialises the effect
        /// system that Activate creates.
        /// </summary>
        protected override void AffectMissileFlowDown()
        {
            base.AffectMissileFlowDown();
            Activate();
            PostActivate();
        }

        /// <summary>
        /// If thrust for this propulsion module is a fixed value or can be modified by the thrustModifier paramaeter
        /// </summary>
        /// <param name="thrustModifier">A modifier that can be applied to the thrust based on some factors. This is a fraction of the top thrust from 0 to 1</param>
        public void Run(float thrustModifier = 1)
        {
            float thrustAdjusted = IsFixedThrust ? 1 : thrustModifier;

            float rampedThrust = GetRampedThrust();

            //if this thrust is an afterburner (top half of thrust val) create a cutoff and limit
            if(rampedThrust > MaxThrust / 2 && thrustAdjusted < 1)
            {
                // Partial throttle cuts the ramped thrust by the modifier but never below half of
                // MaxThrust: with MaxThrust 2000, ramped thrust 1800 and modifier 0.5, the result
                // is max(1000, 900) = 1000.
                rampedThrust = Mathf.Max(MaxThrust / 2, rampedThrust * thrustAdjusted);
            }

            rampedThrust *= Missile.GetHealthDependency(HealthDependency.Thrust);

            // Zero covers the start delay and a fully damaged engine; here the trail is switched
            // off outright instead of faded.
            if (rampedThrust <= 0)
            {
                Missile.TrailWrapper.On = false;
                StopEffect();
                return;
            }

            // Out of fuel: the effect is detached to expire, fuel that went below zero is clamped
            // back, and the trail fades.
            if(Missile.Fuel <= 0)
            {
                DestroyParticles();
                Missile.Fuel = 0;
                AttenuateTrail(2);
                return;
            }

            // True when a propeller is dry or a non-propeller is wet.
            if(IsPropeller && !IsWet() || !IsPropeller && IsWet())
            {
                StopEffect();
                AttenuateTrail(2);
                return;
            }

            // Subclasses may refuse this step; the base class always allows it.
            if(HandleActiveThrust(rampedThrust))
            {
                if (_isJustLaunched)
                {
                    _isJustLaunched = false;
                    if (_initSmoke != null) _initSmoke.EnableEmission = true;
                }
                Missile.TrailWrapper.On = !IsPropeller;

                float falloffFactor = 1;
                if (Missile.Speed > FalloffStart)
                {
                    // Above FalloffStart the factor drops linearly and is clamped at zero.
                    falloffFactor = Mathf.Max(0, 1 - (Missile.Speed - FalloffStart) / FalloffRange);
                }
                // Force is applied at the component's own position, so an off-centre engine can
                // also add torque. The thrust factor and the division by 40 affect only this
                // force, not fuel use or Missile.Thrust.
                Missile.Rigidbody.AddForceAtPosition(Missile.Forward * ScaleThisThrust(rampedThrust) * falloffFactor / 40f, Position);
                // Fuel burned is the unscaled ramped thrust times the physics step times
                // FuelPerThrust: 1000 thrust over a 0.02 s step costs 20 fuel at the default rate.
                Missile.Fuel -= rampedThrust * Time.fixedDeltaTime * FuelPerThrust;
                // Adds to the missile's thrust total rather than replacing it.
                Missile.Thrust += rampedThrust;
                // Damage share, 0 when undamaged; it tints the smoke and trail and raises the
                // emission strength.
                float damageRatio = Missile.GetHealthDependency(HealthDependency.ReturnDamageNotHealth);
                if (_effectSystem != null)
                {
                    UnityEngine.Color baseColor = parameters.SmokeColor.Us;
                    // A smoke colour with alpha below 0.2 counts as unset and becomes white;
                    // either way its alpha is then replaced by the effect manager's constant.
                    bool colouredSmoke = baseColor.a >= 0.2f;
                    if (!colouredSmoke)
                    {
                        baseColor = Color.white;
                    }
                    baseColor.a = ParticleEffectManager.ParticleAlphaConstant;
                    // Damage blends the colour towards dark grey and forces coloured mode so the
                    // tint shows.
                    if (damageRatio > 0)
                    {
                        baseColor = Color.Lerp(baseColor, new Color(0.01f, 0.01f, 0.01f, 0.4f), damageRatio);
                        colouredSmoke = true;
                    }
                    if (P.Active) EffectsProfile.Instance.ParticleEffectSystemUpdate.Start();
                    // Emission strength is the share of MaxThrust in use, pulled towards 1 as
                    // damage rises.
                    _effectSystem?.EmissionUpdate(Time.deltaTime, true, Mathf.Lerp(rampedThrust / MaxThrust, 1, damageRatio), colouredSmoke, baseColor, 1000);
                    if (P.Active) EffectsProfile.Instance.ParticleEffectSystemUpdate.Finish();
                }

                UpdateTrail(damageRatio);
            }
            else
            {
                // A refused step stops emission but leaves the trail unchanged.
                StopEffect();
            }
        }

        /// <summary>
        /// Pauses emission but, unlike DestroyParticles, keeps the effect attached and referenced.
        /// </summary>
        protected void StopEffect()
        {
            if(_effectSystem != null)
            {
                _effectSystem.Stop();
            }

            if(_initSmoke != null)
            {
                _initSmoke.EnableEmission = false;
            }
        }

        protected virtual bool HandleActiveThrust(float thrust)
        {
            return true;
        }

        /// <summary>
        /// Example with StartDelay 0.5, RampTime 2 and Thrust 1000: at 0.4 s it returns 0 and
        /// clears the trail, at 1.5 s it returns 1000 / 2 × 1.0 = 500, and after 2.5 s it returns
        /// the full 1000.
        /// </summary>
        protected float GetRampedThrust()
        {
            //Checks if the missile is actually out of the cradle before thrusting
            if (Missile.TimeSinceLaunch <= StartDelay)
            {
                Missile.TrailWrapper?.ClearLine();
                return 0;
            }

            // No ramp gives full thrust as soon as the delay ends, and also avoids dividing by
            // zero below.
            if (RampTime <= 0)
            {
                return Thrust;
            }

            if (Missile.TimeSinceLaunch > RampTime + StartDelay)
            {
                return Thrust;
            }

            return Thrust / RampTime * (Missile.TimeSinceLaunch - StartDelay);
        }

        protected virtual void Activate()
        {
            // The thruster effect is parented to the missile and sits behind it by half of (length
            // + 1.6).
            _effectSystem = R_Missiles.AdvancedMissileThruster.InstantiateACopy(Missile.transform, Vector3.back * 0.5f * (Missile.Length + 1.6f), Quaternion.identity);
            // The init smoke is the InitSmoke child under Effects in the thruster effect; its
            // emission stays off until the first thrusting step.
            _initSmoke = new ParticleSystemWrapper(((Component)_effectSystem.I).transform.Find("Effects").Find("InitSmoke").GetComponent<ParticleSystem>(), false);
            _initSmoke.EmissionRate = _initSmoke.EmissionRate;
            _initSmoke.EnableEmission = false;

            _isJustLaunched = true;
        }

        protected virtual void PostActivate()
        {
            // Light shift by size: -0.7 below scale 0.9, -0.4 above 1.1, otherwise -0.6.
            float light = -0.6f;
            if (Size.Scale < 0.9f)
            {
                light = -0.7f;
            }
            else if (Size.Scale > 1.1f)
            {
                light = -0.4f;
            }

            var config = new JetEffectConfig(_effectSize * Size.Scale, light, _flameShift, _flameLengthAdded, _flameLengthMultiplier * Size.Scale, _flameRatio, _flameMaxRatio, _smokeDensityFactor, _smokeSizeFactor, _smokeDuration, 0);

            _effectSystem?.Init(null, config);

            InitTrail();
        }

        public override void PreDestroy()
        {
            base.PreDestroy();
            DestroyParticles();
        }

        /// <summary>
        /// Moves the effect into the trails container and adds a timed destructor, so existing
        /// smoke lingers for _smokeDuration seconds instead of vanishing. Clearing the field makes
        /// later calls do nothing, so PreDestroy and Destroy can both call it.
        /// </summary>
        protected void DestroyParticles()
        {
            if(_effectSystem != null)
            {
                if(_initSmoke != null)
                {
                    _initSmoke.EnableEmission = false;
                    _initSmoke = null;
                }
                TransformOrganiser.Instance.Organise(_effectSystem.I.transform, "Missile Trails");
                _effectSystem.Stop();
                _effectSystem.I.gameObject.AddComponent<TimedObjectDestructor>().TimeOut = _smokeDuration;
                _effectSystem = null;
            }
        }

        protected void SplutterSmoke()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
            DestroyParticles();
            AttenuateTrail(2);
        }

        protected void InitTrail()
        {
            Missile.TrailWrapper.StartWidth = TrailStartWidth;
            Missile.TrailWrapper.EndWidth = TrailEndWidth;
        }

        /// <summary>
        /// The trail greys towards black with damage. Its time is base length over forward speed
        /// times the player's trail length option: at 200 forward speed and a factor of 1, the
        /// trail lasts 1 s.
        /// </summary>
        protected void UpdateTrail(float damage)
        {
            if (damage > 0)
            {
                Missile.TrailWrapper.Color = Color.Lerp(Color.white, Color.black, damage);
            }

            Missile.TrailWrapper.Time = TrailBaseLength / Missile.VelocityForward * ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().MissileTrailLengthFactor;
        }

        /// <summary>
        /// Reduces the trail time by time-based attenuation, using this call's frame time.
        /// </summary>
        protected void AttenuateTrail(float attenuationPerSecond)
        {
            Missile.TrailWrapper.Time = Attenuation.AttenuateBasedOnTime(Missile.TrailWrapper.Time, attenuationPerSecond, Time.deltaTime);           
        }

        /// <summary>
        /// Is this propulsion attached to a wet missile? Only for when it matters.
        /// </summary>
        public bool IsWet()
        {
            // The answer is false whenever the component is not underwater.
            if (!IsUnderWater)
            {
                return false;
            }

            // When the launcher's construct is a vehicle and the tail lies inside its bounds, the
            // vehicle's pump water check decides. A tail in a cell that check reports as not in
            // water counts as dry.
            if (Missile.MissileNode != null && Missile.MissileNode.IsNotDeleted)
            {
                if (Missile.MissileNode.MainConstruct.GetConstructableType() == enumConstructableTypes.vehicle)
                {
                    var vehicle = Missile.MissileNode.MainConstruct as Vehicle;

                    Vector3 gwpRear = Missile.TailPosition;

                    if (vehicle.AllBasicsRestricted.InBoundsGlobal(gwpRear) && !((IWaterRestricted)vehicle.Pumps).IsInWater(vehicle.AllBasicsRestricted.GlobalToLocalRounded(gwpRear)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
