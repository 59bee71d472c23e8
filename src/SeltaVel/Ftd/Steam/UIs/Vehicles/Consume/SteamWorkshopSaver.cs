/*
 * Turns raw workshop bytes into a blueprint, either as an in-memory model or as a file saved at a
 * given path. Both methods first write the bytes with ES2.SaveRaw to a temp file. They then probe
 * that file for the C0I tag. If the tag is found, the legacy ES2 loader converts it to a
 * Blueprint; otherwise it is loaded as a current BlueprintFile and passed through
 * BlueprintChecker. GetSubmission reports which branch succeeded through Status and the out model,
 * while WriteSubmissionToDisk re-saves the blueprint in the current format and returns whether
 * either branch worked.
 */
namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume
{
    using Assets.Scripts.Persistence;
    using System;
    using System.IO;
    using UnityEngine;
    using SeltaVel.Core;
    using SeltaVel.Core.FilesAndFolders;
    using SeltaVel.Core.Logger;

    public class SteamWorkshopSaver
    {
		/// <summary>
		/// Outcome of GetSubmission; with CouldNotSave, TooOldToLoad or NewFileBroken the out model
		/// stays null.
		/// </summary>
		public enum Status
		{
			TooOldToLoad,
			NewFileBroken,
			OldFileLoaded,
			NewFileLoaded,
			CouldNotSave
		}

		public static global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status GetSubmission(byte[] data, string name, out BlueprintFileModel model)
		{
			// Assigned first so every early return leaves the caller with a null model.
			model = null;

			Constants.Get.PermanentPaths.FreshenWorkshopTempDir();

			string workshopTempFileName = Constants.Get.PermanentPaths.WorkshopTempDir().Append("temp.blueprint").ToString();
			ES2.SaveRaw(data, workshopTempFileName);

			// The existence check is the only test of the write; nothing from SaveRaw itself is
			// inspected.
			if (!File.Exists(workshopTempFileName))
			{
				AdvLogger.LogError("Error saving the file to disk at " + workshopTempFileName + ". Cannot proceed. Developers emailed.");
				return global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status.CouldNotSave;
			}

			bool isOldFormat = false;

			// A throw from the tag probe is swallowed and counts as "not old format", so the data
			// falls through to the current-format loader.
			try
			{
				isOldFormat = ES2.Exists(workshopTempFileName + "?tag=C0I");
			}
			catch(Exception)
			{
			}

			if (isOldFormat)
			{
				//  We have an OLD preXML constructable here.
				Blueprint blueprint = null;

				// A failure here returns TooOldToLoad at once; the current-format loader is never
				// tried for tagged data.
				try
				{
					blueprint = Es2LoadCode.LoadConstructableToBlueprintObject(workshopTempFileName);
				}
				catch (Exception ex)
				{
					AdvLogger.LogException("Caught error trying to load an (very) old format blueprint file (pre-json). It's unlikely that this will ever load again. Try subscribing to more recent workshop submissions. ", ex);
					return global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status.TooOldToLoad;
				}

				model = BlueprintFileModelHelp.GenerateBlueprintFileModel(blueprint, name);
				return global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status.OldFileLoaded;
			}

			// Any exception from loading, checking or building the model lands in the catch below
			// and yields NewFileBroken with model still null.
			try
			{
				BlueprintFile bpf = new BlueprintFile(new FilesystemFileSource(workshopTempFileName));
				Blueprint blueprint = bpf.Load();
				BlueprintChecker.Check(blueprint);

				model = BlueprintFileModelHelp.GenerateBlueprintFileModel(blueprint, name);
				return global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status.NewFileLoaded;
			}
			catch(Exception ex)
			{
				AdvLogger.LogException("Caught error trying to load file as a json blueprint. Let the developers know about this workshop entry and we can try and fix it.", ex);
			}

			return global::SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.SteamWorkshopSaver.Status.NewFileBroken;
		}

		/// <summary>
		/// Creates the target directory first so the later Save has somewhere to write. Unlike
		/// GetSubmission, the temp file here lives in the profile constructs directory. Returns
		/// true only when one branch saved to the target path.
		/// </summary>
		public static bool WriteSubmissionToDisk(string fullPathFileNameAndExtension, byte[] data)
		{
			FileInfo fileInfo;
			fileInfo = new FileInfo(fullPathFileNameAndExtension);

            string directory;
            directory = fileInfo.Directory.FullName;

            if (!Directory.Exists(directory))
			{
				Debug.Log("Directory created " + directory);
				Directory.CreateDirectory(directory);
			}

			string workshopTempFileName;
			workshopTempFileName = Constants.Get.ProfilePaths.ConstructsDir().Append("tempWorkshopFile.temp").ToString();

			ES2.SaveRaw(data, workshopTempFileName);

			// Exceptions in the legacy branch are swallowed, so a failed conversion still gets a
			// try with the current loader.
			try
			{
				// First type an OLD preXML constructable: 

				if (ES2.Exists(workshopTempFileName + "?tag=C0I"))
				{
					Blueprint oldBlueprint = Es2LoadCode.LoadConstructableToBlueprintObject(workshopTempFileName);
					BlueprintFile toFile = new BlueprintFile(new FilesystemFileSource(fullPathFileNameAndExtension));

					toFile.Save(oldBlueprint);

					Debug.Log("Workshop item was in the wrong format, saving in the correct format");
					ES2.Delete(workshopTempFileName);
					return true;
				}
			}
			catch
			{
			}

			try
			{
				// Then try for the new type (note that the old type is a subset of this one, hence first)
				BlueprintFile bpf = new BlueprintFile(new FilesystemFileSource(workshopTempFileName));

				// If the temp file is not present, the method skips to cleanup and returns false.
				if (bpf.Exists)
				{
					Blueprint blueprint = bpf.Load();
					BlueprintChecker.Check(blueprint);

					BlueprintFile toFile = new BlueprintFile(new FilesystemFileSource(fullPathFileNameAndExtension));
					toFile.Save(blueprint);

					Debug.Log("Workshop item was in the correct format, saving");
					ES2.Delete(workshopTempFileName);
					return true;
				}
			}
			catch
			{
			}
			// Reached only when neither branch saved anything; the temp file is deleted before
			// reporting failure.
			ES2.Delete(workshopTempFileName);
			return false;
        }
    }
}
