/*
 * An abstract block that moves material from a resource zone into its construct's material store,
 * driven by a recurring power request. When the block becomes available to a construct,
 * StateChanged registers it with the construct's gatherer store, power users and scheduler. From
 * then on, CheckForZone refreshes the zone once per second and AllowUsage sets the request level
 * each power cycle. Run gathers at a rate scaled by the power granted, and Update dispatches to
 * virtual hooks depending on Active. Losing the block, or losing the construct, unregisters the
 * same callbacks. For the first five seconds after BlockStart, gathering runs at full rate
 * whatever power arrives.
 */
using System;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.ResourceGatherer
{
    public abstract class ResourceGathererAbstract : OnOffBlock
    {
        /// <summary>
        /// Runs once for the type: every gatherer shares 30 power per fixed step and one
        /// localisation file.
        /// </summary>
        static ResourceGathererAbstract()
        {
            PowerUsePerFixedUpdate = 30f;
            _locFile = Loc.GetFile("Resources_Gatherer");
        }

        public bool Active { get; private set; }

        public PowerUserData PriorityData { get; set; } = new PowerUserData(34852U);

        public override void BlockStart()
        {
            base.BlockStart();
            // The power request reads and writes its priority through PriorityData. AllowUsage
            // decides how much to request, and Run spends whatever power was granted.
            _powerUse = new PowerRequestRecurring(this, PowerRequestType.ResourceGatherer, new Func<int>(PriorityData.Get), new Action<int>(PriorityData.Set))
            {
                PowerUsePerFixedStep = PowerUsePerFixedUpdate,
                fnSetRequestLevel = new Action<IPowerRequestRecurring>(AllowUsage),
                fnUseAllocatedPower = new Action<IPowerRequestRecurring>(Run)
            };
            // The material store comes from the construct's force at block start; every later
            // gather and every storage check uses this reference.
            _materialStore = MainConstruct.GetForce().Material;
            // Marks the start of the five second full-rate period that Run and the tooltip both
            // measure from.
            _spawnTime.Now();
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Material Gatherer", true), _locFile.Format("SpecialDescription", "Gathers {0} material per second when in a resource zone with available material", new object[]
            {
                6f
            }));
            // Underwater takes precedence in the tooltip; zone and power details appear only when
            // above water and in a zone.
            if (!AboveWaterAndCanFunction)
            {
                tip.Add(Position.Below, _locFile.Format("Tip_SeaLevel", "<!Underwater and cannot function.!> Place above sea level", Array.Empty<object>()));
            }
            else if (_resourceZone != null)
            {
                tip.Add(Position.Below, _locFile.Get("Tip_InResourceZone", "<<In resource zone>>", true));
                tip.Add(Position.Below, _locFile.Format("Tip_ZoneHasMaterial", "Zone has {0} material.", new object[]
                {
                    Mathf.RoundToInt(_resourceZone.MapResourceZone.Material.Quantity).ToString()
                }));
                if (OnOffData.On)
                {
                    tip.SetSpecial_Interaction(_locFile.Get("Tip_TurnedOn", "<<Turned ON: press Q to turn OFF>>", true));
                    tip.Add(Position.Below, _locFile.Format("Tip_RunningAt", "Running at : {0}%.", new object[]
                    {
                        Rounding.R0(_powerUse.FractionOfPowerUsePerFixedStepThatWasProvided * 100f)
                    }));
                    tip.Add(Position.Below, _locFile.Format("Tip_PowerUse", "Power use {0}", new object[]
                    {
                        _powerUse.PowerUsed.ToString()
                    }));
                }
                else
                {
                    tip.SetSpecial_Interaction(_locFile.Get("Tip_TurnedOff", "<!Turned OFF: press Q to turn ON!>", true));
                }
            }
            else
            {
                tip.SetSpecial_Interaction(_locFile.Get("Tip_NotInResourceZone", "<<Not in a resource zone>>", true));
            }
            // Counts down the full-rate period. Example: 3.2 seconds after start, the tooltip
            // shows 1.8 seconds left.
            if (_spawnTime.Since <= 5f)
            {
                tip.Add(Position.Below, _locFile.Format("Tip_FreeTime", "Gathering at 100% regardless of power provided for the next {0} seconds", new object[]
                {
                    Rounding.R1(5f - _spawnTime.Since)
                }));
            }
        }

        public override void SetParameters1(Vector4 parameters)
        {
            // Only a w value of exactly 1 switches the block off; any other value switches it on.
            if (parameters.w == 1f)
            {
                OnOffData.Off = true;
                return;
            }
            OnOffData.On = true;
        }

        /// <summary>
        /// The altitude must be strictly positive, so a block sitting exactly at wave height counts
        /// as underwater.
        /// </summary>
        private bool AboveWaterAndCanFunction => AltitudeAboveWaves > 0f;

        /// <summary>
        /// Runs once per second, so the zone state used by AllowUsage and Run can lag the block's
        /// movement by up to a second.
        /// </summary>
        private void CheckForZone(Core.Timing.ITimeStep dt)
        {
            _inZone = StaticResourceZoneHelper.AmIInResourceZone(GameWorldPosition, out var resourceZone, false);
            _resourceZone = resourceZone;
        }

        /// <summary>
        /// The request level becomes 1 only when the block is in a zone, switched on, above water,
        /// has storage with free room, and is tilted less than 30 degrees; otherwise it is 0.
        /// Warning messages go only to the local player's team.
        /// </summary>
        private void AllowUsage(IPowerRequestRecurring request)
        {
            if (_inZone && OnOffData.On)
            {
                if (AboveWaterAndCanFunction)
                {
                    if (_materialStore.Maximum == 0f)
                    {
                        request.InitialRequestLevel = 0f;
                        if (GetTeam() == GAME_STATE.MyTeam)
                        {
                            InfoStore.Add(_locFile.Get("String_NoRawStorage", "Resource gatherer is turning off as there is no raw storage.", true));
                        }
                    }
                    else if (_materialStore.HeadRoom == 0f)
                    {
                        request.InitialRequestLevel = 0f;
                        if (GetTeam() == GAME_STATE.MyTeam)
                        {
                            InfoStore.Add(_locFile.Get("String_NoFreeRawStorage", "Resource gatherer is turning off as there is no free raw material storage capacity left.", true));
                        }
                    }
                    else
                    {
                        request.InitialRequestLevel = 1f;
                    }
                }
                else
                {
                    if (GetTeam() == GAME_STATE.MyTeam)
                    {
                        InfoStore.Add(_locFile.Get("String_ResourceGathererUnderwater", "Resource gatherer is underwater- and cannot function", true));
                    }
                    request.InitialRequestLevel = 0f;
                }
            }
            else
            {
                request.InitialRequestLevel = 0f;
            }
            // Measures the angle between the block's own down direction and world down. Example: a
            // block rolled 45 degrees gives 45 and shuts off, while 29 degrees is allowed.
            float tiltAngle = Vector3.Angle(-GameWorldUp, Vector3.down);
            if (tiltAngle >= 30f)
            {
                request.InitialRequestLevel = 0f;
                if (GetTeam() == GAME_STATE.MyTeam)
                {
                    InfoStore.Add(_locFile.Get("String_ResourceGathererAtAngle", "Resource gatherer is at a large angle- and cannot function", true));
                }
            }
            // Active is cleared here and set again in Run, so Update sees false for any cycle with
            // no request.
            if (request.InitialRequestLevel == 0f)
            {
                Active = false;
            }
        }

        private void Run(IPowerRequestRecurring request)
        {
            // Nothing is gathered on a cycle where AllowUsage requested no power.
            if (request.InitialRequestLevel == 0f)
            {
                return;
            }
            Active = true;
            float minimumRateFraction = 0.05f;
            if (_spawnTime.Since < 5f)
            {
                minimumRateFraction = 1f;
            }
            // Power below 5 percent is floored at 5 percent. Example: 40 percent power gives 0.4
            // of the base rate, 2 percent gives 0.05, and any power within the first five seconds
            // gives the full rate.
            float gatherRate = GameConstants.MaterialGathererMaterialsPerSec * Mathf.Max(minimumRateFraction, request.FractionOfPowerUsePerFixedStepThatWasProvided);
            if (_inZone)
            {
                // The zone is asked for the rate over one fixed time step, and whatever amount it
                // returns is added to the store.
                float quantity = _resourceZone.Gather(gatherRate, Core.Timing.GameTimer.Instance.FixedDeltaTimeCache);
                _materialStore.Give(quantity);
            }
        }

        /// <summary>
        /// Runs every update, not every fixed step, and picks one hook based on the Active flag set
        /// during the last power cycle.
        /// </summary>
        private void Update(Core.Timing.ITimeStep ts)
        {
            if (Active)
            {
                UpdateWhileActive(ts);
                return;
            }
            UpdateWhileInactive(ts);
        }

        /// <summary>
        /// Empty by default; subclasses override this hook to add per-update behaviour while
        /// gathering.
        /// </summary>
        protected virtual void UpdateWhileActive(Core.Timing.ITimeStep ts)
        {
        }

        /// <summary>
        /// Empty by default; subclasses override this hook to add per-update behaviour while not
        /// gathering.
        /// </summary>
        protected virtual void UpdateWhileInactive(Core.Timing.ITimeStep ts)
        {
        }

        public override BlockTechInfo GetTechInfo()
        {
            return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_GathersMaterial", "Gathers material when in a resource zone with available resource", true)).AddStatement(_locFile.Get("TechInfo_FullPower", "Gathers more slowly when not provided with full power", true)).AddSpec(_locFile.Get("TechInfo_Power", "Power use", true), PowerUsePerFixedUpdate).AddStatement(_locFile.Format("TechInfo_MaterialPer", "Gathers {0} material per second (if the resource zone has enough to provide that)", new object[]
            {
                6f
            })).AddStatement(_locFile.Get("TechInfo_Free", "Is allowed 5 seconds of 100% collection immediately after spawn to jump start a gatherer with 0 materials", true));
        }

        public override void CheckStatus(IStatusUpdate updater)
        {
            base.CheckStatus(updater);
            // Flags an error only when the store has no capacity at all; a store that is merely
            // full is not reported here.
            if (_materialStore.Maximum == 0f)
            {
                updater.FlagError(this, _locFile.Get("Error_NoMaterialStorage", "No material storage capacity", true));
            }
        }

        /// <summary>
        /// Registration and removal use newly created delegates. C# compares delegates by target
        /// and method, so each unregister call matches the delegate added earlier.
        /// </summary>
        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                MainConstruct.iBlockTypeStorage.ResourceGathererStore.Add(this);
                MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
                MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(new Action<Core.Timing.ITimeStep>(CheckForZone));
                MainConstruct.SchedulerRestricted.RegisterForUpdate(new Action<Core.Timing.ITimeStep>(Update));
                return;
            }
            if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.iBlockTypeStorage.ResourceGathererStore.Remove(this);
                MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
                MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(new Action<Core.Timing.ITimeStep>(CheckForZone));
                MainConstruct.SchedulerRestricted.UnregisterForUpdate(new Action<Core.Timing.ITimeStep>(Update));
            }
        }

        public static ILocFile _locFile;
        protected IPowerRequestRecurring _powerUse;
        /// <summary>
        /// Refreshed once per second by CheckForZone, together with _resourceZone.
        /// </summary>
        protected bool _inZone;
        protected IResourceZone _resourceZone;
        protected IResourcePacket _materialStore;
        public static float PowerUsePerFixedUpdate;
        private GameTime _spawnTime = new GameTime();
    }
}
