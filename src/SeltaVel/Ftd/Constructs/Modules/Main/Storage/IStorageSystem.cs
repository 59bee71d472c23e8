/*
 * Declares a storage system that wraps a capacity cap and answers takes and availability checks
 * with a StoresAvailability result.
 */
namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
    public interface IStorageSystem
    {
        IStorageAccessCap Cap { get; }

        StoresAvailability TakeIfPossible(float amount, bool doTheTake = true);

        float TakeAsMuchAsWeCanAndReturnWhatWeTook(float amount, out float stillNeeded, out StoresAvailability limitingFactor);

        void GiveBack(float cost);

        StoresAvailability IsThereAccessibleStorageAtAll();

        float CheckQuantity();

        float TheMaterialLevel();

        float TheMaterialCapacity();
    }

    /// <summary>
    /// Keeps two failure reasons apart from Yes, so callers can tell missing material from missing
    /// access.
    /// </summary>
    public enum StoresAvailability
    {
        NotEnoughMaterial,
        NotEnoughAccess,
        Yes
    }
}
