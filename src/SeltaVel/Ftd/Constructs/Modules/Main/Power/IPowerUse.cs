/*
 * Splits power management into a full interface and a restricted one. The restricted side adds and
 * removes recurring power users and exposes current power, maximum power, creators and fuel
 * creators as sorted lists. The full side adds the users list and the fraction of requested power
 * that was provided.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Power
{
    public interface IPowerUse : IPowerUseRestricted, IFullModuleInterface
    {
        float GetFractionOfRequestedPowerProvided();

        Core.Collections.SortedList<IPowerRequestRecurring> Users { get; }
    }

    public interface IPowerUseRestricted : IRestrictedModuleInterface
    {
        void AddRecurringPowerUser(IPowerRequestRecurring user);

        void RemoveRecurringPowerUser(IPowerRequestRecurring user);

        float Power { get; }

        float MaxPower { get; }

        float GetEngineScore();

        float GetPowerFraction();

        /// <summary>
        /// Returns one value and reports the total power through the out parameter.
        /// </summary>
        float GetWeightedFuelEngineFuelUsePerPowerAndMaxPower(out float totalPower);

        Core.Collections.SortedList<IPowerCreator> Creators { get; }

        Core.Collections.SortedList<FuelPowerCreator> FuelCreators { get; }

        float RtgVolume { get; set; }
    }
}
