using System;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Modes.Campaign.Saving.Headers;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.StrategicAi;
using Newtonsoft.Json;
using Ftd.Files.In_Game_Methods;

namespace SeltaVel.Ftd.Persistence.PlanetFileSaving
{
    /// <summary>
    /// Copies save slots to and from the gamestate folder, and loads or saves the gamestate held there.
    /// </summary>
    public class PlanetFileSaveLoad : IPlanetFileSaveLoad
    {
        /// <summary>
        /// The most universal ES2 AI state file version that can be deserialised without error when making ES3. Corresponds to V3.0.5.0
        /// </summary>
        public static readonly Version OldestValidAiStateVersion = new Version(3, 0, 5, 0);

        /// <summary>
        /// Opening a slot is two steps: the slot's files are copied into the gamestate folder, then
        /// loaded from there. If the copy fails, nothing is loaded and false is returned.
        /// </summary>
        public bool OpenSaveSlot(PlanetFile file, int i, SaveFileType type)
        {
            if (!CopySaveFileToGameState(file, i, type)) return false;
            LoadGameState(file, type);
            return true;
        }

        /// <summary>
        /// Saving runs the other way: current state is written to the gamestate folder first, and
        /// the slot is then filled from that folder.
        /// </summary>
        public void SaveToSlot(PlanetFile file, int i, SaveFileType type, string saveName)
        {
            SaveToGameState(file, type);
            CopyGameStateToSaveFile(file, i, type, saveName);
        }

        /// <summary>
        /// Loads the instance from the gamestate folder, which has just been filled from the slot, and then the AI state for campaigns
        /// </summary>
        private void LoadGameState(PlanetFile file, SaveFileType type)
        {
            var spec = file.LoadGameState();
            // The global instance is set before PostLoadInitiate and LoadInstance, since those
            // steps may read it.
            InstanceSpecification.i = spec;
            spec.PostLoadInitiate(Planet.i, PostLoadInitiateType.LoadedSave);
            spec.UpdateWithPotentialChangesToInstanceDefinition();   //Now that this specific instanceSpec has our potential changes to instanceDefinition applied it is no longer needed, we should update is as well. 
            PlanetInstanceLoad.LoadInstance(SpawnReason.None, spec.CustomCodeObject);
            // Only campaigns have an AI state, so other save types skip this step.
            if (type == SaveFileType.Campaign) LoadAiState(file);
        }

        /// <summary>
        /// Goes through steps of checking if the file source is valid and deserialising only parts of it.
        /// </summary>
        public ExecutionManager LoadAiFromFile(IFileSource aiFile)
        {
            // A missing AI file returns null, the same as an incompatible one, so the caller keeps
            // its current AI state.
            if (!aiFile.Exists) return null;

            // Check the saved version - don't load if the AI state is not compatible
            try
            {
                // Read only the version to assess its compatibility:
                var versionBox = aiFile.LoadData<ExecutionManagerVersionOnly>(PreserveReferencesHandling.None);
                // A file with no saved version is treated as incompatible and is not loaded
                // further.
                if (versionBox?.SavedVersion == null)
                    return null; // No version, which created major breaking changes in 2.2.7.0.

                // If the saved version is outside the compatible range, important functionality will probably be broken (missing contracts etc.) so making a new one is better
                var gameEngineVersion = Constants.Get.Game.GetAsVersionObject();
                var versionChange = new VersionChangeInspector<Version>(versionBox.SavedVersion, gameEngineVersion);
                if (versionChange.HasEntered(OldestValidAiStateVersion) == VersionChecks.None)
                    return null;
            }
            catch (Exception e)
            {
                // A failure while reading the version is logged and gives null, never an
                // exception.
                AdvLogger.LogException("Could not deserialize the saved strategic AI state version - making a fresh AI state.", e, LogOptions.LogToFileAndConsole);
                return null;
            }


            // Deserialise to our important AI state object: 
            ExecutionManager savedExecutionManager;
            try
            {
                // The full state is read only after the version check passes. It is read without
                // reference preservation, although SaveToGameState writes it with
                // PreserveReferencesHandling.Objects.
                savedExecutionManager =
                    aiFile.LoadData<ExecutionManager>(PreserveReferencesHandling.None);
                return savedExecutionManager;
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Could not deserialize the saved strategic AI state- making a fresh AI state", e, LogOptions.LogToFileAndConsole);
                return null;
            }

        }

        /// <summary>
        /// Adapted the current version of ES2 to ES3's save<br/>
        /// 1. Load from JSON<br/>
        /// 2. Use Save's initialize method(s)
        /// </summary>
        private void LoadAiState(PlanetFile file)
        {
            var aiFile = file.GetGameStateFileSource_Ai();
            ExecutionManager savedExecutionManager = LoadAiFromFile(aiFile);

            // A null result leaves the current AI state as it is.
            if (savedExecutionManager != null)
            {
                try
                {
                    GameProgression.Instance.LoadThisExecutionManager(savedExecutionManager);
                }
                catch (Exception e)
                {
                    // If the loaded state cannot be applied, the current AI state is dumped before
                    // the failure is logged.
                    GameProgression.Instance.AiProject.DumpAiState();
                    AdvLogger.LogException("Could not initiate the loaded AI state- making a fresh one", e, LogOptions.LogToFileAndConsole);
                }
            }
        }

        /// <summary>
        /// Called when a save slot is open
        /// </summary>
        public bool CopySaveFileToGameState(PlanetFile file, int slot, SaveFileType type)
        {
            // Create gamestate directory if one does not exist
            string gameStatePath = Constants.Get.ProfilePaths.GamestateDir().ToString();
            if (!Directory.Exists(gameStatePath))
                Directory.CreateDirectory(gameStatePath);

            // Clear all vehicle and state files currently in the game state folder:
            var slotWriter = FileManagerMaker.CreateBlueprintFileModelSaver(Constants.Get.ProfilePaths.GamestateDir().ToString());
            // Old vehicle and state files are cleared first, so files from an earlier session
            // cannot mix with the slot being opened.
            slotWriter.ClearAllYourOwnFiles();

            // Fill the game state folder with all files in the slot
            var slotReader = FileManagerMaker.CreateBlueprintFileModelSaver(file.GetSaveSlotFolder(slot, type).FullName);
            slotReader.CopyFiles(Constants.Get.ProfilePaths.GamestateDir().ToString());

            // Instance file states (not all vehicles and drones in the AI state):
            if (!Copy(file.GetSaveSlotStateFileSource_State(slot, type).FilePath,
                file.GetGameStateFileSource_State().FilePath, true, mandatory: true))
                return false;

            // AI state: 
            if (!Copy(file.GetSaveSlotStateFileSource_Ai(slot, type).FilePath,
                file.GetGameStateFileSource_Ai().FilePath, true))
                return false;

            // Reaching here means the state file was copied. The AI file is optional and may be
            // missing.
            return true;
        }
        /// <summary>
        /// With mandatory false, a missing source or a failed copy still returns true. Deleting the
        /// target first means a missing source leaves no stale copy behind.
        /// </summary>
        private bool Copy(string from, string to, bool deleteExisting, bool mandatory=false)
        {
            if (deleteExisting)
            {
                if (File.Exists(to))
                {
                    File.Delete(to);
                }
            }

            // Returns before the copy when there is no source. With deleteExisting set, the target
            // has already been removed.
            if (!File.Exists(from))
                return !mandatory;
            try
            {
                File.Copy(from, to, overwrite:true);
                return true;
            }
            catch
            {
                return !mandatory;
            }

        }

        /// <summary>
        /// We shouldn't just copy but also get rid of the old stuff
        /// </summary>
        public bool CopyGameStateToSaveFile(PlanetFile file, int slot, SaveFileType type, string name)
        {
            // create the save folder preemptively
            string saveFolder = file.GetSaveSlotFolder(slot, type).FullName;
            // The slot folder must exist before the blueprint files are copied into it.
            if (!System.IO.Directory.Exists(saveFolder))
            {
                System.IO.Directory.CreateDirectory(saveFolder);
            }

            // Copy all files in the gamestate folder to the save folder:
            var containingFolder = file.GetSaveSlotFolder(slot, type).FullName;
            FileManagerMaker.CreateBlueprintFileModelSaver(Constants.Get.ProfilePaths.GamestateDir().ToString()).CopyFiles(containingFolder);
            
            // Prepare to consider the success of copying both the AI and the 'normal' game state
            bool success = true;

            // Copy the gamestate to the slot
            success &= BackupAndCopy(file.GetGameStateFileSource_State().FilePath,
                file.GetSaveSlotStateFileSource_State(slot, type).FilePath, true);

            // Copy the AI state to the slot
            success &= BackupAndCopy(file.GetGameStateFileSource_Ai().FilePath,
                file.GetSaveSlotStateFileSource_Ai(slot, type).FilePath, false);

            // Write save name to an extra file in case the new json header file is not present:
            new designsDotState().WriteFile(file.GetSaveSlotStateFileSource_Header(slot, type, HeaderType.OldEs2DesignDotState).FilePath, name);

            // Write save name to our new json header file:
            new headerDotState().WriteFile(file.GetSaveSlotStateFileSource_Header(slot, type, HeaderType.NewJsonHeaderDotState).FilePath, name);

            // True only if the state file was copied. The AI file is optional, and the header
            // writes do not change the result.
            return success;
        }

        /// <summary>
        /// Any existing target is kept as "&lt;to&gt;_backup" (overwritten each time) before it is
        /// replaced. If the copy then fails, only the backup is left.
        /// </summary>
        private bool BackupAndCopy(string from, string to, bool mandatory=false)
        {
            // Back up if there is an existing save state
            if (File.Exists(to))
            {
                File.Copy(to, to + "_backup", true);
                File.Delete(to);
            }

            // Copy the new save state
            if (File.Exists(from))
            {
                try
                {
                    // No overwrite here, because the target was deleted just above.
                    File.Copy(from, to);
                    return true;
                }
                catch
                {
                    return !mandatory;

                }
            }
            else
                return !mandatory;

        }

        /// <summary>
        /// Writes all vehicles, the instance and, for campaigns, the AI state to the 'gamestate' directory
        /// </summary>
        private void SaveToGameState(PlanetFile file, SaveFileType type)
        {
            // Create gamestate directory if one does not exist
            string gameStatePath = Constants.Get.ProfilePaths.GamestateDir().ToString();
            if (!Directory.Exists(gameStatePath))
                Directory.CreateDirectory(gameStatePath);

            string gamestatePath = Constants.Get.ProfilePaths.GamestateDir().ToString();
            var fileModelSaver = FileManagerMaker.CreateBlueprintFileModelSaver(gamestatePath);
            // Vehicles are written before PopulateInstance. Saving changes each force's source and
            // external index, which the instance should then reflect.
            int count = SaveAllConstructables(fileModelSaver);
            AdvLogger.LogInfo($"{count} vehicles were saved to the game state folder");
            PlanetInstanceSave.PopulateInstance();
            IFileSource ifileSource = file.GetGameStateFileSource_State();
            ifileSource.SaveData(InstanceSpecification.i, Formatting.Indented, PreserveReferencesHandling.None);

            // Save the AI state to the profile resources folder:
            if (type == SaveFileType.Campaign)
            {
                // Only the host or single player writes the AI state.
                if (Net.NotClient)
                {
                    ExecutionManager executionManager = GameProgression.Instance.AiProject?.ExecutionManager;
                    if (executionManager != null)
                    {
                        int waitCount = 0;
                        // Waits for the AI to finish its work, at most about 1000 × 10 ms = 10 s.
                        // This blocks the calling thread.
                        while (!executionManager.IsFinished && waitCount < 1000)
                        {
                            Thread.Sleep(10);
                            waitCount++;
                        }

                        // If the AI is still busy after the wait, no AI file is written and the
                        // save goes on without it.
                        if (executionManager.IsFinished)
                        {
                            var aiFile = file.GetGameStateFileSource_Ai();
                            try
                            {
                                // PreSave runs before serialisation. A failure in either step is
                                // logged, and the save continues without the AI file.
                                executionManager.PreSave();
                                aiFile.SaveData(executionManager, Formatting.Indented, PreserveReferencesHandling.Objects);
                            }
                            catch (Exception e)
                            {
                                AdvLogger.LogException("Unhandled exception when AI state was serialised and saved- proceeding to save without the AI state", e);
                            }
                        }
                    }
                }
            }
        }

        public bool DeleteSlot(PlanetFile file, int slot, SaveFileType type)
        {
            string folderName = file.GetSaveSlotFolder(slot, type).FullName;
            // GetDirectoryName gives the parent of the slot folder, so the target is the parent
            // path plus "_deleted". Any older folder with that name is replaced.
            string newFolderName = Path.GetDirectoryName(folderName) + "_deleted";

            Console.WriteLine(newFolderName);

            try
            {
                if (Directory.Exists(newFolderName))
                {
                    Directory.Delete(newFolderName, true);
                }
                // On failure the slot is left in place and false is returned.
                Directory.Move(folderName, newFolderName);
                return true;
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Exception whilst deleting a slot", e);
                return false;
            }

        }

        /// <summary>
        /// Saves every force that is in play or held as a blueprint and returns how many were saved
        /// </summary>
        public static int SaveAllConstructables(IFileManager<int, Blueprint, BlueprintFileModel> iFileManager)
        {
            // Counts the blueprints saved. Failed or skipped forces are not counted.
            int currentIndex = 0;

            foreach (var force in ForceManager.Instance.forces)
            {
                if (force.Deleted)
                    continue;

                // Try to save the force as a blueprint:
                try
                {
                    if (force.IsInPlay)
                    {
                        // The force keeps its existing file index. A new index is asked for only
                        // when none is assigned (negative).
                        int useIndex = force.Source.ExternalIndex >= 0 ? force.Source.ExternalIndex
                            : ForceManager.Instance.GetOpenExternalIndex(force.Name);

                        iFileManager.Save(useIndex, force.Source.GetBlueprint());

                        // Set the source's external index to the next open index 
                        force.Source.ExternalIndex = useIndex;
                        // Forces in play keep their live source. Only the index is recorded, so
                        // later saves reuse the same file.
                        currentIndex++;
                    }
                    else if (force.Source.Type == ForceSource.Blueprint || force.Source.Type == ForceSource.PristineBlueprint)
                    {
                        int useIndex = force.Source.ExternalIndex >= 0 ? force.Source.ExternalIndex
                            : ForceManager.Instance.GetOpenExternalIndex(force.Name);

                        iFileManager.Save(useIndex, force.Source.GetBlueprint());
                        // Once its blueprint is written, a held force is switched to an unloaded
                        // source that points at that file.
                        force.Source = new ForceUnloadedSource(useIndex, force.Data);
                        currentIndex++;
                    }
                }
                catch (Exception e)
                {
                    // One force that fails to save is logged and skipped, so the rest still save.
                    AdvLogger.LogException($"Unhandled exception saving {force.Name} {force.Source?.Type}", e);
                }

            }

            return currentIndex;  
        }
    }
}
