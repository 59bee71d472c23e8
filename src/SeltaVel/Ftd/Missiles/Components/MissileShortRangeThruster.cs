/*
 * Defines a fixed-thrust booster that fires for a set window after launch. Its thrust is fixed
 * from missile size, and two parameters, read by index, give the start delay and the burn time.
 * HandleActiveThrust keeps the burn going, with smoke and gravity disabled. Once flight time
 * passes the delay plus the burn time, it shuts off particles, fades the trail and returns false.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileShortRangeThruster : MissilePropulsion
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.SHORT_RANGE_THRUSTER;

        static MissileShortRangeThruster()
        {
            _locFile = Loc.GetFile("Missile_ShortRangeThruster");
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
                return _locFile.Get("SpecialName", "Short range thruster", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "This thruster is fast but guzzles fuel. You can specify a start delay and a maximum burn duration.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile short range thruster";
            }
        }

        public override float HealthModifier
        {
            get
            {
                return 0.2f;
            }
        }

        /// <summary>
        /// Index 1 is the burn time and index 0 the start delay, following the order of the Add
        /// calls in the constructor.
        /// </summary>
        public float BurnTime
        {
            get
            {
                return this.parameters[1].Value;
            }
        }

        protected override float StartDelay
        {
            get
            {
                return this.parameters[0].Value;
            }
        }

        protected override bool IsFixedThrust
        {
            get
            {
                return true;
            }
        }

        public override float Thrust
        {
            get
            {
                // Thrust is 1.5 times BaseThrustLimit times the efficiency modifier, rounded. That
                // is 2.25 times the propeller's maximum thrust, which is two thirds of the same
                // product.
                return Rounding.R0(1.5f * MissileConstants.BaseThrustLimit * this.Size.EfficiencyModifier);
            }
        }

        public override float FuelPerThrust
        {
            get
            {
                return 1f;
            }
        }

        public override float LaunchSpeed
        {
            get
            {
                return 100f;
            }
        }

        public override float FalloffStart
        {
            get
            {
                return 400f;
            }
        }

        protected override float TrailStartWidth
        {
            get
            {
                return 0.8f;
            }
        }

        public MissileShortRangeThruster(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // Both limits are set even though IsFixedThrust is true: MaxThrust takes the fixed
            // Thrust value and MinThrust is 0.
            this.MaxThrust = this.Thrust;
            this.MinThrust = 0f;
            this.parameters.Add(_locFile.Get("Param_StartDelay", "Start delay", true), _locFile.Get("Param_StartDelay_Desc", "Thruster will activate this much time after launch", true), 0f, 20f, 0f, 0.1f, _locFile.Get("Param_StartDelay_Format", "{0}s", true));
            // Start delay spans 0 to 20 s with a default of 0. Burn time spans 0.1 to 5 s with a
            // default of 5. Both use steps of 0.1.
            this.parameters.Add(_locFile.Get("Param_MaxDuration", "Max duration", true), _locFile.Get("Param_MaxDuration_Desc", "Thruster will be burning for this long.", true), 0.1f, 5f, 5f, 0.1f, _locFile.Get("Param_MaxDuration_Format", "{0}s", true));
        }

        protected override void Activate()
        {
            base.Activate();
        }

        protected override bool HandleActiveThrust(float thrust)
        {
            // The test is strictly greater, so with a 2 s delay and a 3 s burn the thruster still
            // burns at a flight time of exactly 5 s and stops after it.
            if (this.Missile.FlightTime > this.StartDelay + this.BurnTime)
            {
                this.DestroyParticles();
                this.AttenuateTrail(2f);
                return false;
            }
            // Set on each call while the burn window is open, together with smoke from
            // SplutterSmoke.
            this.Missile.ThrusterWantsGravityDisabled = true;
            this.SplutterSmoke();
            return true;
        }
    }
}
