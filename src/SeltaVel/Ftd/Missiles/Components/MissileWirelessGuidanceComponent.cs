/*
 * Defines the missile components: a wireless guidance base that models remote-control error, plus
 * body, decoy, dummy cone and cluster (MIRV) ejector, holder and extension parts. Each part adds
 * its tunable values to `parameters` in its constructor, and its properties read them back by
 * index, so the order of `Add` calls fixes what each index means. Guidance error combines a
 * GPP-fraction term with short-lived interference that `AddInterference` feeds each step and that
 * a winch cable cancels. A cluster holder claims adjacent extensions when the missile is assembled
 * to size its payload. Its `Run` method is then called during flight to decide when to release the
 * smaller missiles and to fire them one by one or all at once.
 */
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public abstract class MissileWirelessGuidanceComponent : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_WirelessGuidanceComponent");
        
        public float GPPUsed { get; protected set; }

        public Vector3 ErrorSeed { get; }

        public float FadeInSeed { get; }

        /// <summary>
        /// Both error terms are ramped in linearly over the first FadeInSeed seconds of flight. For
        /// example, with FadeInSeed 1.5, at 0.75 s the factor is 0.5 and the sum is halved; from
        /// 1.5 s on it is 1.
        /// </summary>
        public float FinalError => (GPPError + InterferenceError) * Mathf.Min(Missile.TimeSinceLaunch / FadeInSeed, 1f);

        /// <summary>
        /// Error shrinks as the GPP fraction grows: a fraction of 1 gives no error, and 0.25 gives
        /// 0.75 × BaseRemoteError.
        /// </summary>
        public float GPPError => (1f - Missile.MissileNode.GPPFraction) * MissileConstants.BaseRemoteError;

        /// <summary>
        /// A cable from a launchpad winch removes the interference term entirely; the GPP term
        /// still applies.
        /// </summary>
        public float InterferenceError => HasCable() ? 0f : ErrorForInterference(Interference);

        /// <summary>
        /// Interference counts only if it was refreshed within the last five fixed steps, so it
        /// decays to zero soon after `AddInterference` stops being called.
        /// </summary>
        public float Interference => _lastInterferenceTime > GameTimer.Instance.TimeCache - 5f * GameTimer.Instance.FixedDeltaTimeCache ? _interference : 0f;

        /// <summary>
        /// Reads the first parameter, which the constructor adds as the self-destruct toggle.
        /// </summary>
        protected bool SelfDestructOnRefires => parameters[0].Value > 0f;

        /// <summary>
        /// Starts at negative infinity so the first `AddInterference` call always counts as a new
        /// step.
        /// </summary>
        private float _lastInterferenceTime = float.NegativeInfinity;

        private float _interference = 0f;

        private bool _hasCable = false;

        /// <summary>
        /// Holds the time of the last winch scan, which `HasCable` uses to throttle its checks.
        /// </summary>
        private GameTime _lastCableCheckTime = new GameTime();
        
        public MissileWirelessGuidanceComponent(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
            // Both seeds are fixed per component for its lifetime. FadeInSeed is drawn with bounds
            // 1 and 2, so the error ramp lasts somewhere in that span of seconds.
            ErrorSeed = MissileGuidance.GetErrorSeed();
            FadeInSeed = Core.CSharp.RandomExtensions.NextFloat(Core.Help.Aux.Rnd, 1f, 2f);
            // This becomes parameters[0]. Its range 0..1 with step 1 makes it a two-state toggle,
            // which the display values below label as no and yes.
            var metric = parameters.Add(_locFile.Get("Param_SelfDestructAbove", "Self-destruct above launchpad missile count: "), _locFile.Get("Param_SelfDestructAbove_Desc", "The oldest missiles will self-destruct when the launchpad fires more missiles than it can hold"), 0f, 1f, 0f, 1f, _locFile.Get("Param_SelfDestructAbove_Format", "{0}s"));
            metric.DisplayValues = new Dictionary<float, string>
            {
                {0f, _locFile.Get("Value_No", "<<NO>>")},
                {1f, _locFile.Get("Value_Yes", "<<YES>>")}
            };
        }

        public bool HasCable()
        {
            // The winch scan runs at most once per 0.1 s. Between scans the cached `_hasCable` is
            // returned, so a cable attach or detach can show up that much late.
            if (_lastCableCheckTime.Since > 0.1f)
            {
                _lastCableCheckTime.Now();
                _hasCable = false;
                foreach (MissileWinch v in Missile.LaunchPad.Winches)
                {
                    // A winch counts only while it is in use and its harpoon belongs to this very
                    // missile.
                    if (v.IsUsed && v.HarpoonOwner == Missile)
                    {
                        _hasCable = true;
                    }

                    if (_hasCable)
                    {
                        break;
                    }
                }
            }

            return _hasCable;
        }

        /// <summary>
        /// The first call in a new time step replaces the stored value and stamps the time. Later
        /// calls in the same step add to it, capped at 1. For example, 0.4 and then 0.8 in one step
        /// give 1, not 1.2.
        /// </summary>
        public void AddInterference(float strength)
        {
            if (_lastInterferenceTime < GameTimer.Instance.TimeCache)
            {
                _interference = strength;
                _lastInterferenceTime = GameTimer.Instance.TimeCache;
            }
            else
            {
                _interference = Mathf.Min(_interference + strength, 1f);
            }
        }

        public static float ErrorForInterference(float interference)
        {
            // Zero or negative input returns 0 before `Pow` is reached, so a negative base never
            // goes into the fractional power.
            if (interference <= 0f)
            {
                return 0f;
            }
            else
            {
                // The 0.4 exponent makes small interference count heavily. For example, 0.5 gives
                // about 0.758 × BaseInterferenceError, and 1 gives the full base value.
                return Mathf.Pow(interference, 0.4f) * MissileConstants.BaseInterferenceError;
            }
        }
    }

    public class MissileBody : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_Body");
        
        public const enumMissileComponentType ComponentType = enumMissileComponentType.Body;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Warhead;

        public override string Name => _locFile.Get("SpecialName", "Reinforced body");

        public override string Description => _locFile.Get("SpecialDescription", "Durable component that increases impact damage of the missile");

        protected override string MeshPath => "R_Missiles/missile body";

        /// <summary>
        /// Health follows the solid load type that this body reports.
        /// </summary>
        public override float HealthModifier => LoadType.HealthModifier;

        public override MissileLoad LoadType => MissileLoad.Solid;

        public MissileBody(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }
    }

    public abstract class MissileDecoy : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_Decoy");
        
        public abstract enumSignalType SignalType { get; }

        protected virtual float BaseSignalStrength => MissileConstants.BaseDecoySignalStrength;

        public virtual float LifeTime => 1000f;
        
        /// <summary>
        /// Delay is parameters[0], the only value this base class adds. Subclasses that add their
        /// own come after it.
        /// </summary>
        public float StartDelay => parameters[0].Value;

        /// <summary>
        /// Strength scales with the missile size's area modifier.
        /// </summary>
        public float SignalStrength => BaseSignalStrength * Size.AreaModifier;

        protected abstract bool UnderWater { get; }

        protected MissileDecoy(MissileSize size, UIParameterBag parameterBag) : base(size, parameterBag)
        {
            parameters.Add(_locFile.Get("Param_StartDelay", "Start delay"), _locFile.Get("Param_StartDelay_Desc", "Decoy will activate after this much time has passed"), 0f, 20f, 0f, 0.1f, _locFile.Get("Param_StartDelay_Format", "{0}s"));
        }

        public virtual bool IsActive()
        {
            // Active for a window that starts at StartDelay and lasts LifeTime seconds, and only
            // while the missile's medium matches `UnderWater`. Once the window ends, the decoy
            // does not come back on.
            return Missile.TimeSinceLaunch >= StartDelay && Missile.TimeSinceLaunch < StartDelay + LifeTime && (UnderWater ? IsUnderWater : !IsUnderWater);
        }
    }

    public class MissileDummyCone : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_DummyCone");
        
        public const enumMissileComponentType ComponentType = enumMissileComponentType.None;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Dummy cone");

        public override string Description => "";

        protected override string MeshPath => "R_Missiles/missile dummy cone";

        public MissileDummyCone(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }
    }

    public class MissileMirvEjector : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_MirvEjector");
        
        public const enumMissileComponentType ComponentType = enumMissileComponentType.MirvEjector;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Cluster ejector");

        public override string Description => _locFile.Get("SpecialDescription", "This unit, will allow it to be fired from a cluster container on a larger missile fired from the same missile controller.");

        protected override string MeshPath => "R_Missiles/missile body";

        public override float HealthModifier => 1f;
        
        public override float AmmoCostModifier => 0.2f;

        /// <summary>
        /// An ejector fills a quarter of the volume units a normal component of this size would.
        /// </summary>
        protected override float VolumeUnitsFilled => base.VolumeUnitsFilled * 0.25f;

        /// <summary>
        /// Used by `DropMirv` as the factor on the parent missile's velocity given to the released
        /// missile.
        /// </summary>
        public float SpeedInheritance => parameters[0].Value;
        
        public MissileMirvEjector(MissileSize size, UIParameterBag parameterBag) : base(size, parameterBag)
        {
            parameters.Add(_locFile.Get("Param_SpeedInheritance", "Speed inheritance"), _locFile.Get("Param_SpeedInheritance_Desc", "Set to 1 to inherit 100% of the speed of the missile that releases us. Set to 0 to begin stationary (perhaps useful for bombs)."), 0f, 1f, 1f, 0.05f, _locFile.Get("Param_SpeedInheritance_Format", "{0}"));
        }
    }

    public class MissileMirvHolder : MissileComponent
    {
        /// <summary>
        /// Tolerance in the volume check so that a payload filling the space exactly is not
        /// rejected by float rounding.
        /// </summary>
        private const float EPSILON = 0.00001f;
        
        public static ILocFile _locFile = Loc.GetFile("Missile_MirvHolder");
        
        public const enumMissileComponentType ComponentType = enumMissileComponentType.MirvHolder;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Cluster controller");

        public override string Description => _locFile.Get("SpecialDescription", "This container will hold smaller missile types and will release them at some point in the missile flight. You can extend the length and volume of by adding adjacent cluster container extensions.");

        protected override string MeshPath => "R_Missiles/missile body";

        public override float HealthModifier => 1f;
        
        public override float AmmoCostModifier => 0.2f;

        /// <summary>
        /// The seven values map to parameters[0..6] in the order the constructor adds them.
        /// </summary>
        public float DistanceToTarget => parameters[0].Value;
        public float DistanceToTargetSmart => parameters[1].Value;
        public float ElapsedTime => parameters[2].Value;
        public float DropStagger => parameters[3].Value;
        public int SizeDifferenceToAllow => (int) parameters[4].Value;
        public float DropAboveThisAltitude => parameters[5].Value;
        public float DropBelowThisAltitude => parameters[6].Value;

        /// <summary>
        /// Holds the smallest target distance seen so far, which the "smart" release rule needs to
        /// detect that range has started growing.
        /// </summary>
        private float _minimumDistanceToTarget = float.PositiveInfinity;
        private bool _launching = false;
        /// <summary>
        /// Holds the flight time of the release trigger, then of the latest staggered drop.
        /// </summary>
        private float _dropStarted = 0f;
        private float _maximumLength;
        private float _maximumVolume;
        /// <summary>
        /// Volume already taken by launched cluster missiles, checked against `_maximumVolume` on
        /// each drop.
        /// </summary>
        private float _usedVolume = 0f;
        private bool _done = false;
        /// <summary>
        /// Grows by 110° on each drop so that successive missiles leave at different angles around
        /// the body.
        /// </summary>
        private float _roll = 0f;

        public MissileMirvHolder(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
            parameters.Add(_locFile.Get("Param_DistToTarget", "Distance to target"), _locFile.Get("Param_DistToTarget_Desc", "Begin release procedure then the target distance is lower than this value"), 10f, 1000f, 400f, 1f, _locFile.Get("Param_DistToTarget_Format", "{0}m"));
            parameters.Add(_locFile.Get("Param_SmartDistToTarget", "Distance to target (smart)"), _locFile.Get("Param_SmartDistToTarget_Desc", "Begin release procedure if the target range is lower than this value but is increasing"), 0f, 1000f, 0f, 1f, _locFile.Get("Param_SmartDistToTarget_Format", "{0}m"));
            parameters.Add(_locFile.Get("Param_ReleaseAfterTime", "Release after flight time"), _locFile.Get("Param_ReleaseAfterTime_Desc", "Begin release after this flight time has elapsed"), 0f, 240f, 240f, 0.1f, _locFile.Get("Param_ReleaseAfterTime_Format", "{0}s"));
            parameters.Add(_locFile.Get("Param_DropStagger", "Drop stagger"), _locFile.Get("Param_DropStagger_Desc", "Optionally stagger the dropping of cluster missiles. Set to zero to drop all at once."), 0f, 2f, 0f, 0.05f, _locFile.Get("Param_DropStagger_Format", "{0}s"));
            var metric = parameters.Add(_locFile.Get("Param_SizeDiff", "Size difference"), _locFile.Get("Param_SizeDiff_Desc", "The number of sizes below our missile size that we pick our munitions from. A large missile with this set to 1 will only fire medium missiles."), 0f, 3f, 3f, 1f, _locFile.Get("Param_SizeDiff_Format", "{0}"));
            metric.DisplayValues = new Dictionary<float, string>()
            {
                {0f, _locFile.Get("String_SameOnly", "Same level only (H=H) (L=L) (M=M) (S=S)")},
                {1f, _locFile.Get("String_OneLevelBelow", "One level below (H=H/L) (L=L/M) (M=M/S)")},
                {2f, _locFile.Get("String_TwoLevelsBelow", "Two levels below (H=H/L/M) (L=L/M/S) (M=M/S)")},
                {3f, _locFile.Get("String_ThreeLevelsBelow", "Three levels below (H=H/L/M/S) (L=L/M/S) (M=M/S)")},
            };
            
            // These are the fallback altitude bounds when no world specification exists. Otherwise
            // the board layout supplies them.
            float max = 1000f;
            float min = -500f;
            if (Planets.World.WorldSpecification.i != null)
            {
                min = Planets.World.WorldSpecification.i.BoardLayout.SensibleMinimumAltitude;
                max = Planets.World.WorldSpecification.i.BoardLayout.SensibleMaximumAltitude;
            }

            // The default is the top of the range and the "below" default is the bottom. At their
            // defaults, the altitude rules fire only at the range limits.
            parameters.Add(_locFile.Get("Param_DropAboveAlt", "Drop above altitude"), _locFile.Get("Param_DropAboveAlt_Desc", "The clusters will be released if we go above this altitude"), min, max, max, 1f, _locFile.Get("Param_DropAboveAlt_Format", "{0}m"));
            parameters.Add(_locFile.Get("Param_DropBelowAlt", "Drop below altitude"), _locFile.Get("Param_DropBelowAlt_Desc", "The clusters will be released if we go below this altitude"), min, max, min, 1f, _locFile.Get("Param_DropBelowAlt_Format", "{0}m"));
        }

        protected override void AffectMissileFlowDown()
        {
            // Capacity restarts at one component's length and volume. Each claimed extension adds
            // one more, so a holder with two adjacent extensions gets three times each.
            _maximumLength = Size.ComponentLength;
            _maximumVolume = Size.ComponentVolume;
            List<MissileComponent> components = Missile.Blueprint.Components;
            // Walks aft and then forward from the holder. Each walk stops at the first part that
            // is not a free extension, so only a contiguous run is claimed.
            for (int i = IndexInMissile + 1; i < components.Count; i++)
            {
                if (!AssesModule(components[i]))
                {
                    break;
                }
            }

            for (int j = IndexInMissile - 1; j >= 0; j--)
            {
                if (!AssesModule(components[j]))
                {
                    break;
                }
            }
        }

        private bool AssesModule(MissileComponent module)
        {
            if (module.componentType == enumMissileComponentType.MirvHolderExtension && module is MissileMirvHolderExtension owner && !owner.UsedUp)
            {
                // Marking the extension as used up stops a second holder from counting the same
                // extension.
                owner.UsedUp = true;
                _maximumLength += Size.ComponentLength;
                _maximumVolume += Size.ComponentVolume;
                return true;
            }

            return false;
        }

        public void Run(float targetDistance, float flightTime, float altitude)
        {
            if (_done)
            {
                return;
            }

            // Release decisions are made only off the client; on the client the method does
            // nothing.
            if (Core.Net.IsClient)
            {
                return;
            }
            
            if (!_launching)
            {
                // The first matching trigger starts the release. All triggers do the same thing,
                // so the order only matters for readability.
                if (targetDistance <= DistanceToTarget)
                {
                    _launching = true;
                    _dropStarted = flightTime;
                }
                else if (_minimumDistanceToTarget < DistanceToTargetSmart && targetDistance > _minimumDistanceToTarget)
                {
                    _launching = true;
                    _dropStarted = flightTime;
                }
                else if (flightTime > ElapsedTime)
                {
                    _launching = true;
                    _dropStarted = flightTime;
                }
                else if (altitude < DropBelowThisAltitude)
                {
                    _launching = true;
                    _dropStarted = flightTime;
                }
                else if (altitude > DropAboveThisAltitude)
                {
                    _launching = true;
                    _dropStarted = flightTime;
                }

                // This is updated after the checks, so the smart rule compares against earlier
                // frames rather than against the current one.
                _minimumDistanceToTarget = Mathf.Min(_minimumDistanceToTarget, targetDistance);
            }

            if (!_launching)
            {
                return;
            }

            if (DropStagger == 0f)
            {
                // With no stagger, `_done` is set first and then `DropMirv` is repeated until no
                // tube fits, releasing everything in one call.
                _done = true;
                while (DropMirv())
                {
                }
            }
            else
            {
                // With stagger, at most one missile leaves per call. The loop exits after a
                // successful drop, and a failed drop sets `_done`.
                while (flightTime >= _dropStarted + DropStagger && !_done)
                {
                    _dropStarted = flightTime;
                    if (DropMirv())
                    {
                        break;
                    }
                }
            }
        }

        private bool DropMirv()
        {
            // Only tubes whose missiles are smaller than this holder are eligible. For example,
            // SizeDifferenceToAllow 1 limits them to a scale below 0.49 of this missile's scale,
            // and 0 limits them to below 0.98 of it.
            List<MissileTube> mirvs = Missile.MissileNode.GetAllMirvs(Missile.Blueprint.Size.Scale * 0.98f / Mathf.Pow(2f, SizeDifferenceToAllow));
            foreach (MissileTube mirv in mirvs)
            {
                MissileBlueprint blueprint = mirv._launchPad.MissileBlueprint;
                float length = blueprint.Length;
                float volume = blueprint.Volume;
                if (length <= _maximumLength)
                {
                    // The payload must fit in the volume left after earlier drops, plus the
                    // EPSILON tolerance.
                    if (volume <= _maximumVolume - _usedVolume + EPSILON)
                    {
                        _usedVolume += volume;
                        // Tells the tube which holder the next launch comes from, before it fires.
                        mirv.MirvHolderForNextLaunch = Missile;
                        // A network view ID is allocated only on a server; elsewhere the default
                        // ID is passed.
                        if (mirv.FireMissile(Missile.Gunner, Core.Net.IsServer ? Network.AllocateViewID() : default(NetworkViewID), false) is Missile missile)
                        {
                            Missile.Gunner.AmmoUsed(missile.Blueprint.AmmoCost / GameConstants.MaterialToAmmoRatio);
                            // The ejected missile is placed one unit out from the holder's axis,
                            // in a direction rolled by the current `_roll` and turned by the
                            // holder's rotation. It faces the holder's forward direction.
                            Vector3 dir = Quaternion.Euler(0f, 0f, _roll += 110f) * Vector3.up;
                            Vector3 pos = Position + Missile.SafeRotation * dir;
                            missile.MainThreadPosition = pos;
                            missile.MainThreadRotation = Quaternion.LookRotation(Missile.Forward);
                            missile.Rigidbody.velocity = Missile.Rigidbody.velocity * missile.Blueprint.MirvEjector.SpeedInheritance;
                            return true;
                        }
                    }
                }
            }

            // No eligible tube fits, so the holder is finished and `Run` will return at once from
            // now on.
            _done = true;
            return false;
        }
    }

    public class MissileMirvHolderExtension : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_MirvHolderExtension");
        
        public const enumMissileComponentType ComponentType = enumMissileComponentType.MirvHolderExtension;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Cluster extension");

        public override string Description => _locFile.Get("SpecialDescription", "Adds volume and length to the cluster container controller. Must be placed next to it, or next to other linked containers extensions.");

        protected override string MeshPath => "R_Missiles/missile body";

        public override float HealthModifier => 1f;
        
        public override float AmmoCostModifier => 0.2f;
        
        /// <summary>
        /// Set by a holder in `AffectMissileFlowDown` when it claims this extension.
        /// </summary>
        public bool UsedUp = false;
        
        public MissileMirvHolderExtension(MissileSize size, UIParameterBag parameterBag) : base(size, parameterBag)
        {
        }
    }
}
