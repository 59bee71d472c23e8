/*
 * Describes one favourite vehicle design on the building bar and the edits a player can make to
 * it. A favourite points either at a built-in faction design by id or at a player blueprint by
 * path. CalcFileFoundStatus, GetBlueprintFile and TryToAcquirePreviewImage each branch on
 * FileSource, so FileSource, FactionDesignId and FileLocationInfo have to agree; SetFactionDesign
 * and SetPlayerBlueprint switch all three together. The resource cost is loaded on a second thread
 * and cached, and GetTooltip combines that cost with the text and the preview. FavouriteEditor
 * acts on a shared favourite and rebuilds the bar categories after a removal.
 */
using System;
using System.IO;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using static SeltaVel.FromTheDepths.Game.LazyLoader;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Headers = SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	[Serializable]
	public class FavouriteDesign
	{
		public static ILocFile _locFile = Loc.GetFile("PlayerProfiles_BuildingBarStuff_FavouriteDesign");
		[NonSerialized, Newtonsoft.Json.JsonIgnore]
		public Texture2D PreviewImage = null;

		/// <summary>
		/// The preview texture reference is shared with the copy. The cached resource cost,
		/// TempResourceCost and ImageFound are not carried over, so the copy recomputes cost and
		/// image state itself.
		/// </summary>
		public FavouriteDesign DeepCopy()
		{
			return new FavouriteDesign() { AbrevName = AbrevName,
											OneLiner = OneLiner,
											FullDescription = FullDescription,
											FileLocationInfo = FileLocationInfo,
											FileSource = FileSource,
											FactionDesignId = FactionDesignId,
											BlueprintName = BlueprintName,
											FileFound = FileFound,
											PreviewImage = PreviewImage,
											Type = Type,
											Usage = Usage,
											UnlockTime = UnlockTime
			};
		}

		[Newtonsoft.Json.JsonIgnore]public bool ImageFound { get; private set; }

		/// <summary>
		/// Player blueprints take their image from player intel by blueprint name. Other sources
		/// prefer a faction screenshot for the design id and fall back to player intel by name. The
		/// image is scaled to the bar's configured resolution.
		/// </summary>
		public void TryToAcquirePreviewImage(bool force)
		{
			Vector2 res = FavouritesBar.Get().ImageResolution;
			Texture2D preview = null;
			bool imageFound;

			if (FileSource == FavouriteDesignFileSource.Player)
			{
				preview = ScreenshotTaker.Instance.GetPlayerIntel(BlueprintName, out imageFound);
			}
			else
			{
				//check to see if the designer has taken a screen shot
				if (ScreenshotTaker.Instance.HasFactionIntel(FactionDesignId))
				{
					preview = ScreenshotTaker.Instance.GetFactionIntel(FactionDesignId, out imageFound);
				}
				else
				{
					preview = ScreenshotTaker.Instance.GetPlayerIntel(BlueprintName, out imageFound);
				}
			}
			
			// The non-short-circuit | means force=true replaces PreviewImage even when no image
			// came back, clearing it to null. Any exception from the scaling call is swallowed so
			// that the assignment still happens.
			if (preview != null | force)
			{
				try
				{
					TextureScale.Point(preview, (int)res.x, (int)res.y);
				}
				catch{ /*Ignored*/}

				PreviewImage = preview;
			}

			// ImageFound is updated on every call, even when PreviewImage is left unchanged.
			ImageFound = imageFound;
		}

		public string AbrevName { get; set; }
		public string OneLiner { get; set; }
		public string FullDescription { get; set; }
		public string FileLocationInfo { get; set; }
		public FavouriteDesignFileSource FileSource { get; set; }
		public FactionObjectId FactionDesignId { get; set; }
		public string BlueprintName { get; set; }
		public FactionDesignFileFoundState FileFound { get; set; }
		/// <summary>
		/// -1 keeps the favourite unlocked from the start of the game.
		/// </summary>
		public float UnlockTime { get; set; } = -1f;
		/// <summary>
		/// This becomes true as soon as a load has started, before the background cost is filled
		/// in.
		/// </summary>
		public bool HasResourceCostCalculated => _resourceCosts != null;

		[Newtonsoft.Json.JsonIgnore]public ResourcePacket TempResourceCost { get; set; } = null;

		private ResourcePacket _resourceCosts = null;

		public FavouriteDesign(string blueprintName, FavouriteDesignFileSource source, string locationInfo, enumBlueprintType type)
		{
			BlueprintName = blueprintName;
			AbrevName = blueprintName;
			OneLiner =  _locFile.Get("String_OneLineDescription", "One line description");
			FullDescription =  _locFile.Get("String_FullDescription", "Full description");
			FileLocationInfo = locationInfo;
			FileSource = source;
			Type = type;
			Usage = enumBlueprintUsage.Attack;
			// NoLinkage marks that the favourite is tied to no faction design.
			FactionDesignId = FactionObjectId.NoLinkage;
		}

		public FavouriteDesign()
		{
			BlueprintName = "";
			AbrevName = "";
			OneLiner = _locFile.Get("String_OneLineDescription", "One line description");
			FullDescription = _locFile.Get("String_FullDescription", "Full description");
			FileLocationInfo = "";
			FileSource = FavouriteDesignFileSource.BuiltIn;
			Type = enumBlueprintType.Weapon;
			Usage = enumBlueprintUsage.Attack;
			FactionDesignId = FactionObjectId.NoLinkage;
		}

		public void SetFactionDesign(FactionObjectId id)
		{
			FactionDesignId = id;
			FileLocationInfo = "";
			FileSource = FavouriteDesignFileSource.BuiltIn;
			//now copy all the info from the blueprint
			var fac = WorldSpecificationFactionDesigns.GetDesignOfFaction(FactionDesignId);
			BlueprintName = new FileInfo(fac.Filename).Name;
			AbrevName = fac.Name;
			Type = fac.BlueprintType;
			// Unchecked forces the next AssignFavourites call to re-resolve the file.
			FileFound = FactionDesignFileFoundState.Unchecked;
		}

		public void SetPlayerBlueprint(string path)
		{
			FileSource = FavouriteDesignFileSource.Player;
			FactionDesignId = FactionObjectId.NoLinkage;
			FileLocationInfo = path;
			BlueprintName = new FileInfo(path).Name;
			PreviewImage = null;
			FileFound = FactionDesignFileFoundState.Unchecked;
			// Dropping the cached cost makes CalcResourceCost reload it for the new blueprint.
			_resourceCosts = null;
		}

		public enumBlueprintType Type { get; set; }
		public enumBlueprintUsage Usage { get; set; }

		/// <summary>
		/// A built-in favourite is found when its faction design still exists; a player favourite
		/// is found when a constructable with its stored name exists. Any other source returns the
		/// stored state unchanged.
		/// </summary>
		public bool CalcFileFoundStatus()
		{
			if (FileSource == FavouriteDesignFileSource.BuiltIn)
			{
				FileFound = (WorldSpecificationFactionDesigns.GetDesignOfFaction(FactionDesignId) != null
					? FactionDesignFileFoundState.Found
					: FactionDesignFileFoundState.NotFound);
			}
			else if (FileSource == FavouriteDesignFileSource.Player)
			{
				FileFound = (CLoad.DoesConstructableExist_Name(FileLocationInfo)
					? FactionDesignFileFoundState.Found
					: FactionDesignFileFoundState.NotFound);
			}
			return FileFound == FactionDesignFileFoundState.Found;
		}

		/// <summary>
		/// The first call for a found file starts a background load and returns a fresh empty
		/// packet at once. When the load finishes, the main thread replaces the cached field with
		/// the computed cost, so later calls see the real value. A missing file or a file that was
		/// never found yields a zero packet that is not cached, so the next call tries again.
		/// </summary>
		public ResourcePacket CalcResourceCost()
		{
			if (_resourceCosts != null)
			{
				return _resourceCosts;
			}
			if (FileFound == FactionDesignFileFoundState.Found)
			{
				// allow404 is false so that a missing file gives null here instead of the
				// placeholder blueprint.
				var bpFile = GetBlueprintFile(false);
				if (bpFile != null)
				{
					//Load the file in a background thread
					_resourceCosts = new ResourcePacket();
					SeltaVel.Core.Threading.SecondThread.Instance.SecondThreadThenDispatch(
						//load the blueprint on the second thread
						() => bpFile.Load(true),
						//then set the cost on the main thread
						(BP) => _resourceCosts = BP.CalculateResourceCost(ValueQueryType.SubsAndDrones));
					
					return _resourceCosts;
				}
			}
			return new ResourcePacket(0f);
		}

		/// <summary>
		/// With allow404 set, a null or missing file is replaced by the built-in "404.blueprint",
		/// so callers always get some file to open.
		/// </summary>
		public BlueprintFile GetBlueprintFile(bool allow404 = true)
		{
			BlueprintFile bpFile = null;
			if (FileSource == FavouriteDesignFileSource.BuiltIn)
			{
				var design = WorldSpecificationFactionDesigns.GetDesignOfFaction(FactionDesignId);
				if (design != null)
					bpFile = design.GetBlueprintFile(allow404);
			}
			else if (FileSource == FavouriteDesignFileSource.Player)
			{
				// FileLocationInfo holds the path without an extension, so ".blueprint" is
				// appended here.
				bpFile = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(FileLocationInfo + ".blueprint", false);
			}

			if (allow404 && (bpFile == null || !bpFile.Exists))
			{
				bpFile = GameFolders.GetBuiltInBlueprintFolder().GetFile("404.blueprint", false);
			}

			return bpFile;
		}

		public string GetDescriptor()
		{
			return $"{AbrevName} ({(Usage == enumBlueprintUsage.Attack ? "" : Usage.ToString())} {Type.ToString()})";
		}

		public IToolTip GetTooltip()
		{
			var ret = new ProTip();
			ret.Add(Position.Header, _locFile.Get("Tip_LeftClickToBuild", "<<Left click to build>> this vehicle. When pressed it will spawn this vehicle a few meters above ground / water at the center of your field of vision."));

			// The edit hint is left out when build-bar rules are InstanceOnly.
			if (InstanceSpecification.i.Header.CommonSettings.BuildBarRules != Headers.BuildBarRules.InstanceOnly)
			{
				ret.Add(Position.Header, _locFile.Get("Tip_RightClickToEdit","<<Right click to edit>>"));
			}

			// Building the tooltip calls CalcResourceCost, so the first hover can start the cost
			// load and show an empty packet until it completes.
			var text = $"<color=cyan>{AbrevName}</color>\n\n<b>{OneLiner}</b>\n\n{FullDescription}\n\n{CalcResourceCost().ToString()}";
			ret.Add(Position.Header, text);
			// The image is shown only when the last lookup reported it found and a texture was
			// actually kept.
			if (ImageFound)
			{
				if (PreviewImage != null)
				{
					ret.Add(new ProTipSegment_Texture(PreviewImage), Position.Content);
				}
			}
			return ret;
		}
	}

	public class FavouriteEditor
	{
		public static ILocFile _locFile = Loc.GetFile("PlayerProfiles_BuildingBarStuff_FavouriteEditor");
		public readonly FavouriteDesign Favourite;
		private readonly FavouritesBarGui _favouritesBar;

		public FavouriteEditor(FavouriteDesign focus, FavouritesBarGui favouritesBar)
		{
			Favourite = focus;
			_favouritesBar = favouritesBar;
		}

		/// <summary>
		/// The favourite is taken out of the profile list and the player's faction list alike, then
		/// the categories are rebuilt so the bar no longer shows it.
		/// </summary>
		public void Remove()
		{
			var moduleFav = ProfileManager.Instance.GetModule<MFavourites_Ftd>();

			moduleFav.Favourites.Remove(Favourite);
			if (GAME_STATE.MyTeam.FactionInst().Favourites.Favourites.Contains(Favourite))
			{
				GAME_STATE.MyTeam.FactionInst().Favourites.Favourites.Remove(Favourite);
			}
			moduleFav.Categories.AssignFavourites();
		}

		public void SetDefault()
		{
			var mPersistance = ProfileManager.Instance.GetModule<MPersistence>();
			mPersistance.DesignerDefaultConstructableName = Favourite.BlueprintName;
			// Only local-type profile modules are saved.
			ProfileManager.Instance.Save(t => t.ModuleType == ModuleType.Local);
		}

		public void Remap()
		{
			GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_DesignSelect", "Design select"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetPlayerBlueprintFolderOnly()), (s, b) =>
			{
				// The selected path is applied only when the popup reports a confirmed choice.
				if (b)
				{
					Favourite.SetPlayerBlueprint(s);
				}
			}));
		}

		public void UiClosed()
		{
			// The bar rebuilds on its next refresh rather than right away.
			_favouritesBar.NeedsRefresh = true;
		}
	}
}
