/*
 * Splits a total power request across power creators, and then splits the power made across users,
 * both by priority. DistributeCreation walks Creators in groups of equal priority. It adds each
 * group's non-fuel output and the fuel output reachable at that priority until the running total
 * covers the request, then sets each creator's output and fuel use. DistributeUsage hands the
 * produced power to Users group by group and scales only the group where it runs out.
 * FindTotalRequest must run before both, because it fills the IdealPower values the usage step
 * reads.
 */
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Power
{
    public class PowerDistribution
    {
        public float DistributeCreation(float request, SortedSet<int> fuelPrioritiesUsed, out float fuelUsage)
        {
            var minPriorityUsed = int.MaxValue;
            var minFuelPriorityUsed = 1;
            var combinedPowerForPriority = 0f;
            var tempMaxPowerForPriority = 0f;
            var maxFuelPowerForPriority = 0f;
            var minFuelPowerForPriority = 0f;
            var i = 0;
            // Groups are consecutive runs of equal Priority, so Creators is expected to run from
            // higher to lower priorities. InvokePowerCreators matches this by giving full output
            // to every priority above the one reached.
            while (i < Creators.Count)
            {
                var p = Creators[i].Priority;
                var idx = FuelEngineOutputLookup.PriorityToArrayIndex(p);
                // The combined total holds every group before the current one; the current group's
                // non-fuel output stays in tempMax until the next group starts.
                combinedPowerForPriority += tempMaxPowerForPriority;
                tempMaxPowerForPriority = 0;
                while (i < Creators.Count)
                {
                    var powerCreator = Creators[i];
                    if (powerCreator.Priority != p)
                    {
                        break;
                    }

                    if (!powerCreator.Type.Equals(PowerCreatorType.Fuel))
                    {
                        tempMaxPowerForPriority += powerCreator.MaxPowerAtPriority(idx, powerCreator.FuelAllocated);
                    }
                    else
                    {
                        minFuelPriorityUsed = p;
                    }

                    minPriorityUsed = p;
                    i++;
                }

                // Fuel output is recomputed only once the lowest fuel priority in use is at or
                // below this group's priority; above that, the earlier fuel figure carries over.
                maxFuelPowerForPriority = fuelPrioritiesUsed.Min > p ? maxFuelPowerForPriority : MaxFuelPowerForPriority(p, fuelPrioritiesUsed);
                if (combinedPowerForPriority + tempMaxPowerForPriority + maxFuelPowerForPriority >= request - 0.0001f)
                {
                    break;
                }

                // This keeps the fuel output that was reachable before the current group, which is
                // the lower bound the final interpolation starts from.
                minFuelPowerForPriority = maxFuelPowerForPriority;
            }

            // On a shortfall, every non-fuel creator reached runs at full and the fuel engines run
            // at their capped maximum rpm. The smaller total available is returned instead of the
            // request.
            if (combinedPowerForPriority + tempMaxPowerForPriority + maxFuelPowerForPriority < request - 0.0001)
            {
                fuelUsage = InvokePowerCreators(minPriorityUsed, 1f);
                fuelUsage += InvokeCappedRpmFuelPowerCreators(minFuelPriorityUsed);
                return combinedPowerForPriority + tempMaxPowerForPriority + maxFuelPowerForPriority;
            }

            var fuelPowerNeeded = maxFuelPowerForPriority - minFuelPowerForPriority;
            var remainsLeft = request - combinedPowerForPriority - minFuelPowerForPriority;
            var total = tempMaxPowerForPriority + fuelPowerNeeded;
            // Example: request 100, earlier groups 60, this group's non-fuel output 30, fuel
            // output 20 before and 50 at this priority. That gives fuelPowerNeeded 30, remainsLeft
            // 20, total 60 and factor 1/3, so non-fuel makes 10 and fuel 20 + 10 = 30, which sums
            // to exactly 100.
            var factor = total == 0 ? 0 : remainsLeft / total;
            var currentFuelPower = minFuelPowerForPriority + fuelPowerNeeded * factor;

            fuelUsage = InvokePowerCreators(minPriorityUsed, factor);
            if (FuelCreators.Count > 0)
            {
                // With no fuel output at all, the fuel engines idle at zero rpm and burn nothing.
                // If this priority adds no fuel output, they run at their capped maximum.
                // Otherwise they are tuned to currentFuelPower.
                if (maxFuelPowerForPriority + minFuelPowerForPriority == 0)
                {
                    fuelUsage += InvokeCappedRpmFuelPowerCreators(minFuelPriorityUsed, true);
                }
                else if (fuelPowerNeeded == 0)
                {
                    fuelUsage += InvokeCappedRpmFuelPowerCreators(minFuelPriorityUsed);
                }
                else
                {
                    fuelUsage += InvokeFuelPowerCreators(minFuelPriorityUsed, currentFuelPower);
                }
            }

            return request;
        }

        private float MaxFuelPowerForPriority(int priority, SortedSet<int> fuelPrioritiesUsed)
        {
            // A priority below 1 is stepped upward until it is in fuelPrioritiesUsed or reaches 1,
            // and only then converted to a lookup index.
            while (priority < 1 && !fuelPrioritiesUsed.Contains(priority))
            {
                priority++;
            }

            var idx = FuelEngineOutputLookup.PriorityToArrayIndex(priority);
            var maxFuelPower = 0f;
            var i = 0;
            // Summing stops at the first fuel creator below the priority, so this also relies on
            // FuelCreators running from the highest priority down.
            while (i < FuelCreators.Count && FuelCreators[i].Priority >= priority)
            {
                maxFuelPower += FuelCreators[i].MaxPowerAtPriority(idx, FuelCreators[i].FuelAllocated);
                i++;
            }

            return maxFuelPower;
        }

        private float InvokePowerCreators(int minPriorityUsed, float maxPowerFraction)
        {
            var fuelUsage = 0f;
            for (var i = 0; i < Creators.Count; i++)
            {
                var c = Creators[i];
                if (c.Type == PowerCreatorType.Fuel)
                {
                    continue;
                }

                // Creators above the priority reached run at full, those at it run at the given
                // fraction and those below make nothing. Fuel use then follows from
                // FuelUsedPerPower.
                if (c.Priority == minPriorityUsed)
                {
                    c.PowerToCreate = c.PotentialMaximumPower * maxPowerFraction;
                }
                else
                {
                    c.PowerToCreate = c.Priority > minPriorityUsed ? c.PotentialMaximumPower : 0f;
                }

                c.FuelUsed = c.PowerToCreate * c.FuelUsedPerPower;
                c.fnCreatePower?.Invoke();
                fuelUsage += c.FuelUsed;
            }

            return fuelUsage;
        }

        private float InvokeCappedRpmFuelPowerCreators(int minFuelPriorityUsed, bool isMininumOutput = false)
        {
            float fuelUsage = 0;
            for (int i = 0; i < FuelCreators.Count; i++)
            {
                FuelPowerCreator c = FuelCreators[i];
                c.RequestMinFuelPrio = minFuelPriorityUsed;
                // RelativeRpm is set to each engine's own MaxRpm, so every engine runs at its cap.
                // In minimum mode, rpm and fuel are both zero.
                c.RelativeRpm = isMininumOutput ? 0 : c.MaxRpm;
                c.FuelUsed = isMininumOutput ? 0 : c.MaxFuelUse * c.RelativeRpm;
                fuelUsage += c.FuelUsed;
                c.fnCreatePower?.Invoke();
            }

            return fuelUsage;
        }

        private float InvokeFuelPowerCreators(int minFuelPriorityUsed, float fuelPowerNeeded)
        {
            float fuelUsage = 0;
            float targetRpm = 1; //% of the minimum engine's max rpm
            float lastFuelPower = 0;

            int arr = FuelEngineOutputLookup.PriorityToArrayIndex(minFuelPriorityUsed);

            // Scans demand levels 1 to 99, summing PowerAtDemand over every fuel engine, until the
            // sum reaches the needed power. If it never does, targetRpm stays at 1.
            for (int i = 1; i < 100; ++i)
            {
                float sum = 0;
                for (int j = 0; j < FuelCreators.Count; ++j)
                {
                    sum += FuelCreators[j].PowerAtDemand(arr, i);
                }

                // For example, a need halfway between the sums at levels 10 and 11 interpolates to
                // about 10.5, which gives a targetRpm of 0.105.
                if (sum >= fuelPowerNeeded)
                {
                    // (Hacky) Interpolating between the two points that bound fuelPowerNeeded.
                    // Basically these fuel engines maximize useful power for the given fuel pressure.
                    // Maximized power is not always linear (power imbalances) so just use average value to get pressure.

                    targetRpm = Mathf.Clamp01(Interp.TwoPoints(lastFuelPower, sum, i - 1, i, fuelPowerNeeded) / 100f);
                    break;
                }

                lastFuelPower = sum;
            }

            for (int i = 0; i < FuelCreators.Count; i++)
            {
                FuelPowerCreator c = FuelCreators[i];
                // Engines above the lowest fuel priority in use run at full, those below stop and
                // those at it take targetRpm. Each result is then capped by the engine's own
                // MaxRpm.
                float rpm = c.Priority > minFuelPriorityUsed ? 1f : (c.Priority < minFuelPriorityUsed ? 0f : targetRpm);
                float mrpm = c.MaxRpm;
                c.RequestMinFuelPrio = minFuelPriorityUsed;
                c.RelativeRpm = rpm > mrpm ? mrpm : rpm;
                c.FuelUsed = c.MaxFuelUse * c.RelativeRpm;
                fuelUsage += c.FuelUsed;
                c.fnCreatePower?.Invoke();
            }

            return fuelUsage;
        }

        public SortedList<IPowerCreator> Creators         { get; } = new SortedList<IPowerCreator>();
        public SortedList<IPowerRequestRecurring> Users   { get; } = new SortedList<IPowerRequestRecurring>();
        public SortedList<FuelPowerCreator> FuelCreators  { get; } = new SortedList<FuelPowerCreator>();

        //Take the Power!
        public void DistributeUsage(float available)
        {
            var index = 0;

            // Handing out stops once 0.0001 or less remains, and the users not yet reached fall to
            // the zeroing loop below.
            while (index < Users.Count && available > 0.0001f)
            {
                var low = index;
                var priority = Users[low].Priority;

                var total = 0f;
                while (index < Users.Count)
                {
                    if (Users[index].Priority != priority)
                    {
                        break;
                    }

                    total += Users[index].IdealPower;
                    index++;
                }

                // Example: with 50 available, a first group wanting 30 gets all of it, leaving 20.
                // A next group wanting 40 gets factor 0.5, so each user receives half its ideal,
                // and the loop ends after that group.
                var factor = 1f;
                if (total > available)
                {
                    factor = available / total;
                }

                for (var i = low; i < index; i++)
                {
                    var u = Users[i];
                    u.PowerAllocated = u.IdealPower * factor;
                    u.PowerUsed = u.PowerAllocated;
                    u.fnUseAllocatedPower?.Invoke(u);
                    available -= u.PowerUsed;
                }

                //If we didn't use all that was avaialble then stop
                if (!factor.Equals(1f))
                {
                    break;
                }
            }

            //Finish off all the others
            for (var i = index; i < Users.Count; i++)
            {
                var u = Users[i];
                u.PowerAllocated = 0f;
                u.PowerUsed = 0f;
                u.fnUseAllocatedPower?.Invoke(u);
            }
        }

        public float FindTotalRequest(ITimeStep dt)
        {
            var request = 0f;
            for (var i = 0; i < Users.Count; i++)
            {
                var u = Users[i];
                // Users that are no longer alive are skipped and add nothing to the request.
                if(!u.User.IsAlive)
                {
                    continue;
                }
                
                
                u.DeltaTime = dt.DeltaTime;
                // The request level restarts at 1 each step, and the optional callback may lower
                // it before IdealPower is derived from it. A second callback may then override
                // IdealPower directly.
                u.InitialRequestLevel = 1f;
                u.fnSetRequestLevel?.Invoke(u);

                u.IdealPower = u.InitialRequestLevel * u.PowerUsePerFixedStep;
                u.fnCalculateIdealPowerUse?.Invoke(u);

                request += u.IdealPower;
            }

            return request;
        }

        public void CleanUp()
        {
            Users.Clear();
            Creators.Clear();
        }
    }
    
    
    /// <summary>
    /// Holds the power left after the last step and the maximum that all creators could give.
    /// ToString shows only Power, formatted culture-invariant.
    /// </summary>
    public struct AllPower
    {
        public float Power;
        public float MaxPower;

        public override string ToString()
        {
            return Power.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
