/*
 * Handles a planet stored as a header file plus sibling files that share its path without
 * extension: one file each for world, factions, campaign, pathfinding, missions, designer and
 * multiplayer. Every file is read and written through IFileSource with Newtonsoft.Json settings.
 * Saving a Planet takes over its header, rebinds planet.File to this object, writes every part,
 * then writes instance persistence into the player profile folder, keyed by PlanetIdentifier. Each
 * part loads on demand and falls back to a fresh empty object when its file is missing. Save-slot
 * and current game-state paths, copying and deleting of the whole file set also live here.
 */
using System;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Distances;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Localisation;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets;
using SeltaVel.FromTheDepths.Planets;

namespace Assets.Scripts.Persistence
{
    public sealed class PlanetFile : BaseFile
    {
        /// <summary>
        /// Localisation file that supplies the text for the missing-world and missing-designer
        /// error messages.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("Persistence_PlanetFile");

        /// <summary>
        /// Sibling sources are fixed in the constructor, so a PlanetFile always points at the same
        /// set of paths for its lifetime.
        /// </summary>
        private readonly IFileSource _worldSource, _campaignSource, _pathfindingDataSource, _missionSource, _designerSource,_multiplayerSource;
        public readonly IFileSource _factionSource;
        /// <summary>
        /// Header is filled by the constructor when the header file exists, lazily by
        /// LoadPlanetWithHeader, or replaced in Save(Planet). The slot and persistence path
        /// builders dereference Header.PlanetIdentifier, so they need it set first.
        /// </summary>
        public PlanetHeader Header { get; set; }

        /// <summary>
        /// These checks let CopyTo skip parts that were never written.
        /// </summary>
        public bool WorldExists { get { return _worldSource.Exists; } }
        public bool FactionExists { get { return _factionSource.Exists; } }
        public bool CampaignExists { get { return _campaignSource.Exists; } }
        public bool PathfindingDataExists { get { return _pathfindingDataSource.Exists; } }
        public bool MissionExists { get { return _missionSource.Exists; } }
        public bool DesignerExists { get { return _designerSource.Exists; } }
        public bool MultiplayerExists { get { return _multiplayerSource.Exists; } }

        public PlanetFile(IFileSource source) : base(source)
        {
            
            // For example, with PathWithoutExtension "Worlds/Alpha" the parts are
            // Worlds/Alpha.world, Worlds/Alpha.faction, Worlds/Alpha.pathfinding.zip and so on.
            _worldSource = new FilesystemFileSource(PathWithoutExtension + ".world");
            _factionSource = new FilesystemFileSource(PathWithoutExtension + ".faction");
            _campaignSource = new FilesystemFileSource(PathWithoutExtension + ".campaign");
            _pathfindingDataSource = new FilesystemFileSource(PathWithoutExtension + ".pathfinding.zip", true);
            _missionSource = new FilesystemFileSource(PathWithoutExtension + ".mission");
            _designerSource = new FilesystemFileSource(PathWithoutExtension + ".designer");
            _multiplayerSource = new FilesystemFileSource(PathWithoutExtension + ".multiplayer");

            // For a header file that does not exist yet, as when creating a new planet, Name and
            // Header are left unset here.
            if (_fileSource.Exists)
            {
                // The file name is split on dots and, when there is more than one segment, NotLast
                // is applied before rejoining. Given "My.World.planet", that yields "My.World",
                // while a dotless name stays whole.
                var nameParts = _fileSource.FileName.Split('.').ToArray();
                if (nameParts.Length != 1)
                    nameParts = nameParts.NotLast().ToArray();
                Name = string.Join(".", nameParts);
                Header = _fileSource.LoadData<PlanetHeader>(Newtonsoft.Json.PreserveReferencesHandling.None);
            }
         
        }

        /// <summary>
        /// Persists a whole Planet under this file's paths. When newVersion is true, the header
        /// gets a fresh version identifier before writing.
        /// </summary>
        public void Save(Planet planet, bool newVersion = true)
        {
            // The header must be read from the planet's current file before planet.File is
            // reassigned; swapping the two lines would read this object's own Header instead.
            Header = planet.File.Header;
            planet.File = this;

            if (newVersion)
            {
                Header.GenerateNewVersionIdentifier();
            }

            // Campaigns go to the .campaign file, Missions to .mission, Designers to .designer and
            // MultiplayerMaps to .multiplayer. Pathfinding distances come from the world.
            Save(Header, planet.World, planet.Factions, planet.Campaigns, planet.Missions, planet.Designers, planet.MultiplayerMaps, planet.InstancePersistenceStorage, planet.World.Distances);
        }


        private void Save(PlanetHeader header, WorldSpecification world, FactionSpecifications faction, InstanceSpecifications instance, InstanceSpecifications storymission, InstanceSpecifications designer, InstanceSpecifications multiplayer, InstancePersistenceStorage persistence, WorldSpecificationDistances pathfindingdata)
        {
            // Every part is written, whether or not its file existed before, so existing files are
            // overwritten with the passed objects.
            _fileSource.SaveData(header, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _worldSource.SaveData(world, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _factionSource.SaveData(faction, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _campaignSource.SaveData(instance, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _pathfindingDataSource.SaveData(pathfindingdata, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _missionSource.SaveData(storymission, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _designerSource.SaveData(designer, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            _multiplayerSource.SaveData(multiplayer, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            // Persistence goes to the profile folder, not next to the planet, and is skipped
            // without a valid profile.
            Save(persistence);
        }
        public void Save(InstancePersistenceStorage persistence)
        {
            // GetPersistenceFile returns null without a valid profile, so this check keeps
            // SaveData from being called on null.
            if (SeltaVel.PlayerProfiles.ProfileManager.Instance.ProfileValid())
            {
                var fileToSaveTo = GetPersistenceFile();
                fileToSaveTo.SaveData(persistence, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None);
            }
        }

        /// <summary>
        /// Builds "&lt;profile root&gt;Planet Instance
        /// Config/&lt;PlanetIdentifier&gt;.persistence". It returns null when no valid profile
        /// exists.
        /// </summary>
        private FilesystemFileSource GetPersistenceFile()
        {
            if (SeltaVel.PlayerProfiles.ProfileManager.Instance.ProfileValid())
            {
                var persistenceFolder =
                    SeltaVel.Core.Constants.Get.ProfilePaths.ProfileRootDir().Append("Planet Instance Config/").ToString();
                // The folder is created on demand so the later SaveData has a directory to write
                // into.
                if (!System.IO.Directory.Exists(persistenceFolder)) System.IO.Directory.CreateDirectory(persistenceFolder);
                return new FilesystemFileSource(persistenceFolder + Header.PlanetIdentifier + ".persistence");
            }
            return null;
        }

        /// <summary>
        /// Returns a Planet carrying only this file. Its world, factions and other parts are
        /// fetched separately through the Load methods.
        /// </summary>
        public Planet LoadPlanetWithHeader()
        {
            if (Header == null)
            {
                Header = _fileSource.LoadData<PlanetHeader>(Newtonsoft.Json.PreserveReferencesHandling.None);
            }
            var ret = new Planet { File = this };
            return ret;
        }
        public WorldSpecification LoadWorld()
        {
            if (_worldSource.Exists)
                return _worldSource.LoadData<WorldSpecification>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            // A missing world file is reported only while in game, then replaced by a freshly
            // initialised world. Saving afterwards writes that empty world to disk.
            if (SeltaVel.Core.Constants.Get.IsInGame)
            {
                AdvLogger.LogError(
                    _locFile.Format("Error_NotLoadWorldFile_Tip",
                        "Checked for file ({0}) containing world specification but found none. Creating an empty world specification object. Saving the planet at this point may overwrite any world instances you do have.",
                        _worldSource.FilePath), LogOptions.MessageInChat|LogOptions.OnlyLogOncePerSession|LogOptions.MessageOnScreen);
            }
            var wspecs = new WorldSpecification();
            wspecs.FirstCreationInitiate();
            return wspecs;
        }
        public FactionSpecifications LoadFaction()
        {
            if (_factionSource.Exists)
                return _factionSource.LoadData<FactionSpecifications>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            // Missing factions fall back silently to an empty specification.
            return new FactionSpecifications();
        }
        public InstanceSpecifications LoadCampaign()
        {
            if (_campaignSource.Exists)
                return _campaignSource.LoadData<InstanceSpecifications>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            return new InstanceSpecifications(InstanceType.Campaign);
        }

        public System.Threading.Tasks.Task<WorldSpecificationDistances> LoadPathfindingData()
        {
            // The task is created and then started at once with Task.Start on the current task
            // scheduler. Callers read the result, or any exception LoadData throws, through the
            // returned task.
            var task = new System.Threading.Tasks.Task<WorldSpecificationDistances>(() =>
            {
                if (_pathfindingDataSource.Exists)
                    return _pathfindingDataSource.LoadData<WorldSpecificationDistances>(Newtonsoft.Json
                        .PreserveReferencesHandling
                        .None);
                return new WorldSpecificationDistances();
            });
            task.Start();
            return task;
        }

        public InstanceSpecifications LoadMultiplayer()
        {
            if (_multiplayerSource.Exists)
                return _multiplayerSource.LoadData<InstanceSpecifications>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            return new InstanceSpecifications(InstanceType.Multiplayer);
        }

        public InstancePersistenceStorage LoadInstancePersistence()
        {
            // Without a valid profile this is null. A missing file, no profile and a null load
            // result all fall back to empty storage.
            var fileToSaveTo = GetPersistenceFile();
            if (fileToSaveTo != null && fileToSaveTo.Exists)
            {
                var loadedData = fileToSaveTo.LoadData<InstancePersistenceStorage>(Newtonsoft.Json.PreserveReferencesHandling.None);
                return loadedData ?? new InstancePersistenceStorage();
            }
            return new InstancePersistenceStorage();
        }
        public InstanceSpecifications LoadMission()
        {
            if (_missionSource.Exists)
                return _missionSource.LoadData<InstanceSpecifications>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            return new InstanceSpecifications(InstanceType.Mission);
        }
        public InstanceSpecifications LoadDesigner()
        {
            if (_designerSource.Exists)
                return _designerSource.LoadData<InstanceSpecifications>(Newtonsoft.Json.PreserveReferencesHandling.None);
            
            // As with the world, a missing designer file is reported only in game, and the empty
            // replacement would overwrite designer instances if the planet were saved.
            if (SeltaVel.Core.Constants.Get.IsInGame)
            {
                AdvLogger.LogError(
                    _locFile.Format("Error_NotLoadDesignerPlanetSpecifications_Tip",
                        "Checked for file ({0}) containing Designer specifications but found none. Creating an empty designer specification object. Saving the planet at this point may overwrite any designer instances you do have.",
                        _designerSource.FilePath), LogOptions.MessageInChat | LogOptions.OnlyLogOncePerSession | LogOptions.MessageOnScreen);
            }
            return new InstanceSpecifications(InstanceType.Designer);
        }

        /// <summary>
        /// Gets the state.state file from the save slot i
        /// </summary>
        /// <param name="i">The save slot, starting at 0</param>
        /// <param name="type">The type of save, Space Programme or Adventure Mode</param>
        public IFileSource GetSaveSlotStateFileSource_State(int i, SaveFileType type)
        {
            // Example: base "Saves/", identifier "P1", slot 2 gives "Saves/P1/2/state.state"; any
            // type other than Campaign uses the adventure base.
            return new FilesystemFileSource(string.Format("{0}{1}/{2}/state.state", type == SaveFileType.Campaign ? SeltaVel.Core.Constants.Get.ProfilePaths.SavesBaseDir().ToString() : SeltaVel.Core.Constants.Get.ProfilePaths.AdventureModeSavesBaseDir().ToString(), Header.PlanetIdentifier, i));
        }

        /// <summary>
        /// Gets the ai.state file from the save slot i
        /// </summary>
        /// <param name="i">The save slot, starting at 0</param>
        /// <param name="type">The type of save, Space Programme or Adventure Mode</param>
        public IFileSource GetSaveSlotStateFileSource_Ai(int i, SaveFileType type)
        {
            // Same layout as the state.state slot path, ending in ai.state.
            return new FilesystemFileSource(string.Format("{0}{1}/{2}/ai.state", type == SaveFileType.Campaign ? SeltaVel.Core.Constants.Get.ProfilePaths.SavesBaseDir().ToString() : SeltaVel.Core.Constants.Get.ProfilePaths.AdventureModeSavesBaseDir().ToString(), Header.PlanetIdentifier, i));
        }

        /// <summary>
        /// Gets the state.state file from the current savegame folder
        /// </summary>
        public IFileSource GetGameStateFileSource_State()
        {
            // The current game-state folder is shared rather than per planet or slot, so this path
            // does not depend on Header.
            return new FilesystemFileSource(string.Format("{0}/state.state", SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString()));
        }

        /// <summary>
        /// Gets the ai.state file from the save current savegame folder
        /// </summary>
        public IFileSource GetGameStateFileSource_Ai()
        {
            return new FilesystemFileSource(string.Format("{0}/ai.state", SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString()));
        }

        /// <summary>
        /// Gets the designs.state file from the current savegame folder
        /// </summary>
        public IFileSource GetGameStateFileSource_Header(HeaderType headerType)
        {
            // OldEs2DesignDotState maps to designs.state and NewJsonHeaderDotState to
            // header.state. Any other value throws ArgumentOutOfRangeException.
            switch (headerType)
            {
                case HeaderType.OldEs2DesignDotState:
                    return new FilesystemFileSource(string.Format("{0}/designs.state", SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString()));
                case HeaderType.NewJsonHeaderDotState:
                    return new FilesystemFileSource(string.Format("{0}/header.state", SeltaVel.Core.Constants.Get.ProfilePaths.GamestateDir().ToString()));
                default:
                    throw new ArgumentOutOfRangeException("headerType", headerType, null);
            }
        }

        /// <summary>
        /// Gets the designs.state file from save slot I
        /// </summary>
        /// <param name="i">The save slot, starting at 0</param>
        /// <param name="type">The type of save, Space Programme or Adventure Mode</param>
        public IFileSource GetSaveSlotStateFileSource_Header(int i, SaveFileType type, HeaderType headerType)
        {
            // Same header file choice as GetGameStateFileSource_Header, but inside the numbered
            // slot folder under this planet's identifier.
            switch (headerType)
            {
                case HeaderType.OldEs2DesignDotState:
                    return new FilesystemFileSource(string.Format("{0}{1}/{2}/designs.state", type == SaveFileType.Campaign ? SeltaVel.Core.Constants.Get.ProfilePaths.SavesBaseDir().ToString() : SeltaVel.Core.Constants.Get.ProfilePaths.AdventureModeSavesBaseDir().ToString(), Header.PlanetIdentifier, i));
                case HeaderType.NewJsonHeaderDotState:
                    return new FilesystemFileSource(string.Format("{0}{1}/{2}/header.state", type == SaveFileType.Campaign ? SeltaVel.Core.Constants.Get.ProfilePaths.SavesBaseDir().ToString() : SeltaVel.Core.Constants.Get.ProfilePaths.AdventureModeSavesBaseDir().ToString(), Header.PlanetIdentifier, i));
                default:
                    throw new ArgumentOutOfRangeException("headerType", headerType, null);
            }
        }

        public System.IO.DirectoryInfo GetSaveSlotFolder(int i, SaveFileType type)
        {
            // The path ends in a slash, for example "<saves base>P1/2/". Campaign selects the
            // campaign saves base and every other type selects the adventure base.
            return new System.IO.DirectoryInfo(string.Format("{0}{1}/{2}/", type == SaveFileType.Campaign ? SeltaVel.Core.Constants.Get.ProfilePaths.SavesBaseDir().ToString() : SeltaVel.Core.Constants.Get.ProfilePaths.AdventureModeSavesBaseDir().ToString(), Header.PlanetIdentifier, i));
        }

        public SeltaVel.Ftd.Planets.Instances.InstanceSpecification LoadGameState()
        {
            // Reads the single instance specification from state.state in the current game-state
            // folder.
            return GetGameStateFileSource_State().LoadData<InstanceSpecification>(Newtonsoft.Json.PreserveReferencesHandling.None);
        }

        public override void Delete()
        {
            // The base class handles the header file, and each sibling part is then deleted in
            // turn.
            base.Delete();
            _factionSource.Delete();
            _missionSource.Delete();
            _worldSource.Delete();
            _campaignSource.Delete();
            _pathfindingDataSource.Delete();
            _designerSource.Delete();
            _multiplayerSource.Delete();
        }
        public void CopyTo(PlanetFolder folder)
        {
            // The target folder creates a PlanetFile with the same file name, and all existing
            // parts are then copied onto that file's paths.
            PlanetFile newF = folder.CreateFile(FileName);
            CopyTo(newF);

        }
        public void CopyTo(string folderPath)
        {
            // folderPath is joined by plain concatenation, so it must end with a separator;
            // "Backup/" plus "Alpha.world" gives "Backup/Alpha.world". Existing targets are
            // overwritten, and the preview is renamed to FileName + ".jpg".
            System.IO.Directory.CreateDirectory(folderPath);
            if (Exists) System.IO.File.Copy(_fileSource.FilePath, folderPath + _fileSource.FileName, true);
            if (WorldExists) System.IO.File.Copy(_worldSource.FilePath, folderPath + _worldSource.FileName, true);
            if (FactionExists) System.IO.File.Copy(_factionSource.FilePath, folderPath + _factionSource.FileName, true);
            if (DesignerExists) System.IO.File.Copy(_designerSource.FilePath, folderPath + _designerSource.FileName, true);
            if (CampaignExists) System.IO.File.Copy(_campaignSource.FilePath, folderPath + _campaignSource.FileName, true);
            if (PathfindingDataExists) System.IO.File.Copy(_pathfindingDataSource.FilePath, folderPath + _pathfindingDataSource.FileName, true);
            if (MissionExists) System.IO.File.Copy(_missionSource.FilePath, folderPath + _missionSource.FileName, true);
            if (MultiplayerExists) System.IO.File.Copy(_multiplayerSource.FilePath, folderPath + _multiplayerSource.FileName, true);
            if (System.IO.File.Exists(PreviewFilePath)) System.IO.File.Copy(PreviewFilePath, folderPath + FileName + ".jpg", true);
        }
        public void CopyTo(PlanetFile newF)
        {
            // Each part that exists here is copied over the matching path of newF. Parts missing
            // here are skipped, so any such file newF already had stays as it was.
            System.IO.Directory.CreateDirectory(newF.TempGetFileFolder());
            if (Exists) System.IO.File.Copy(_fileSource.FilePath, newF._fileSource.FilePath, true);
            if (WorldExists) System.IO.File.Copy(_worldSource.FilePath, newF._worldSource.FilePath, true);
            if (FactionExists) System.IO.File.Copy(_factionSource.FilePath, newF._factionSource.FilePath, true);
            if (DesignerExists) System.IO.File.Copy(_designerSource.FilePath, newF._designerSource.FilePath, true);
            if (CampaignExists) System.IO.File.Copy(_campaignSource.FilePath, newF._campaignSource.FilePath, true);
            if (PathfindingDataExists) System.IO.File.Copy(_pathfindingDataSource.FilePath, newF._pathfindingDataSource.FilePath, true);
            if (MissionExists) System.IO.File.Copy(_missionSource.FilePath, newF._missionSource.FilePath, true);
            if (MultiplayerExists) System.IO.File.Copy(_multiplayerSource.FilePath, newF._multiplayerSource.FilePath, true);
            if (System.IO.File.Exists(PreviewFilePath)) System.IO.File.Copy(PreviewFilePath, newF.PreviewFilePath, true);
        }

        public bool IsBuiltIn()
        {
            // A planet counts as built in when it lies anywhere under the streaming worlds
            // directory.
            return IsInThisFolderOrOneOfItsSubFolders(SeltaVel.Core.Constants.Get.PermanentPaths.StreamingWorldsDir().ToString());
        }
    }
}
