/*
 * Keeps the player's favourite designs in a profile file, along with the bar categories built from
 * them. Every add, remove or clear calls Categories.AssignFavourites so the categories stay in
 * step with the list. Preview images are refreshed when a matching faction design or blueprint is
 * photographed again, and are fetched for each new favourite except during unit tests.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.PlayerProfiles.BuildingBarStuff;

namespace SeltaVel.PlayerProfiles;

public class MFavourites_Ftd : ProfileModule<MFavourites_Ftd.InternalData>
{
    public enumBlueprintType SelectedType
    {
        get => Internal.SelectedType;
        set => Internal.SelectedType = value;
    }

    public List<FavouriteDesign> Favourites
    {
        get => Internal.Favourites;
        set => Internal.Favourites = value;
    }

    public BarCategories Categories { get; set; } = new();

    public void NewImageTakenOfFactionDesign(FactionObjectId id)
    {
        foreach (FavouriteDesign favouriteDesign in Favourites)
        {
            if (favouriteDesign.FileSource == FavouriteDesignFileSource.BuiltIn &&
                favouriteDesign.FactionDesignId == id)
            {
                favouriteDesign.TryToAcquirePreviewImage(true);
            }
        }
    }

    public void NewImageTakenOfBlueprint(string blueprintName)
    {
        foreach (FavouriteDesign favouriteDesign in Favourites)
        {
            if ((favouriteDesign.FileSource == FavouriteDesignFileSource.User ||
                 favouriteDesign.FileSource == FavouriteDesignFileSource.BuiltIn) &&
                favouriteDesign.BlueprintName == blueprintName)
            {
                favouriteDesign.TryToAcquirePreviewImage(true);
            }
        }
    }

    public void AddFavourite(FavouriteDesign newFav)
    {
        // A favourite counts as a duplicate when both FileSource and FileLocationInfo match, and
        // duplicates are ignored, so adding the same file twice leaves one entry.
        var favouriteDesign = Favourites.FirstOrDefault(t =>
            t.FileSource == newFav.FileSource && t.FileLocationInfo == newFav.FileLocationInfo);
        if (favouriteDesign != null)
        {
            return;
        }

        Favourites.Add(newFav);
        Categories.AssignFavourites();
        if (!Get.IsUnitTesting)
        {
            newFav.TryToAcquirePreviewImage(false);
        }
    }

    public void RemovePlayerFavourite(string cleanPath)
    {
        // Only user-sourced favourites can be removed here. A path that matches nothing is
        // ignored.
        var favouriteDesign = Favourites.FirstOrDefault(t =>
            t.FileSource == FavouriteDesignFileSource.User && t.FileLocationInfo == cleanPath);
        if (favouriteDesign == null)
        {
            return;
        }

        Favourites.Remove(favouriteDesign);
        Categories.AssignFavourites();
    }

    public void Clear()
    {
        Favourites.Clear();
        Categories.AssignFavourites();
    }

    /// <summary>
    /// Only logs the missing files; their entries stay in the list.
    /// </summary>
    private void CheckFilesAllExist()
    {
        var count = Favourites.Count;
        for (var i = 0; i < count; i++)
        {
            var fav = Favourites[i];
            if (!fav.CalcFileFoundStatus())
            {
                AdvLogger.LogInfo(fav.AbrevName + " no longer exists");
            }
        }
    }

    public bool CheckIfDesignIsFavourited(string fileName)
    {
        var count = Favourites.Count;
        for (var i = 0; i < count; i++)
        {
            var favouriteDesign = Favourites[i];
            // Matches only favourites whose source is Player, not User or BuiltIn ones.
            if (favouriteDesign.FileSource == FavouriteDesignFileSource.Player &&
                favouriteDesign.FileLocationInfo == fileName)
            {
                return true;
            }
        }

        return false;
    }

    public override void PostLoad(LoadStatus loadStatus)
    {
        // The file check runs only when the status is Created.
        if (loadStatus == LoadStatus.Created)
        {
            CheckFilesAllExist();
        }
    }

    public override ModuleType ModuleType => ModuleType.Temp;

    protected override string FilenameAndExtension => "profile.buildingbar";

    public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.FavouritedDesigns;

    /// <summary>
    /// Holds the saved state. The SelectedType and Favourites properties read and write straight
    /// through to it.
    /// </summary>
    public class InternalData
    {
        public enumBlueprintType SelectedType { get; set; } = enumBlueprintType.WeaponAi;

        public List<FavouriteDesign> Favourites { get; set; } = new();
    }
}
