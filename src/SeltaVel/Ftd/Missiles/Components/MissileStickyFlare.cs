/*
 * Defines a heat decoy that rides with the missile until its ignite time, then spawns a flare
 * object. The flare follows the component's position for the drop delay and is then released with
 * the missile's velocity. Run does this timing and also drops its reference if the flare has
 * vanished. Hitting a block spawns the flare early if needed and latches it there. Destroying the
 * missile frees any flare still carried, with zero velocity.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    /// <summary>
    /// Flare initially acts like a missile, but eventually ignites and spawns a flare.
    /// </summary>
    public class MissileStickyFlare : MissileDecoy
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_StickyFlare");

        public const enumMissileComponentType ComponentType = enumMissileComponentType.StickyFlare;

        /// <summary>
        /// _ignited stops a second timed spawn. _flare is non-null only while this component still
        /// carries a flare, which IsActive depends on.
        /// </summary>
        private bool _ignited;
        private IStickyFlare _flare;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Sticky flare");

        public override string Description => _locFile.Get("SpecialDescription", "Emits heat and attracts IR missiles. Can stick to vehicles and make them prominent targets.");

        protected override string MeshPath => "R_Missiles/missile sticky flare";

        protected override bool UnderWater => false;

        public override enumSignalType SignalType => enumSignalType.Heat;

        /// <summary>
        /// Lifetime handed to the spawned flare in SpawnFlare.
        /// </summary>
        public override float LifeTime => 20f;

        /// <summary>
        /// IgniteTime comes from the first parameter slot and DropDelay from the second.
        /// </summary>
        public float IgniteTime => parameters[0].Value;

        public float DropDelay => parameters[1].Value;

        public MissileStickyFlare(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
            parameters.Add(_locFile.Get("Param_DropDelay", "Post Ignite drop delay"), _locFile.Get("Param_DropDelay_Desc", "Flare will be dropped this many seconds after igniting"), 0f, 20, 20, 0.1f, _locFile.Get("Param_DropDelay_Format", "{0}s"));
        }

        public override bool IsActive()
        {
            return base.IsActive() && _flare != null;
        }

        public void Run()
        {
            // Example with ignite time 5 s and drop delay 2 s: at a flight time of 5.1 s the flare
            // spawns. Until 7 s it is moved to the component's position on each call, and the
            // first call after that releases it with the missile's velocity.
            if (!_ignited)
            {
                if (Missile.FlightTime > IgniteTime)
                {
                    _ignited = true;
                    SpawnFlare();
                }
            }

            if (_flare != null)
            {
                // A flare removed elsewhere is forgotten so nothing touches a dead object.
                if (!_flare.Exists)
                {
                    _flare = null;
                }
                else if (Missile.FlightTime < IgniteTime + DropDelay)
                {
                    _flare.transform.position = Position;
                }
                else
                {
                    _flare.EnableFreeMovement(Missile.Rigidbody.velocity);
                    _flare = null;
                }
            }
        }

        private void SpawnFlare()
        {
            // The flare spawns at the component with the missile's rotation and carries the
            // gunner's faction, the lifetime and the signal strength.
            _flare = R_Missiles.stickyFlare.InstantiateACopy(Position, Missile.transform.rotation);
            _flare.Setup(Missile.Gunner.FactionId, LifeTime, SignalStrength);
            TransformOrganiser.Instance.Organise(_flare.transform, "Flares");
        }

        /// <summary>
        /// Before ignition a flare is spawned at once. After ignition _flare may already be null,
        /// and then nothing latches. The reference is dropped either way, so Run and Destroy leave
        /// a latched flare alone.
        /// </summary>
        public void AttachToBlock(IAllConstructBlock C, Block B, UnityEngine.Vector3 gwp)
        {
            if (!_ignited)
            {
                SpawnFlare();
            }

            _flare?.LatchToThis(B, gwp);
            _flare = null;
        }

        public override void Destroy()
        {
            base.Destroy();
            // A flare still carried at destruction is let go in place with zero velocity.
            if (_flare != null && _flare.Exists)
            {
                _flare.EnableFreeMovement(new UnityEngine.Vector3(0, 0, 0));
            }
        }
    }
}
