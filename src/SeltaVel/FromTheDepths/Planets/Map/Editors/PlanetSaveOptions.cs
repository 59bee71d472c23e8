/*
 * Drives a planet save dialog: a folder and file tree over the combined planet folder, plus a
 * target name kept in step with the tree selection through its callbacks. GetSaveLogic turns the
 * current selection and name into a save mode and a status label. SavePressed acts on that result:
 * it creates a file when nothing is selected, and Save stamps design checksums, strips personal
 * data, writes the planet and then reselects the saved file.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    using System;
    using System.Linq;
    using Assets.Scripts.Gui;
    using Assets.Scripts.Persistence;
    using SeltaVel.Core;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.UiSounds;
    using SeltaVel.Ftd.Planets;
    using SeltaVel.Ftd.Planets.Factions;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Special.PopUps;
    using SeltaVel.Ui.TreeSelection;
    using JetBrains.Annotations;
    using UnityEngine;

    /// <summary>
    /// Holds no file handle of its own; the tree selector's current source and selection are the
    /// source of truth for where a save goes.
    /// </summary>
    public class PlanetSaveOptions
    {
        public static ILocFile _locFile;
        [NotNull] public Planet PlanetToSave { get; }
        public TreeSelectorGuiElement<PlanetFile, PlanetFolder> TreeSelector { get; }
        
        public string NewPlanetName = "My new world";

        static PlanetSaveOptions()
        {
            _locFile = Loc.GetFile("Planets_LoadingAndSaving_PlanetSaveOptions");
        }
        
        /// <summary>
        /// If the first source is read-only, the selector goes back to the root and into the first
        /// writable subfolder, so a new file can be created there. The final search then preselects
        /// a file whose name equals the planet's own name, if the tree shows one.
        /// </summary>
        public PlanetSaveOptions(Planet planetToSave)
        {
            PlanetToSave   = planetToSave;
			var folder = GameFolders.GetCombinedPlanetFolder();
            TreeSelector   = FtdGuiUtils.GetFileBrowserFor(folder);
            TreeSelector.SetOnSelectionChangedCallback(this.UpdateFileData);
            TreeSelector.SetOnSourceChangedCallback(this.UpdateSourceData);
            TreeSelector.ScaleTheUi = false;
            TreeSelector.Refresh();

            if (TreeSelector.CurrentSource.IsReadOnly)
            {
                TreeSelector.GoToRoot();
                TreeSelector.GoToMatchingSub(s => !s.IsReadOnly);
            }

            if (TreeSelector.HasSelection)
            {
                UpdateFileData(TreeSelector.CurrentData);
            }
            SearchForName(planetToSave.File.Header.Name.ScrapableEnglish);
        }

        private void UpdateSourceData(PlanetFolder obj)
        {
            SearchForName(NewPlanetName);
        }

        /// <summary>
        /// Clearing first stops a file with a different name from staying selected. For example,
        /// with "Alpha" selected and name "Beta", the selection is cleared and then any entry named
        /// "Beta" is selected.
        /// </summary>
        private void SearchForName(string name)
        {
            if (TreeSelector.CurrentData != null)
            {
                if (TreeSelector.CurrentData.Name != name)
                {
                    TreeSelector.ClearSelection();
                }
            }
            TreeSelector.SelectMatching(d => d.Name == name);
        }

        /// <summary>
        /// Ignores its argument and reads CurrentData. When nothing is selected, or the selected
        /// entry does not exist, the name falls back to the planet's header name.
        /// </summary>
        private void UpdateFileData(PlanetFile file)
        {
            if (TreeSelector.CurrentData == null || !TreeSelector.CurrentData.Exists)
            {
                NewPlanetName = PlanetToSave.File.Header.Name.ScrapableEnglish;
            }
            else
            {
                NewPlanetName = TreeSelector.CurrentData.Name;
            }
        }

        /// <summary>
        /// Without a selection the result is New when the name is non-empty and None when it is
        /// empty; with a selection the result is always Overwrite of that file. The returned string
        /// is the label the dialog shows.
        /// </summary>
        public string GetSaveLogic(out PlanetFile fileToSaveOver, out SaveType saveType)
        {
            if (TreeSelector.CurrentData == null)
            {
                fileToSaveOver = null;
                if (!string.IsNullOrEmpty(NewPlanetName))
                {
                    saveType = SaveType.New;
                    return _locFile.Format("Return_Save", "Save {0} as {1}", PlanetToSave.File.Header.Name, NewPlanetName);
                }
                else
                {
                     saveType = SaveType.None;
                     return _locFile.Get("Return_InvalidFileName", "Invalid file name");
                }
            }
            else
            {
                fileToSaveOver = TreeSelector.CurrentData;
                var name       = TreeSelector.CurrentData == null ? NewPlanetName : TreeSelector.CurrentData.Name;
                saveType = SaveType.Overwrite;
                return _locFile.Format("Return_SaveOver", "<color=cyan>Save over</color> {0}", name);
            }
        }

        /// <summary>
        /// Returns true whenever a save was attempted, even if Save then caught and logged an
        /// exception.
        /// </summary>
        public bool SavePressed()
        {
            this.GetSaveLogic(out var fileToSaveOver, out var saveType);
            if (saveType == SaveType.None)
            {
                GUISoundManager.GetSingleton().PlayFailure();
                return false;
            }
            if (fileToSaveOver == null)
            {
                fileToSaveOver = TreeSelector.CurrentSource.CreateFile(NewPlanetName);
            }
            this.Save(fileToSaveOver);
            return true;
        }

        /// <summary>
        /// Order matters. Every design of every faction is checksummed (GetChecksum(true)) and the
        /// time is logged to file only. Personal data is then stripped from every instance and the
        /// selection editor is notified, all before writing. Afterwards the tree is refreshed and
        /// the name searched again, so the saved file becomes the selection.
        /// </summary>
        private void Save(PlanetFile file)
        {
            try
            {
                var time = Time.realtimeSinceStartup;
                PlanetToSave.Factions.Factions.SelectMany(t => t.Designs.Designs).ToList().ForEach(t => t.GetChecksum(true));
                time = Time.realtimeSinceStartup - time;
                AdvLogger.LogInfo($"Checksumming all designs took {time}s", LogOptions.FileOnly);
                PlanetToSave.ModifyAllInstances(t => t.RemovePersonalDataWhenSavingPlanet());
                MapInstanceEditor_Selection.me.AboutToSavePlanet();
                file.Save(PlanetToSave);
                TreeSelector.Refresh();
                SearchForName(NewPlanetName);
                GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_SaveCompleted", "Save completed"), _locFile.Get("Popup_SaveCompleted_Tip", "Planet saved. Version Changed.")));
            }
            catch (Exception x)
            {
                // Failures are logged with all options and not rethrown, so the caller gets no
                // signal from this method.
                AdvLogger.LogException("Planet save failed. Take a copy of your backups and try again.", x, LogOptions.AllOptions);
            }
        }

        /// <summary>
        /// A null name is treated as empty, which GetSaveLogic turns into None when no file is
        /// selected. The beep and the reselection happen only when the name actually changes.
        /// </summary>
        public void SetNewName(string newName)
        {
            if (newName == null)
            {
                newName = "";
            }
            if (newName != NewPlanetName)
            {
                GUISoundManager.GetSingleton().PlayBeep();
                NewPlanetName = newName;
                SearchForName(NewPlanetName);
            }
        }
    }
}
