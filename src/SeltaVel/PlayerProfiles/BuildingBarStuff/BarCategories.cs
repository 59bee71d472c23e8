/*
 * Groups favourite designs into one bar category per blueprint type and usage pair, so a building
 * bar can show them in sections. The constructor builds the full grid of categories once.
 * AssignFavourites then empties every category and refills it from two sources: the profile's
 * favourites, used only under full build-bar rules, and the player's faction favourites, used
 * always. It keeps only favourites whose file resolves and whose unlock time has passed.
 * LoadImages only visits favourites already placed in categories, so it belongs after an
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using LogOptions = SeltaVel.Core.Logger.LogOptions;
using Headers = SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	public class BarCategories
	{
		public List<BarCategory> Categories { get; set; }

		public BarCategories()
		{
			Categories = new List<BarCategory>();
			// 15 types by 6 usages gives 90 categories; the casts take the enum values 0–14 and
			// 0–5 to be meaningful.
			for (int i = 0; i < 15; i++)
			{
				enumBlueprintType type = (enumBlueprintType)i;
				for (int j = 0; j < 6; j++)
				{
					enumBlueprintUsage usage = (enumBlueprintUsage)j;
					Categories.Add(new BarCategory(type, usage));
				}
			}
		}

		public void AssignFavourites()
		{
			// Clearing first makes each call a full rebuild rather than an append onto the
			// previous assignment.
			Categories.ForEach(t => t.Favs.Clear());
			if (InstanceSpecification.i.Header.CommonSettings.BuildBarRules == Headers.BuildBarRules.Full)
			{
				var favouriteModule = ProfileManager.Instance.GetModule<MFavourites_Ftd>();
				foreach (var fav in favouriteModule.Favourites)
				{
					// A cached Found state skips the lookup; otherwise CalcFileFoundStatus
					// re-resolves the file and stores the new state on the favourite.
					if (fav.FileFound == FactionDesignFileFoundState.Found || fav.CalcFileFoundStatus())
					{
						// With the default UnlockTime of -1, a favourite counts as unlocked at any
						// game time of -1 or above.
						if (InstanceSpecification.i.Progression.GameTime >= fav.UnlockTime)
						{
							// A favourite whose type/usage pair matches no category is dropped
							// without notice.
							var category = Categories.FirstOrDefault(t => t.Type == fav.Type && t.Usage == fav.Usage);
							category?.Favs.Add(fav);
						}
					}
				}
			}
			foreach (var fav in InstanceSpecification.i.Factions.GetFaction(GAME_STATE.MyTeam).Favourites.Favourites)
			{
				if (fav.FileFound == FactionDesignFileFoundState.Found || fav.CalcFileFoundStatus())
				{
					if (InstanceSpecification.i.Progression.GameTime >= fav.UnlockTime)
					{
						var category = Categories.FirstOrDefault(t => t.Type == fav.Type && t.Usage == fav.Usage);
						category?.Favs.Add(fav);
					}
				}
			}
		}

		public void LoadImages()
		{
			Categories.ForEach(t => t.Favs.ForEach(tt => tt.TryToAcquirePreviewImage(false)));
		}
	}

	public class BarCategory
	{
		public bool Open { get; set; }
		public enumBlueprintType Type { get; set; }
		public enumBlueprintUsage Usage { get; set; }
		/// <summary>
		/// Favs is not written to JSON; its contents come only from AssignFavourites at runtime.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public List<FavouriteDesign> Favs = new List<FavouriteDesign>();

		public BarCategory(enumBlueprintType type, enumBlueprintUsage usage)
		{
			Type = type;
			Usage = usage;
			Open = true;
		}

		public string GetName()
		{
			// An Attack usage contributes an empty string, so Attack with Weapon yields " Weapon",
			// with a leading space.
			return $"{(Usage == enumBlueprintUsage.Attack ? "" : Usage.ToString())} {Type.ToString()}";
		}

	}
}
