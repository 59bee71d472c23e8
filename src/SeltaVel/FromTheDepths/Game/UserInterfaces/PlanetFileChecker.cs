/*
 * Inspects a planet folder or file. SetFolderPath loads only the planet header, the existence
 * checks report which parts of the planet are present, and GetDownloadedPlanet loads the remaining
 * parts on demand. The existence checks fall back to false, and ImagePath to "NA", when no header
 * is loaded. Blueprints are looked for in a Blueprints subfolder and copied into the profile's
 * constructs directory under a given guid. GetDownloadedPlanet, InstallBlueprints and
 * InstallPlanet all use the header or folder path, so one of the SetFolderPath overloads has to
 * run first.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Planets;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class PlanetFileChecker : BaseFileChecker
	{
		public PlanetFile MatchingPlanetFile;
		public PlanetFile OutOfDatePlanetFile;
		public Planet PlanetAndHeader { get; private set; }
		public override void SetFolderPath(string folderPath)
		{
			this.FolderPath = folderPath;
			// Only the first planet file found in the folder is used; if there is none, the header
			// is set to null.
			PlanetFile planetFile = new PlanetFolder(new FilesystemFolderSource(this.FolderPath, false), false).GetFiles().FirstOrDefault<PlanetFile>();
			if (planetFile != null)
			{
				this.PlanetAndHeader = planetFile.LoadPlanetWithHeader();
				return;
			}
			this.PlanetAndHeader = null;
		}
		public void SetFolderPath(PlanetFile file)
		{
			// A null file makes the folder path null too, through the null-conditional call.
			this.FolderPath = file?.TempGetFileFolder();
			if (file != null)
			{
				this.PlanetAndHeader = file.LoadPlanetWithHeader();
				return;
			}
			this.PlanetAndHeader = null;
			Debug.Log("The planet should not be null");
		}
		public override string ImagePath
		{
			get
			{
				return (this.PlanetAndHeader == null) ? "NA" : this.PlanetAndHeader.File.PreviewFilePath;
			}
		}
		public bool FactionFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.FactionExists;
			}
		}
		public bool WorldFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.WorldExists;
			}
		}
		public bool DesignerFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.DesignerExists;
			}
		}
		public bool MissionFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.MissionExists;
			}
		}
		public bool MultiplayerFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.MultiplayerExists;
			}
		}
		public bool CampaignFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.CampaignExists;
			}
		}
		public bool HeaderFileExists
		{
			get
			{
				return this.PlanetAndHeader != null && this.PlanetAndHeader.File.Exists;
			}
		}
		public string BlueprintInstallDirectory
		{
			get
			{
				string folderPath = this.FolderPath;
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				// A folder path of Planets/Ocean gives Planets/Ocean, then the platform separator,
				// then Blueprints.
				return folderPath + directorySeparatorChar.ToString() + "Blueprints";
			}
		}
		public bool HasBlueprintsToInstall
		{
			get
			{
				return Directory.Exists(this.BlueprintInstallDirectory);
			}
		}
		public Planet GetDownloadedPlanet()
		{
			// Each Load call fills one part of the same Planet object that holds the header, and
			// that object is returned once it is complete.
			this.PlanetAndHeader.Factions = this.PlanetAndHeader.File.LoadFaction();
			this.PlanetAndHeader.World = this.PlanetAndHeader.File.LoadWorld();
			this.PlanetAndHeader.Missions = this.PlanetAndHeader.File.LoadMission();
			this.PlanetAndHeader.MultiplayerMaps = this.PlanetAndHeader.File.LoadMultiplayer();
			this.PlanetAndHeader.Designers = this.PlanetAndHeader.File.LoadDesigner();
			this.PlanetAndHeader.Campaigns = this.PlanetAndHeader.File.LoadCampaign();
			return this.PlanetAndHeader;
		}
		public void InstallBlueprints(string guid)
		{
			StringBuilder stringBuilder = Core.Constants.Get.ProfilePaths.ConstructsDir();
			string value = guid;
			char directorySeparatorChar = Path.DirectorySeparatorChar;
			// The target is the constructs directory with the guid and a trailing separator
			// appended.
			string targetDirectory = stringBuilder.Append(value + directorySeparatorChar.ToString()).ToString();
			CopyDir.Copy(this.BlueprintInstallDirectory, targetDirectory);
		}
		public void InstallPlanet(PlanetFile file)
		{
			this.PlanetAndHeader.File.CopyTo(file);
		}
	}
}
