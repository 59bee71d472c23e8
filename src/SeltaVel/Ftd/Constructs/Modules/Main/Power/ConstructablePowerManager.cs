/*
 * Runs the construct's power step on the thread pool as a task in the propulsion physics sequence.
 * Each Perform grants energy from RTG volume, recomputes every creator's maximum power and asks
 * PowerDistribution for the total user request. Creators then produce power, users share it, the
 * fuel burned is drawn from storage and a new AllPower snapshot is published. Power, MaxPower and
 * GetPowerFraction read that snapshot through a SafeValue, so they report the last finished step.
 * LinkUpExternallyPriorToBlocksInitialising registers the task and the sound callback, and the
 * destruction cleanup removes both.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Sequencing;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Modding;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Power
{
    [ConstructModuleAttribute(typeof (IPowerUse), typeof (IPowerUseRestricted))]
    public class ConstructablePowerManager : MainConstructModule, IPowerUse, IPowerUseRestricted, IThreadTask
    {
        public PowerDistribution Distribution { get; private set; }
        /// <summary>
        /// These three pass straight through to Distribution, so they fail with a null reference
        /// once the serialisation cleanup has cleared it.
        /// </summary>
        public SortedList<IPowerRequestRecurring> Users => Distribution.Users;
        public SortedList<IPowerCreator> Creators       => Distribution.Creators;
        public SortedList<FuelPowerCreator> FuelCreators => Distribution.FuelCreators;

        private SafeValue<AllPower> _allPowerThreadSafe = new SafeValue<AllPower>();

        public float Power    => _allPowerThreadSafe.Value.Power;
        public float MaxPower => _allPowerThreadSafe.Value.MaxPower;

        public float GetPowerFraction()
        {
            AllPower allPower = _allPowerThreadSafe.Value;
            // Checking that MaxPower is above zero gives 0 instead of NaN or infinity when no
            // creator can produce anything.
            return allPower.MaxPower > 0 ? allPower.Power / allPower.MaxPower : 0;
        }

        void IPowerUseRestricted.AddRecurringPowerUser(IPowerRequestRecurring newUser)
        {
            if (newUser != null)
            {
                Users.Add(newUser);
            }
            else
            {
                AdvLogger.LogError("Null power user assigned");
            }
        }

        void IPowerUseRestricted.RemoveRecurringPowerUser(IPowerRequestRecurring toRemove)
        {
            Users.Remove(toRemove);
        }

        public static float _baseEnergyPerVolumeOfRtgPerSecond = 15f;

        public float RtgVolume { get; set; } = 0;

        public float GetEngineScore()
        {
            // For example, a MaxPower of 500 gives a score of 50.
            return MaxPower / 10f;
        }

        #region IThreadTask

        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;

        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;

        #endregion

        public ConstructablePowerManager(MainConstruct C) : base(C)
        {
            Distribution = new PowerDistribution();
        }

        public override void LinkUpExternallyPriorToBlocksInitialising()
        {
            SequentialTaskStore.AddTask(_construct.AiPropulsionPhysicsSequence, PhysicsSequenceTasks.PowerManager, this);
            _construct.Scheduler.RegisterForFixedUpdate(FixedUpdateRunSounds);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.Destruction)
            {
                SequentialTaskStore.RemoveTask(_construct.AiPropulsionPhysicsSequence, this);
                                _construct.Scheduler.UnregisterForFixedUpdate(FixedUpdateRunSounds);
            }
            else if (phase == CleanUpPhase.Serialisation)
            {
                Distribution.CleanUp();
                Distribution = null;
            }
        }

        private AllPower CalculateMaximumPower(AllPower allPower)
        {
            allPower.MaxPower = 0f;
            // Stored fuel is split evenly across every creator, fuel-based or not: 300 fuel over 3
            // creators gives 100 each. The Max with 1 keeps an empty list from dividing by zero.
            float FuelPerEngine = _construct.StorageRestricted.Fuel.CheckQuantity() / UnityEngine.Mathf.Max(1f, Creators.Count);
            foreach (IPowerCreator engine in Creators)
            {
                engine.FuelAllocated = FuelPerEngine;

                // A creator flagged to skip the callback keeps its previous PotentialMaximumPower
                // and still adds it to the total.
                if (!engine.SkipMaxPowerCallback)
                {
                    engine.PotentialMaximumPower = 0;
                    engine.fnEstimateMaximumPowerOutput(engine);
                }
                allPower.MaxPower += engine.PotentialMaximumPower;
            }
            allPower.Power = allPower.MaxPower;

            return allPower;
        }

        [ExtraThread("Called on the thread pool- this class is the job to keep things simple.")]
        public void Perform(ITimeStep dt)
        {
            // RTG energy scales with both volume and step length: a volume of 2 over a 0.02 s step
            // gives 15 × 0.02 × 2 = 0.6.
            _construct.GetForce().Energy.Give(_baseEnergyPerVolumeOfRtgPerSecond * dt.DeltaTime * RtgVolume);
            // AllPower is a struct, so this works on a copy that is written back only at the end
            // of the step, and readers never see a half-updated value.
            AllPower allPower = _allPowerThreadSafe.Value;
            allPower = CalculateMaximumPower(allPower);

            float request = Distribution.FindTotalRequest(dt);

            // With MaxPower 0 a positive request gives 0; with no request all of it is provided,
            // which gives 1.
            powerDecreaseFactor = request > 0 ? UnityEngine.Mathf.Clamp01(allPower.MaxPower / request) : 1f;
            float usedPower = Distribution.DistributeCreation(request, _construct.NodeSetsRestricted.FuelEngineNodes.PrioritiesUsed, out float fuelUsage);
            // DistributeCreation returns the full request unless the request is more than all
            // priority groups together can give. In that case it returns that smaller total, and
            // Power here drops to the unused remainder.
            allPower.Power = allPower.MaxPower - usedPower;
            Distribution.DistributeUsage(usedPower);

            float fuelUsed = _construct.StorageRestricted.Fuel.TakeAsMuchAsWeCanAndReturnWhatWeTook(
                fuelUsage * dt.DeltaTime, out float fuelUtilisedPercentage, out StoresAvailability availability);

            _construct.Controls.RunFixedUpdate(dt.GetSectorTimeStep(new TimeAdjuster(true)));

            _allPowerThreadSafe.SetNewValue(allPower);
        }

        private void FixedUpdateRunSounds(ITimeStep obj)
        {
            // Sounds run on the fixed update and use the fraction of the request that the most
            // recent Perform stored.
            _construct.Thrusters.SoundEffects(_construct.PartPhysics.iVelocities.VelocityVector, GetFractionOfRequestedPowerProvided());
        }

        public float GetFractionOfRequestedPowerProvided()
        {
            return powerDecreaseFactor;
        }

        private float powerDecreaseFactor;

        public float GetWeightedFuelEngineFuelUsePerPowerAndMaxPower(out float totalPower)
        {
            totalPower = 0f;
            float sumFuelPressureUsed = 0f;
            float weightedFuelUsePerPower;
            foreach (IPowerCreator c in Creators)
            {
                if(c.Type == PowerCreatorType.Fuel && c.PotentialMaximumPower > 0)
                {
                    totalPower += c.PotentialMaximumPower;
                    sumFuelPressureUsed += c.MaxFuelUse * c.MaxRpm;
                }
            }

            // Only fuel creators with positive potential power count. For two such engines, each
            // with potential 100, MaxFuelUse 2 and MaxRpm 1, this gives (2 + 2) / 200 = 0.02. The
            // 0.0001 floor returns 0 when there are none.
            weightedFuelUsePerPower = sumFuelPressureUsed / UnityEngine.Mathf.Max(0.0001f, totalPower);

            return weightedFuelUsePerPower;
        }
    }
}
