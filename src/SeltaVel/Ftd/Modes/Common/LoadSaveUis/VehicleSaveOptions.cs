/*
 * Backs the vehicle save dialog. It holds a blueprint tree browser, the construct to save and the
 * name to save under, and keeps the name and the browser's selection in step through the selection
 * and source callbacks. The constructor points the browser at a writable source and takes the
 * construct from its argument or from the player's build or look target. GetSaveLogic turns the
 * current selection into a New, Overwrite or None decision plus a button label. SavePressed acts
 * on that decision, writes the blueprint and can record it as the designer default or a favourite.
 * DeactivateAndResetCamera releases the orbit camera that FindConstructToSave set up.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.TreeSelection;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
    public class VehicleSaveOptions
    {
        public static ILocFile _locFile = Loc.GetFile("Common_LoadSave_VehicleSaveOptions");
        /// <summary>
        /// Changing the selection calls UpdateFileData, and changing the source calls
        /// UpdateSourceData, so the name follows the browser.
        /// </summary>
        public TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> TreeSelector { get; }
        /// <summary>
        /// The name the file is saved under. When it is empty and nothing is selected, GetSaveLogic
        /// returns None.
        /// </summary>
        public string NewVehicleName = "";
        public MainConstruct ConstructableToSave;
        /// <summary>
        /// Set only in FindConstructToSave and never reset to false.
        /// </summary>
        public bool BlockLimit = false;

        public VehicleSaveOptions(MainConstruct construct = null)
        {
            var folder = GameFolders.GetCombinedBlueprintFolder(true);
            TreeSelector = FtdGuiUtils.GetFileBrowserFor(folder);
            TreeSelector.SetOnSelectionChangedCallback(UpdateFileData);
            TreeSelector.SetOnSourceChangedCallback(UpdateSourceData);
            TreeSelector.ScaleTheUi = false;
            TreeSelector.Refresh();

            // New files are created in CurrentSource, so a read-only starting source is swapped
            // for the first writable sub-source under the root.
            if (TreeSelector.CurrentSource.IsReadOnly)
            {
                TreeSelector.GoToRoot();
                TreeSelector.GoToMatchingSub(s => !s.IsReadOnly);
            }

            if (TreeSelector.HasSelection)
            {
                // ConstructableToSave is still unset at this point. If the selected file does not
                // exist, this sets the name to empty; FindConstructToSave may then replace it.
                // When a construct is passed in, the name is not taken from that construct.
                UpdateFileData(TreeSelector.CurrentData);
            }

            if (construct == null)
            {
                FindConstructToSave();
            }
            else
            {
                ConstructableToSave = construct;
            }
        }

        void UpdateSourceData(BlueprintFolder obj)
        {
            // Searches only the new source (everywhere is false), so a failed match leaves no
            // selection.
            SearchForName(NewVehicleName, false);
        }

        private void FindConstructToSave()
        {
            // With no client interface the construct stays null, and SavePressed will then return
            // false.
            I_All_cInterface inter = ClientInterface.GetInterface();
            if (inter is null)
            {
                return;
            }

            // While build mode is active, the construct being built is saved; otherwise the result
            // of the selector's Get_LookC_CloseC is used.
            ConstructableToSave = !inter.Get_I_All_cBuild().IsInactive()
                ? inter.Get_I_All_cBuild().GetCC()
                : inter.Get_I_All_ConstructableSelector().Get_LookC_CloseC();

            if (ConstructableToSave != null)
            {
                // The count includes subconstructables: 25 blocks sets BlockLimit, while 31 leaves
                // it false.
                if (ConstructableToSave.AllBasicsRestricted.GetNumberBlocksIncludingSubConstructables() <= 30)
                {
                    BlockLimit = true;
                }

                NewVehicleName = ConstructableToSave.blueprintName;
                // Keeps the camera orbiting the construct while the dialog is open;
                // DeactivateAndResetCamera releases it.
                inter.Get_I_world_cCameraControl()
                    .SetOrbitCamera(new PositionReturnConstruct(ConstructableToSave));
                SearchForName(ConstructableToSave.blueprintName, true);
            }
        }

        private void SearchForName(string name, bool everywhere)
        {
            // Drops a selection whose name differs, then tries to match in the current view.
            // Example: "Boat" is selected and the name becomes "Boat2"; the selection is cleared,
            // and if nothing matches the next save is New. Only when everywhere is true does a
            // failed match go on to search all sources.
            if (TreeSelector.CurrentData != null)
            {
                if (TreeSelector.CurrentData.Name != name)
                {
                    TreeSelector.ClearSelection();
                }
            }

            if (!TreeSelector.SelectMatching(d => d.Name == name))
            {
                if (everywhere)
                {
                    TreeSelector.SearchEverywhere(d => d.Name == name);
                }
            }
        }

        void UpdateFileData(BlueprintFile file)
        {
            // An existing selected file lends its name. Otherwise the name falls back to the
            // construct's blueprint name, or to empty when there is no construct.
            if (TreeSelector.CurrentData != null && TreeSelector.CurrentData.Exists)
            {
                NewVehicleName = TreeSelector.CurrentData.Name;
            }
            else
            {
                if (ConstructableToSave != null)
                {
                    NewVehicleName = ConstructableToSave.GetBlueprintName();
                }
                else
                {
                    NewVehicleName = "";
                }
            }
        }

        public string GetSaveLogic([CanBeNull] out BlueprintFile fileToSaveOver, out SaveType saveType)
        {
            // With no selection, fileToSaveOver is null, which tells SavePressed to create a new
            // file under NewVehicleName.
            if (TreeSelector.CurrentData == null)
            {
                fileToSaveOver = null;
                if (string.IsNullOrEmpty(NewVehicleName))
                {
                    saveType = SaveType.None;
                    return _locFile.Get("Return_InvalidFileName", "Invalid file name");
                }
                else
                {
                    // The label reads ConstructableToSave, which may be unset here.
                    saveType = SaveType.New;
                    return _locFile.Format("Return_Save", "Save {0} as {1}",
                        ConstructableToSave?.GetName() ?? "",
                        NewVehicleName);
                }
            }
            else
            {
                // Any selection means overwriting that file, and the label shows the file's own
                // name rather than NewVehicleName.
                fileToSaveOver = TreeSelector.CurrentData;
                string fileName = TreeSelector.CurrentData == null ? NewVehicleName : TreeSelector.CurrentData.Name;
                saveType = SaveType.Overwrite;
                return _locFile.Format("Return_SaveOver", "<color=cyan>Save over</color> {0}", fileName);
            }
        }

        public enum SavePressedAction
        {
            Nothing,
            Favourites,
            DefaultProject
        }

        public bool SavePressed(SavePressedAction action, [CanBeNull] out BlueprintFile fileSaved)
        {
            // Without a live construct nothing is written, and fileSaved comes back null.
            if (ConstructableToSave == null || ConstructableToSave.Destroyed)
            {
                fileSaved = null;
                return false;
            }

            // Only the out values are used here; the label string is discarded.
            GetSaveLogic(out fileSaved, out SaveType saveType);

            if (saveType == SaveType.None)
            {
                GUISoundManager.GetSingleton().PlayFailure();
                return false;
            }

            // A null file means a New save, created in the current source.
            if (fileSaved == null)
            {
                fileSaved = SaveNewVehicle();
                if (fileSaved == null)
                    return false;
            }
            else
            {
                Save(fileSaved, NewVehicleName);
            }

            if (action == SavePressedAction.DefaultProject)
            {
                // Stores the path relative to the player's Constructables folder as the designer
                // default, then saves only the LocalSave profile modules.
                string targetString = fileSaved.GetFilePathRelativeToPlayerFolder("Constructables");
                PlayerProfiles.ProfileManager.Instance.GetModule<PlayerProfiles.MPersistence>().SetDesignerDefaultConstructableName(targetString);
                PlayerProfiles.ProfileManager.Instance.Save(t =>
                    t.ModuleType == PlayerProfiles.ModuleType.LocalSave);
            }
            else if (action == SavePressedAction.Favourites)
            {
                // Adds the same relative path as a player-sourced standard favourite, then saves
                // the LocalSave modules.
                string targetString = fileSaved.GetFilePathRelativeToPlayerFolder("Constructables");

                PlayerProfiles.ProfileManager.Instance.GetModule<PlayerProfiles.MFavourites_Ftd>().AddFavourite(
                    new PlayerProfiles.BuildingBarStuff.FavouriteDesign(
                        fileSaved.Name,
                        PlayerProfiles.BuildingBarStuff.FavouriteDesignFileSource.Player,
                        targetString, Planets.Factions.Designs.enumBlueprintType.standard));
                PlayerProfiles.ProfileManager.Instance.Save(t =>
                    t.ModuleType == PlayerProfiles.ModuleType.LocalSave);
            }

            return true;
        }

        private BlueprintFile SaveNewVehicle()
        {
            // Creates the file in the current source and writes it, then refreshes the browser so
            // the new file appears and reselects it by name. Returns null only when CreateFile
            // yields no file.
            BlueprintFile myFile = TreeSelector.CurrentSource.CreateFile(NewVehicleName);
            Save(myFile, NewVehicleName);
            TreeSelector.Refresh();
            SearchForName(NewVehicleName, false);
            return myFile;
        }

        private bool Save([CanBeNull] BlueprintFile file, string newName)
        {
            if (file == null)
            {
                GUISoundManager.GetSingleton().PlayFailure();
                return false;
            }

            // Renames the force and flows the name down before the blueprint is converted, so the
            // saved file carries the new name. Each drone is then notified under its own force's
            // name.
            ConstructableToSave.GetForce().ChangeNameAndFlowDown(newName);

            ConstructableToSave.NotifySaved(newName);

            foreach (var drone in ConstructableToSave.GetForce().MothershipAndDrone.AllDronesConstructs())
            {
                drone.NotifySaved(drone.GetForce().Name);
            }


            // The converted blueprint is written, and a failed write plays the failure sound and
            // returns false.
            bool r = file.Save(BlueprintConverter.Convert(ConstructableToSave, true));

            if (!r)
                GUISoundManager.GetSingleton().PlayFailure();

            return r;
        }

        public void SetNewName(string newName)
        {
            // Null is treated as empty. An unchanged name returns early, with no beep and no
            // re-search.
            if (newName == null)
                newName = "";

            if (newName == NewVehicleName)
            {
                return;
            }

            GUISoundManager.GetSingleton().PlayBeep();
            NewVehicleName = newName;
            SearchForName(NewVehicleName, false);
        }

        public void DeactivateAndResetCamera()
        {
            I_All_cInterface inter = ClientInterface.GetInterface();
            // The camera is released only when a construct was found; the interface may be null
            // here as well.
            if (ConstructableToSave != null && inter != null)
            {
                inter.Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded();
            }
        }
    }
}
