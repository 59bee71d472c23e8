using SeltaVel.Core.Help;
using SeltaVel.ResourceGatherer;
using UnityEngine;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    /// <summary>
    /// An engine that turns a resource into power at Efficiency units of power per unit of
    /// resource.
    /// </summary>
    public class PowerCreator
    {
        public enumResourceType ResourceType { get; set; } = enumResourceType.material;

        public float Efficiency { get; set; } = 1f;

        public int Priority { get; set; } = 0;

        public float PowerDemand { get; set; } = 0f;

        public float MaximumPowerOutput { get; set; }

        public float MaximumPowerOutputConsideringCombustables { get; set; }
        
        public float FractionUsedForBatteryCharge { get; set; } = 0f;

        public float MaxFractionForBatteryCharge { get; set; } = 0f;

        /// <summary>
        /// E.g. if maximum power is 100 (or will be limited to that by combustables) and the demnd is 50, this produces 0.5
        /// note that PowerDemand will become limited to MaximumPowerOutput during the simulation and so in reality the fraction
        /// is the energy usage: so if energy demand is 20 and maximum is 20 the fraction is 1, even if the original request was for 50. 
        /// </summary>
        public float FractionUsed => MaximumPowerOutput == 0f ? 0f : PowerDemand/ MaximumPowerOutput;

        /// <summary>
        /// Power left for other tasks after the battery share, given fuel limits.
        /// </summary>
        public float MaximumPowerOutputUsableForCoreTasks => this.MaximumPowerOutputConsideringCombustables * (1f - FractionUsedForBatteryCharge);

        public void ApplyChanges(IResourceStore store, float dt)
        {
            if (PowerDemand > 0f)
            {
                IResourcePacket resourceObject = store.GetResourceObject(ResourceType);
                // Fuel burnt this step is demand over efficiency times dt, taking only what is
                // there.
                resourceObject.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(PowerDemand / this.Efficiency * dt);
            }
        }

        public void ScalePowerByAvailabilityOfCombustables(IResourceStore store, float dt)
        {
            if (MaximumPowerOutput > 0f && Efficiency > 0f)
            {
                IResourcePacket resourceObject = store.GetResourceObject(ResourceType);
                float fuelRequired = MaximumPowerOutput / Efficiency;
                // Fraction of full output the stored fuel can support this step, 0..1. Example: 5
                // fuel, dt 1, needing 10 per second gives 0.5.
                float fuelDesiredMaximumRate = Clamping.Clamp01(resourceObject.fQuantity / dt / fuelRequired);

                MaximumPowerOutputConsideringCombustables = MaximumPowerOutput * fuelDesiredMaximumRate;
            }
            else
            {
                MaximumPowerOutputConsideringCombustables = 0f;
            }
        }

        public void CleanUp()
        {
        }
    }
}
