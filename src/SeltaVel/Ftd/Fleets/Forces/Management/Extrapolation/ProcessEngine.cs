using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.ResourceGatherer;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    /// <summary>
    /// Runs one tick of the power budget: passives, fuel limits, headroom, battery charging, then
    /// priority distribution and finally applying the changes.
    /// </summary>
    public class ProcessEngine
    {
        /// <summary>
        /// Which is the highest priority number that will actually be run. Negative numbers will always be skipped.
        /// For actual 'run' priorities start from 0 and go up. 1 is special for movement.  2 is special for batteries.
        /// </summary>
        public static int MaxPriorityThatRuns = 2;

        /// <summary>
        /// How important is moving/propulsion?
        /// </summary>
        public static float PowerWeighting = 0.01f;

        /// <summary>
        /// How long ago was this used?
        /// </summary>
        public GameTime LastUsed
        {
            get;
        } = new GameTime();

        /// <summary>
        /// To avoid re-eval-ing lots
        /// </summary>
        public float PropulsionRequirementProvided = 0;

        /// <summary>
        /// Perform shutdown cleanups
        /// </summary>
        /// <returns></returns>
        public ProcessEngine CleanUp()
        {
            // Each collection is cleaned and cleared; a converter user is also held in _users, so
            // its CleanUp runs twice here.
            foreach (var kvp in _creators)
            {
                kvp.Value.CleanUp();
            }

            _creators.Clear();

            foreach (var kvp in _users)
            {
                kvp.Value.CleanUp();
            }

            _users.Clear();

            foreach (var kvp in _converterUsers)
            {
                kvp.Value.CleanUp();
            }

            _converterUsers.Clear();

            foreach (var kvp in _passives)
            {
                kvp.Value.CleanUp();
            }

            _passives.Clear();

            // Returns null so a caller can write engine = engine.CleanUp() and drop its reference.
            return null;
        }

        /// <summary>
        /// Get the creator of this time (and create it the first time)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PowerCreator GetCreator(CreatorType type)
        {
            PowerCreator ret;

            if (!_creators.TryGetValue(type,out ret))
            {
                ret = new PowerCreator();
                _creators[type] = ret;

                switch (type)
                {
                    case CreatorType.Electric:
                        ret.ResourceType = enumResourceType.energy;
                        // Electric creators are also skipped by key in RunBatteryCharging, so this
                        // zero keeps them out of charging either way.
                        ret.MaxFractionForBatteryCharge = 0f; //RTGs include their electricity in the movement power calcs
                        ret.Efficiency = 1f;                  //they can't be turned off, so don't go into individual priorities & the battery charging phase
                        break;
                    case CreatorType.Fuel:
                        ret.ResourceType = enumResourceType.material;
                        break;
                    case CreatorType.Steam:
                        ret.ResourceType = enumResourceType.material;
                        break;
                    case CreatorType.CjeGenerator:
                        ret.ResourceType = enumResourceType.material;
                        break;
                    default:
                        // Throws after the new creator is already stored, so an unknown type stays
                        // in the dictionary.
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
           
            return ret;
        }

        /// <summary>
        /// Get a user of this type ( and create it the first time)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IPowerUser GetUser(UserType type)
        {
            IPowerUser ret;

            if (!_users.TryGetValue(type, out ret))
            {
                ret = new PowerUser();
                _users[type] = ret;

                switch (type)
                {
                    case UserType.Harvesting:
                        break;
                    case UserType.MovementFromPower:
                        ret.Essential = true;
                        break;
                    case UserType.TestUser:
                        //Expendable & not essential
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }

            return ret;
        }

        /// <summary>
        /// Get a passive change of this type ( and create it the first time)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PassiveChange GetPassiveChange(PassiveType type)
        {
            PassiveChange ret;

            if (!_passives.TryGetValue(type, out ret))
            {
                ret = new PassiveChange();
                _passives[type] = ret;

                switch (type)
                {
                    case PassiveType.RtgEnergyGrowth:
                        ret.ResourceTypeCreated = enumResourceType.energy;
                        ret.ResourceTypeSpent = enumResourceType.none;
                        break;
                    case PassiveType.MovementFromFuel:
                        ret.ResourceTypeCreated = enumResourceType.material;
                        ret.ResourceTypeSpent = enumResourceType.none;
                        break;
                    case PassiveType.MovementFromMaterials:
                        ret.ResourceTypeCreated = enumResourceType.material;
                        ret.ResourceTypeSpent = enumResourceType.none;
                        break;
                    case PassiveType.RunningARefinery:
                        ret.ResourceTypeCreated = enumResourceType.material;
                        ret.ResourceTypeSpent = enumResourceType.material;
                        break;
                    case PassiveType.SteamTurbineEnergyProduction:
                        ret.ResourceTypeCreated = enumResourceType.energy;
                        ret.ResourceTypeSpent = enumResourceType.material;
                        break;
                    case PassiveType.CjeGeneratorEnergyProduction:
                        ret.ResourceTypeCreated = enumResourceType.energy;
                        ret.ResourceTypeSpent = enumResourceType.material;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }

            return ret;
        }

        /// <summary>
        /// Get a harvester
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ResourceConverterPowerUser GetResourceConverterPowerUser(UserType type)
        {
            ResourceConverterPowerUser ret;

            if (!_converterUsers.TryGetValue(type, out ret))
            {
                ret = new ResourceConverterPowerUser();
                // Registered in _users too, so the converter takes part in priority distribution
                // and ApplyChanges like any other user.
                _users[type] = ret;
                _converterUsers[type] = ret;

                switch (type)
                {
                    case UserType.Harvesting:
                        ret.ResourceTypeConsumed = enumResourceType.none;
                        ret.ResourceTypeProduced = enumResourceType.material;
                        // Scales production so that running at
                        // ResourceGathererAbstract.PowerUsePerFixedUpdate yields 6 per unit of
                        // that power.
                        ret.ProductionPowerEfficiency = 6 / ResourceGathererAbstract.PowerUsePerFixedUpdate;
                        ret.MinimumPower = 0.01f;  //No harvesting if power is negligable
                        break;
                    case UserType.MovementFromPower:
                        // Throws only when no converter exists yet, and after storing it in both
                        // dictionaries.
                        throw new InvalidOperationException("Movement from power is not a correct ResourceConverterPowerUser type");
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }

            return ret;
        }

        /// <summary>
        /// Take in the power we have on hand and convert it to a power being delivered
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dt"></param>
        public void Run(IResourceStore store, float dt)
        {
            LastUsed.Now();
            // Must come first: distribution only adds to PowerProvided and PowerDemand, so the
            // previous tick's values would otherwise carry over.
            ResetReadyForUse();

            RunPassives(store, dt);
            // Fuel limits are applied before battery charging and distribution, because both read
            // the creators' combustable-limited outputs.
            ConsiderCombustables(store, dt);
            ConsiderHeadroom(store, dt);
            // Batteries are charged before users are served, so the charging phase takes its share
            // of creator output first.
            RunBatteryCharging(store, dt);

            // Counts down so priority 2 creators are used first, and lower numbers only cover what
            // is still required.
            for (int p = MaxPriorityThatRuns; p >= 0; p--)
            {
                RunAtPriority(p,dt);
            }

            // Priority -1 runs last and serves Essential users only; negative priorities are
            // skipped by the loop above.
            RunAtPriority(-1,dt, true); //Essential only

            ApplyChanges(store,dt);

            var passiveFuel = GetPassiveChange(PassiveType.MovementFromFuel);
            var passiveMats = GetPassiveChange(PassiveType.MovementFromMaterials);
            var movementUser = GetUser(UserType.MovementFromPower);
            // Fuel and material passives create negative amounts for movement, so negating them
            // gives a positive demand; electric movement is scaled by PowerWeighting to a
            // comparable size.
            var power = -passiveFuel.CreatedPerSecond * passiveFuel.K - passiveMats.CreatedPerSecond * passiveMats.K + movementUser.PowerProvided * ProcessEngine.PowerWeighting;
            var requirement = -passiveFuel.CreatedPerSecond - passiveMats.CreatedPerSecond + movementUser.PowerRequired * ProcessEngine.PowerWeighting;

            // No propulsion demand counts as fully met; e.g. power 3 against requirement 4 gives
            // 0.75.
            PropulsionRequirementProvided = requirement == 0 ? 1 : power / requirement;
        }

        /// <summary>
        /// Run the passives
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dt"></param>
        private void RunPassives(IResourceStore store,float dt)
        {
            foreach (var kvp in _passives)
            {
                kvp.Value.RunPassive(store,dt);
            }
        }

        /// <summary>
        /// Give the producers headroom
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dt"></param>
        private void ConsiderHeadroom(IResourceStore store, float dt)
        {
            foreach (var kvp in _users)
            {
                kvp.Value.ConsiderHeadroom(store,dt);
            }
        }

        /// <summary>
        /// Available combustables may limit consumption
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dt"></param>
        private void ConsiderCombustables(IResourceStore store, float dt)
        {
            foreach (var kvp in _creators)
            {
                kvp.Value.ScalePowerByAvailabilityOfCombustables(store,dt);
            }
        }

        /// <summary>
        /// Execute the changes
        /// </summary>
        private void ApplyChanges(IResourceStore store, float dt)
        {
            foreach (var kvp in _creators)
            {
                kvp.Value.ApplyChanges(store,dt);
            }

            foreach (var kvp in _users)
            {
                kvp.Value.ApplyChanges(store,dt);
            }
        }

        /// <summary>
        /// Allow for power distribution
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="dt"></param>
        private void RunAtPriority(int priority,float dt, bool essentialOnly = false)
        {
            //Do we have any producers of this priority?
            float creationRequested = 0;

            foreach (var kvp in _creators)
            {
                if (kvp.Value.Priority == priority)
                {
                    // A creator with a negative priority adds nothing here, except at -1 in the
                    // essential-only pass.
                    creationRequested += kvp.Value.MaximumPowerOutputUsableForCoreTasks;
                }
            }

            if (creationRequested > 0)
            {
                //Do we have any users that need this level of power
                float powerNeeded = 0;

                foreach (var kvp in _users)
                {
                    if (essentialOnly && !kvp.Value.Essential)
                        continue;

                    // Users already over-supplied have a negative PowerStillRequired, which lowers
                    // the total.
                    powerNeeded += kvp.Value.PowerStillRequired;
                }

                if (powerNeeded > 0)
                {
                    // give is the share of creator output drawn and get the share of need met; one
                    // of them is always 1. E.g. 10 available and 4 needed gives give 0.4, get 1.
                    float give = Clamping.Clamp01(powerNeeded / creationRequested);
                    float get = Clamping.Clamp01(creationRequested / powerNeeded);

                    //distribute the power
                    foreach (var kvp in _users)
                    {
                        if (essentialOnly && !kvp.Value.Essential)
                            continue;
                        // Every user gets the same fraction of its remaining need, so a shortfall
                        // is shared in proportion to need.
                        kvp.Value.PowerProvided += kvp.Value.PowerStillRequired * get; //possibly less to go round of needs are expendable
                    }

                    foreach (var kvp in _creators)
                    {
                        if (kvp.Value.Priority == priority)
                        {
                            // Demand grows by what was actually drawn, so creators are charged
                            // only for power that reached users.
                            kvp.Value.PowerDemand += kvp.Value.MaximumPowerOutputUsableForCoreTasks * give; //Give what we take
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set up answers for the questions that will be asked
        /// </summary>
        private void ResetReadyForUse()
        {
            foreach (var kvp in _users)
            {
                kvp.Value.PowerProvided = 0;
            }

            foreach (var kvp in _creators)
            {
                kvp.Value.PowerDemand = 0;
                kvp.Value.FractionUsedForBatteryCharge = 0;
            }
        }

        /// <summary>
        /// Run battery charing as we have a free allowance
        /// </summary>
        /// <param name="dt"></param>
        private void RunBatteryCharging(IResourceStore store, float dt)
        {
            for (int p = MaxPriorityThatRuns; p >= 0; p--) //Go down the priority list
            {
                float requested = 0;

                foreach (var kvp in _creators)
                {
                    // Electric creators are excluded from charging whatever their
                    // MaxFractionForBatteryCharge is.
                    if (kvp.Key == CreatorType.Electric)
                        continue;

                    if (kvp.Value.Priority != p)
                        continue;

                    if (kvp.Value.MaxFractionForBatteryCharge > 0)
                    {
                        requested +=  kvp.Value.MaxFractionForBatteryCharge * kvp.Value.MaximumPowerOutputConsideringCombustables;
                    }
                }

                if (requested > 0)
                {
                    //Charge up to be a full as we can
                    var size = store.iEnergy.HeadRoom;
                    
                    // requested is power per second and HeadRoom is energy, so this uses
                    // requested*dt; e.g. headroom 5, requested 10, dt 1 gives 0.5.
                    var give = Clamping.Clamp01(size / (requested * dt));

                    //distribute the power
                    foreach (var kvp in _creators)
                    {
                        if (kvp.Key == CreatorType.Electric)
                            continue;

                        if (kvp.Value.Priority != p)
                            continue;

                        if (kvp.Value.MaxFractionForBatteryCharge > 0)
                        {
                            var batteryChargePower =
                                kvp.Value.MaxFractionForBatteryCharge * kvp.Value.MaximumPowerOutputConsideringCombustables * give;

                            var energy = batteryChargePower;
                            // Overwritten rather than added; a creator has only one priority, so
                            // it is set at most once per tick.
                            kvp.Value.FractionUsedForBatteryCharge = kvp.Value.MaxFractionForBatteryCharge * give;
                            // The energy goes into the store right away, so headroom read at the
                            // next priority level already includes this charge.
                            store.iEnergy.Give(energy * dt);
                            kvp.Value.PowerDemand += batteryChargePower;
                        }
                    }
                }
            }
        }
       

        private Dictionary<CreatorType,PowerCreator> _creators = new Dictionary<CreatorType, PowerCreator>();
        private Dictionary<UserType, IPowerUser> _users = new Dictionary<UserType, IPowerUser>();
        private Dictionary<UserType, ResourceConverterPowerUser> _converterUsers = new Dictionary<UserType, ResourceConverterPowerUser>();
        private Dictionary<PassiveType, PassiveChange> _passives = new Dictionary<PassiveType, PassiveChange>();
    }
}
