/*
 * Resource containers add their footprint of array positions to a shared access capacity while
 * they are part of the construct, and take it back when lost. Status checks turn the remaining
 * capacity fraction into an error or a warning.
 */
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Common.StatusChecking;

public abstract class ProcessedResourceContainer : ResourceContainer
{
    public static ILocFile _locFile = Loc.GetFile("Resources_ProcessedResourceContainer");

    protected abstract IStorageAccessCap Cap { get; }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            // The return keeps the add and remove branches exclusive.
            Cap.AddCapacity(item.SizeInfo.ArrayPositionsUsed);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            Cap.RemoveCapacity(item.SizeInfo.ArrayPositionsUsed);
        }
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        // Example: a fraction of 0.04 gives an error, 0.2 gives a warning, and 0.31 gives nothing.
        if (Cap.CapacityFraction < 0.05)
        {
            updater.FlagError(this, _locFile.Format("Error_AccessCapacity", "Access capacity for {0} is exhausted- build more of this type of block", Cap.Name));
        }
        else if (Cap.CapacityFraction <= 0.3)
        {
            updater.FlagWarning(this, _locFile.Format("Warning_AccessCapacity", "Access capacity for {0} is running low- build more of this type of block", Cap.Name));
        }
    }
}
