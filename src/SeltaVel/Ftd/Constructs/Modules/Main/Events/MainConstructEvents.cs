/*
 * Exposes a main construct's named vehicle events and one vehicle info value, each with a
 * localised name and tooltip. The module feeds three of them itself: BlockLost on load removals,
 * Spawn once after linking, and HealthFraction on every fixed update. VehicleEvent keeps a
 * separate running total for each listener. A listener gets an id on its first GetValue call,
 * later Happened calls add to its total, and a destructive read resets that total to zero.
 * VehicleInfo keeps only the latest value and returns it to every caller. The fixed-update handler
 * is registered after linking and unregistered in the beforeBuilding clean-up phase.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Events
{
    [ConstructModule(typeof(IEvents), typeof(IEventsRestricted))]
    public class MainConstructEvents : MainConstructModule, IEvents, IEventsRestricted
    {
        /// <summary>
        /// Shared by all instances. The static constructor loads it, and that runs before any
        /// instance property initialiser below reads it.
        /// </summary>
        private static readonly ILocFile _locFile;

        static MainConstructEvents()
        {
            _locFile = Loc.GetFile("ConstructEvents");
        }

        public MainConstructEvents(MainConstruct construct) : base(construct)
        {
        }

        /// <summary>
        /// Each event is created once per module instance in its initialiser, taking the localised
        /// name and tooltip as its Name and Description.
        /// </summary>
        public VehicleEvent CramFire { get; } =
            new VehicleEvent(_locFile.Get("CRAMfire", "CRAM fire", true), _locFile.Get("CRAMfire_tip", "The value is the total caliber of CRAM shells that have fired", true));

        public VehicleEvent MissileFired { get; } =
            new VehicleEvent(_locFile.Get("MissileFired", "Missile fired", true), _locFile.Get("MissileFired_tip", "Missiles have been fired. The value is the volume of the missile(s) that have been fired.", true));

        public VehicleEvent ApsFired { get; } =
            new VehicleEvent(_locFile.Get("ApsFired", "APS fired", true), _locFile.Get("ApsFired_tip", "APS shells have been fired. The value is the diameter of the shell(s) that have been fired.", true));

        public VehicleEvent Spawn { get; } = new VehicleEvent(_locFile.Get("Spawn", "Spawn", true), _locFile.Get("Spawn_tip", "Triggered once when vehicle spawns (for triggering entry effects). Is set randomly between 0.1 and 1.", true));

        public VehicleEvent BlockLost { get; } = new VehicleEvent(_locFile.Get("BlockLost", "BlockLost", true), _locFile.Get("BlockLost_tip", "Records the volume of blocks destroyed on the vehicle", true));

        public VehicleEvent OrderGiven { get; } =
            new VehicleEvent(_locFile.Get("OrderGiven", "Player patrol order received", true), _locFile.Get("OrderGiven_tip", "Triggers (0.1 to 1) when the player gives a \"patrol\" order", true));

        public VehicleEvent ProjectileWarning { get; } = new VehicleEvent(_locFile.Get("ProjectileWarning", "A projectile has been noticed", true),
            _locFile.Get("ProjectileWarning_tip", "When a projectile is detected 1 will be added to the event.", true));

        /// <summary>
        /// This is a VehicleInfo rather than an event, so a reader gets the most recent fraction
        /// rather than a sum since its last read.
        /// </summary>
        public VehicleInfo HealthFraction { get; } =
            new VehicleInfo(_locFile.Get("HealthFraction", "Vehicle health fraction.", true), _locFile.Get("HealthFraction_tip", "The health of the vehicle as a fraction between 0 (dead) and 1 (full health)", true));

        public VehicleEvent MaterialsShotUp { get; } = new VehicleEvent(_locFile.Get("MaterialsShotUp", "Enemy materials destroyed", true),
            _locFile.Get("MaterialsShotUp_tip", "The value of enemy materials destroyed", true));

        public VehicleEvent MaterialSent { get; } =
            new VehicleEvent(_locFile.Get("MaterialsSent", "Material sent", true), _locFile.Get("MaterialsSent_tip", "Amount of material we have transferred to other forces", true));

        public VehicleEvent MaterialReceived { get; } =
            new VehicleEvent(_locFile.Get("MaterialsReceived", "Material received", true), _locFile.Get("MaterialsReceived_tip", "The amount of material other forces have transferred to us", true));

        public VehicleEvent EnergySent { get; } =
            new VehicleEvent(_locFile.Get("EnergySent", "Energy sent", true), _locFile.Get("EnergySent_tip", "Amount of energy we have transferred to other forces", true));

        public VehicleEvent EnergyReceived { get; } =
            new VehicleEvent(_locFile.Get("EnergyReceived", "Energy received", true), _locFile.Get("EnergyReceived_tip", "The amount of energy other forces have transferred to us", true));

        public VehicleEvent MaterialDumpFound { get; } =
            new VehicleEvent(_locFile.Get("MaterialDump", "Material picked up", true), _locFile.Get("MaterialDump_tip", "The amount of material picked up from a dump", true));

        public VehicleEvent TargetSpotted { get; } =
            new VehicleEvent(_locFile.Get("TargetSpotted", "Target spotted", true), _locFile.Get("TargetSpotted_tip", "An enemy has been spotted for the first time", true));
        
        public VehicleEvent TargetDead { get; } =
            new VehicleEvent(_locFile.Get("TargetDead", "Target dead", true), _locFile.Get("TargetDead_tip", "An enemy that we knew about is now dead", true));


        public VehicleEvent MissileReloaded { get; } =
            new VehicleEvent(_locFile.Get("MissileReloaded", "Missile reloaded", true), _locFile.Get("MissileReloaded_tip", "Missiles have been reloaded. The value is the volume of the missiles that have been reloaded.", true));


        public override void BlockRemoved(Block B, Removed removeType)
        {
            // Only load removals count towards BlockLost, which grows by the block's volume. Other
            // removal types leave it unchanged.
            if (removeType == Removed.load)
            {
                BlockLost.Happened(B.item.SizeInfo.Volume);
            }
        }
        

        public override void AfterEverythingLinkedUp()
        {
            base.AfterEverythingLinkedUp();
            // Fires once here with a random magnitude between 0.1 and 1.
            Spawn.Happened(Aux.Rnd.NextFloat(0.1f, 1f));


            // Must stay paired with the unregister call in CleanUp's beforeBuilding phase.
            _construct.Scheduler.RegisterForFixedUpdate(FixedUpdate);
        }


        private void FixedUpdate(SeltaVel.Core.Timing.ITimeStep obj)
        {
            // Overwrites the info value on every step, so readers see the latest fraction,
            // subconstructs included.
            HealthFraction.Happened(_construct.AllBasics.GetFractionAliveBlocksIncludingSubConstructables());
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            // Only this phase unregisters the fixed-update handler.
            if (phase == CleanUpPhase.beforeBuilding)
            {
                _construct.Scheduler.UnregisterForFixedUpdate(FixedUpdate);
            }
        }
    }

    /// <summary>
    /// Holds one latest value with IsAConstant true. Listener ids and the destructive flag are
    /// ignored, so every reader sees the same number and no read clears it.
    /// </summary>
    public class VehicleInfo : IVehicleEvent
    {
        public string Name { get; }
        public string Description { get; }
        public bool IsAConstant => true;

        float _value;


        public VehicleInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }


        public void Happened(float magnitude = 1f)
        {
            _value = magnitude;
        }


        /// <summary>
        /// Leaves myListenerId unchanged, so callers that pass 0 keep 0.
        /// </summary>
        public float GetValue(ref long myListenerId, bool destructive = true)
        {
            return _value;
        }
        
    }

    /// <summary>
    /// Accumulates Happened magnitudes separately per listener id, so several readers can each
    /// consume the same event without affecting one another.
    /// </summary>
    public class VehicleEvent : IVehicleEvent
    {
        /// <summary>
        /// Static, so ids are unique across all VehicleEvent instances. It starts at 1, so the
        /// first id handed out is 2, and 0 stays free to mean "no id yet".
        /// </summary>
        private static long _listenerIds = 1;

        private readonly Dictionary<long, float> _valueForListener = new Dictionary<long, float>();
        /// <summary>
        /// Lists the same ids as the dictionary, in registration order, and is the collection
        /// Happened iterates.
        /// </summary>
        private readonly List<long> _keys = new List<long>();

        /// <summary>
        /// Magnitude of the latest Happened call; a newly registered listener's first read returns
        /// it.
        /// </summary>
        private float _lastValue;

        public string Name { get; }
        public string Description { get; }
        public bool IsAConstant => false;


        public VehicleEvent(string name, string description)
        {
            Name = name;
            Description = description;
        }


        /// <summary>
        /// Example: listeners 2 and 3 both at 0. Happened(5) and then Happened(2) leave both at 7,
        /// and _lastValue becomes 2.
        /// </summary>
        public void Happened(float magnitude = 1f)
        {
            foreach (var t in _keys)
            {
                _valueForListener[t] += magnitude;
            }

            _lastValue = magnitude;
        }

        /// <summary>
        /// Three paths: id 0 gets a fresh id and returns _lastValue; a known id returns its
        /// accumulated total, zeroing it when destructive; an unknown nonzero id is registered
        /// under that same id and returns _lastValue.
        /// </summary>
        public float GetValue(ref long myListenerId, bool destructive = true)
        {
            if (myListenerId == 0L)
            {
                // The new id goes back through the ref parameter, and the caller must pass it on
                // later calls to keep its own total.
                myListenerId = Interlocked.Increment(ref _listenerIds);
                // A destructive listener starts at zero so the value just returned is not counted
                // twice. Example: with _lastValue 3, the read returns 3 and stores 0, and after
                // Happened(4) the next read returns 4. A non-destructive listener starts at 3
                // instead.
                _valueForListener.Add(myListenerId, destructive ? 0f : _lastValue);
                _keys.Add(myListenerId);
                return _lastValue;
            }


            if (_valueForListener.TryGetValue(myListenerId, out var storedValue))
            {
                if (destructive)
                {
                    _valueForListener[myListenerId] = 0.0f;
                }

                // A non-destructive read leaves the total in place, so it keeps growing with every
                // Happened.
                return storedValue;
            }


            // An id this event has not seen, such as one issued by another VehicleEvent from the
            // shared counter, is adopted as it is.
            _valueForListener.Add(myListenerId, destructive ? 0f : _lastValue);
            _keys.Add(myListenerId);
            return _lastValue;
        }
    }
}
