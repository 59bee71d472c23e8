/*
 * Copies a planet's faction design blueprints into the workshop temp Blueprints folder, all inside
 * the constructor. It first reloads the planet's factions from its file, then checks each design
 * by its file source. Designs from the player folder are copied only when autoConvertLocalFiles is
 * set; they are also copied into a planet-specific constructs folder and re-marked as transferred
 * with the planet. Designs already transferred with the planet are read from that folder and
 * copied to the workshop only. A design whose file is missing gets an error popup and is skipped.
 * The faction data is saved back once at the end, only if at least one design was converted.
 */
using System.IO;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Constants;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;

public class LocalFileSender
{
	public LocalFileSender(Planet planet, bool autoConvertLocalFiles)
	{
		if (planet == null)
		{
			// A null planet leaves the object doing nothing.
			return;
		}
		bool factionsChanged = false;
		// Replaces the in-memory factions with those loaded from the planet file, so conversions
		// apply to, and are saved from, the file's data.
		planet.Factions = planet.File.LoadFaction();
		foreach (FactionSpecificationFaction factionSpecificationFaction in planet.Factions.Factions)
		{
			foreach (WorldSpecificationFactionDesign worldSpecificationFactionDesign in factionSpecificationFaction.Designs.Designs)
			{
				// With autoConvertLocalFiles false, player-folder designs also fail the else-if
				// below and are not copied; designs with any other source are always ignored.
				if (worldSpecificationFactionDesign.FileSource == FactionDesignFileSource.PlayerFolder && autoConvertLocalFiles)
				{
					string filename = worldSpecificationFactionDesign.Filename;
					BlueprintFile blueprintFile = worldSpecificationFactionDesign.GetBlueprintFile(false);
					if (!blueprintFile.Exists)
					{
						GuiPopUp.Instance.Add(new PopupError(_locFile.Get("Popup_DesignNot", "Design not sent"), 
							_locFile.Format("Popup_DesignNot_Tip", "{0} (marker as 'player folder') does not have a valid file so could not be sent", worldSpecificationFactionDesign.Name)));
					}
					else
					{
						string sourcePath = blueprintFile.TempGetFilePath();
						// For filename "Ship" the target is
						// WorkshopTempDir/Blueprints/Ship.blueprint; the folder is created first
						// and any existing file is overwritten.
						string workshopPath = Get.ProfilePaths.WorkshopTempDir().Append(string.Format("Blueprints{0}{1}.blueprint", Path.DirectorySeparatorChar, filename)).ToString();
						Directory.CreateDirectory(Path.GetDirectoryName(workshopPath));
						File.Copy(sourcePath, workshopPath, true);
						// Changing the source here means the design goes through the transferred
						// branch in later runs, reading from the planet folder written next.
						worldSpecificationFactionDesign.FileSource = FactionDesignFileSource.TransferedWithPlanet;
						Debug.Log("Copied from " + sourcePath + " to " + workshopPath);
						// For planet identifier "P" and filename "Ship" this is
						// ConstructsDir/P/Ship.blueprint, so the planet's own copy matches the
						// changed source.
						string planetPath = Get.ProfilePaths.ConstructsDir().Append(string.Format("{0}{1}{2}.blueprint", planet.File.Header.PlanetIdentifier, Path.DirectorySeparatorChar, filename)).ToString();
						Directory.CreateDirectory(Path.GetDirectoryName(planetPath));
						File.Copy(sourcePath, planetPath, true);
						Debug.Log("Copied from " + sourcePath + " to " + planetPath + " to keep the planet file consistent");
						// Marks that the faction data differs from the file and must be saved
						// after the loop.
						factionsChanged = true;
						GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_Local", "<i>Local</i> to <i>Transfered With Planet</i>"), 
							_locFile.Format("Popup_Local_Tip", "Design <color=cyan>{0}</color> moved from <color=cyan>{1}</color> to <color=cyan>{2}</color> and Planet Factions file Source updated to reflect this.", worldSpecificationFactionDesign.Name, sourcePath, planetPath)));
					}
				}
				else if (worldSpecificationFactionDesign.FileSource == FactionDesignFileSource.TransferedWithPlanet)
				{
					string transferedFilename = worldSpecificationFactionDesign.Filename;
					// Looks up the design as PlanetIdentifier/filename.blueprint in the player
					// blueprint folder, the same relative location the conversion branch writes
					// to.
					BlueprintFile file = Assets.Scripts.Persistence.GameFolders.GetPlayerBlueprintFolder().GetFile(planet.File.Header.PlanetIdentifier + "/" + transferedFilename + ".blueprint", false);
					if (!file.Exists)
					{
						GuiPopUp.Instance.Add(new PopupError(_locFile.Get("Popup_DesignNotSent", "Design not sent"), 
							_locFile.Format("Popup_DesignNotSent_Tip", "{0} marked as 'transferred with planet') does not have a valid file so could not be sent", worldSpecificationFactionDesign.Name)));
					}
					else
					{
						string transferedSourcePath = file.TempGetFilePath();
						string transferedWorkshopPath = Get.ProfilePaths.WorkshopTempDir().Append(string.Format("Blueprints{0}{1}.blueprint", Path.DirectorySeparatorChar, transferedFilename)).ToString();
						Directory.CreateDirectory(Path.GetDirectoryName(transferedWorkshopPath));
						File.Copy(transferedSourcePath, transferedWorkshopPath, true);
						Debug.Log("Copied from " + transferedSourcePath + " to " + transferedWorkshopPath);
					}
				}
			}
		}
		// Saving happens once, after every design has been handled.
		if (factionsChanged)
		{
			planet.File._factionSource.SaveData(planet.Factions);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("SteamClient_PlanetWorkshop_LocalFileSender");
}
