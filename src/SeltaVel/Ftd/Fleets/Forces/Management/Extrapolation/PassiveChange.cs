using System;
using UnityEngine;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    /// <summary>
    /// K reports the fraction of the requested change that could not happen without a spent type,
    /// and the fraction achieved with one.
    /// </summary>
    public class PassiveChange : AbstractPassive
    {
        public enumResourceType ResourceTypeCreated { get; set; }

        public float CreatedPerSecond { get; set; }

        public float ProductionEfficiency { get; set; } = 1;

        public enumResourceType ResourceTypeSpent { get; set; }

        public float K { get; set; } = 0f;

        public Action<float> Destination = null;

        public override void RunPassive(IResourceStore store, float dt)
        {
            // Nothing requested is treated as fully satisfied.
            if (CreatedPerSecond == 0f)
            {
                K = 1f;
            }
            else if (ResourceTypeSpent == enumResourceType.none)
            {
                if (CreatedPerSecond > 0f)
                {
                    float act = store.GetResourceObject(ResourceTypeCreated).Give(CreatedPerSecond * dt);
                    // Give returns an amount here; K is 1 minus that over the request.
                    K = 1f - act / (CreatedPerSecond * dt);
                }
                else if (CreatedPerSecond < 0f)
                {
                    // A negative rate consumes the resource; K falls with what was still needed.
                    float need = store.GetResourceObject(ResourceTypeCreated).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(-CreatedPerSecond*dt);
                    K = 1f - need / (-CreatedPerSecond * dt);
                }
            }
            else
            {
                if (CreatedPerSecond > 0f)
                {
                    // change min value for production of a battery. In doing so ensure that as much of the resource is used as is available.
                    // Need to catch the case where the battery is on destination (a fixed power source for fuel?)
                    float initial = CreatedPerSecond * dt;
                    // With a Destination the output bypasses the store, so store headroom does not
                    // limit it.
                    float roomForProduction = Destination == null
                        ? store.GetResourceObject(this.ResourceTypeCreated).HeadRoom
                        : 100000000f;
                    float quantityOfComponentUsed = store.GetResourceObject(ResourceTypeSpent).fQuantity;

                    // our initial value is our power demand, we are limited by energy created, AND we can be limited by fuel availability
                    initial = Mathf.Min(initial, roomForProduction);
                    // Output is capped by store room and by what the available input can make.
                    initial = Mathf.Min(initial, quantityOfComponentUsed * ProductionEfficiency);
                    // now we can calculate how much will be produced and then used 

                    K = (initial) / (CreatedPerSecond * dt);

                    // Input taken is output divided by efficiency; an efficiency of 0 divides by
                    // zero.
                    float willBeUsed = initial / ProductionEfficiency;

                    if (Destination == null)
                    {
                        store.GetResourceObject(ResourceTypeCreated).Give(initial);
                    }
                    else
                    {
                        Destination?.Invoke(initial);
                    }

                    store.GetResourceObject(ResourceTypeSpent).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(willBeUsed);
                }
                else if (CreatedPerSecond < 0f)
                {
                    // Spending input to make a negative amount is not allowed.
                    throw new Exception("When creating with a spending type the CreatedPerSecond should be >= 0");
                }
            }
        }

        public void CleanUp()
        {
        }
    }
}
