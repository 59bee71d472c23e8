/*
 * Keeps a faction's list of favourite designs. AddFavourite appends without any duplicate check
 * and returns the same object it was given. DeepCopy builds a new list in the same order by adding
 * each entry's own DeepCopy.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	[Serializable]
  public class InstanceFactionFavourites
  {
    public List<FavouriteDesign> Favourites { get; set; }

    public InstanceFactionFavourites()
    {
      this.Favourites = new List<FavouriteDesign>();
    }

    public FavouriteDesign AddFavourite(FavouriteDesign fav)
    {
      this.Favourites.Add(fav);
      return fav;
    }

    public InstanceFactionFavourites DeepCopy()
    {
      InstanceFactionFavourites instanceFactionFavourites = new InstanceFactionFavourites();
      this.Favourites.ForEach((Action<FavouriteDesign>) (t => instanceFactionFavourites.AddFavourite(t.DeepCopy())));
      return instanceFactionFavourites;
    }
  }
}
