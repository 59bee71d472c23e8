/*
 * Configures a torpedo propeller as a MissilePropulsion with adjustable ramp time, thrust and
 * start delay. The constructor sets the thrust limits from missile size and registers the three
 * parameters, which RampTime, Thrust and StartDelay read by index. Activate creates the propeller
 * effect behind the missile. PostActivate initialises that effect with the settings held in the
 * fields and starts the trail.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Particles;
using SeltaVel.Effects;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissilePropeller : MissilePropulsion
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.PROPELLER;

        static MissilePropeller()
        {
            _locFile = Loc.GetFile("Missile_Propeller");
        }

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Thruster;
            }
        }

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "Torpedo propeller", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "The variable propeller can be set to burn all of its fuel either very slowly (and go very long distances efficiently) or very quickly.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile propeller";
            }
        }

        public override float HealthModifier
        {
            get
            {
                return 1f;
            }
        }

        protected override bool IsPropeller
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Index 0 is the ramp time, index 1 the thrust and index 2 the start delay, matching the
        /// order of the Add calls in the constructor.
        /// </summary>
        protected override float RampTime
        {
            get
            {
                return this.parameters[0].Value;
            }
        }

        protected override float StartDelay
        {
            get
            {
                return this.parameters[2].Value;
            }
        }

        public override float Thrust
        {
            get
            {
                return this.parameters[1].Value;
            }
        }

        public override float FuelPerThrust
        {
            get
            {
                // 0.4 here against the short range thruster's 1.
                return 0.4f;
            }
        }

        public override float LaunchSpeed
        {
            get
            {
                return 50f; 
            }
        }

        public override float FalloffStart
        {
            get
            {
                return 100f;
            }
        }

        public override float FalloffRange
        {
            get
            {
                return 20f;
            }
        }

        /// <summary>
        /// PostActivate passes these values, in declaration order, to PropellerEffectConfig.
        /// Because they are protected, a subclass can change them before that call.
        /// </summary>
        protected float _effectSize = 1f;

        protected float _effectWidthFactor = 1.5f;

        protected float _effectShift = 0.8f;

        protected float _bubblesSizeFactor = -1f;

        protected float _bubblesDuration = 10f;

        protected float _bubblesDensityFactor = 5f;

        protected int _nbFramesWakeAnimation = 10;

        protected float _fractionWake = 0.4f;

        public MissilePropeller(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // MaxThrust is two thirds of BaseThrustLimit times the efficiency modifier, rounded by
            // Rounding.R0. MinThrust is a tenth of that, and the default is 1000 times the
            // efficiency modifier.
            this.MaxThrust = Rounding.R0(MissileConstants.BaseThrustLimit * this.Size.EfficiencyModifier * 2f / 3f);
            float defaultValue = 1000f * this.Size.EfficiencyModifier;
            this.MinThrust = this.MaxThrust / 10f;
            this.parameters.Add(_locFile.Get("Param_RampTime", "Ramp time", true), _locFile.Get("Param_RampTime_Desc", "Thrust will gradually increase from 0 over this period", true), 0f, 20f, 1f, 0.1f, _locFile.Get("Param_RampTime_Format", "{0}s", true));
            // The thrust slider spans MinThrust to MaxThrust in steps of 1. Ramp time spans 0 to
            // 20 s with a default of 1, and start delay spans 0 to 10 s with a default of 0.
            this.parameters.Add(_locFile.Get("Param_ThrustPerSec", "Thrust output", true), _locFile.Get("Param_ThrustPerSec_Desc", "Thrust output", true), this.MinThrust, this.MaxThrust, defaultValue, 1f, _locFile.Get("Param_ThrustPerSec_Format", "{0}", true));
            this.parameters.Add(_locFile.Get("Param_StartDelay", "Start delay", true), _locFile.Get("Param_StartDelay_Desc", "Propeller will activate this much time after launch", true), 0f, 10f, 0f, 0.1f, _locFile.Get("Param_StartDelay_Format", "{0}s", true));
        }

        protected override bool HandleActiveThrust(float thrust)
        {
            // Always true, so this propulsion never ends its own burn. The short range thruster,
            // by contrast, returns false after its burn window.
            return true;
        }

        protected override void Activate()
        {
            // The effect is parented to the missile and placed behind it at half of (Length +
            // 1.6), so a missile of length 4 puts it 2.8 units back.
            this._effectSystem = R_Effects.AdvPropEffect.InstantiateACopy(Missile.transform, Vector3.back*0.5f*(this.Missile.Length+1.6f), Quaternion.identity);
        }

        protected override void PostActivate() {
            // When Activate made no effect, the null-conditional skips effect setup, but the trail
            // is still initialised. The effect size scales with Size.Scale.
            _effectSystem?.Init(null, new PropellerEffectConfig((this._effectSize * Size.Scale), this._effectWidthFactor, this._effectShift, this._bubblesSizeFactor, this._bubblesDuration, this._bubblesDensityFactor, this._nbFramesWakeAnimation, this._fractionWake));
            InitTrail();
        }
    }
}
