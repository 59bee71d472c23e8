/*
 * Declares a capped store of materials that can be taken from and given back to, with capacity
 * that can be added, grown or removed, plus read access to the capacity, its fraction and a
 * description.
 */
namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
    public interface IStorageAccessCap
    {
        float MaxCapacity { get; }

        bool TakeIfPossible(float amountInMats, bool doTheTake = true);

        void AddCapacity(float capacityUnits);

        /// <summary>
        /// Returns the amount taken and reports the remainder through stillNeeded.
        /// </summary>
        float TakeAsMuchAsWeCanAndReturnWhatWeTook(float amountInMats, out float stillNeeded);

        void GiveBack(float costinMaterials);

        void GrowCapacity(float dt);

        void RemoveCapacity(float capacityUnits);

        float CapacityFraction { get; }

        string Name { get; }

        string Describe();

        float Capacity { get; }
    }
}
