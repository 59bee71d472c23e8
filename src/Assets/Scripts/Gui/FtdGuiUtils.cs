/*
 * Builds tree-view file browsers for blueprint files, planet files and any other file and folder
 * types, plus the text labels shown for each file. The static constructor loads the localisation
 * file and fetches the favourites and persistence profile modules, which the blueprint browser's
 * favourite and default-spawn buttons read and write. Each GetFileBrowserFor overload first looks
 * in its own cache by the root folder's CacheKey. On a miss it builds a TreeSelectorGuiElement
 * sorted newest first, attaches folder-level actions (paste, new folder, and for blueprints delete
 * folder) and file-level actions (cut, delete, and for blueprints the two toggle buttons), then
 * caches and returns it. The paste helpers move a cut file into the target folder by copying and
 * then deleting it, unless the target already holds a file with the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.TreeSelection;
using Assets.Scripts.Persistence;

namespace Assets.Scripts.Gui
{
    /// <summary>
    /// Everything here is static, so the caches and the modules fetched below are shared by every
    /// caller for as long as the class is loaded.
    /// </summary>
    public static class FtdGuiUtils
    {
        /// <summary>
        /// Every label and tooltip below is read from this file by key, with the English text
        /// written in code passed alongside.
        /// </summary>
        public static ILocFile _locFile;
        /// <summary>
        /// Read and changed by the blueprint browser's favourite button, which keys designs by
        /// their path relative to the player folder.
        /// </summary>
        private static MFavourites_Ftd _favourites;
        /// <summary>
        /// Read and changed by the blueprint browser's default designer spawn button.
        /// </summary>
        private static MPersistence _persistence;


        /// <summary>
        /// ProfileManager.Instance is dereferenced here, so it has to be set up before anything
        /// touches this class, or its first use fails.
        /// </summary>
        static FtdGuiUtils()
        {
            _locFile = Loc.GetFile("LastCompilation_FtdGuiUtils");

            _favourites = ProfileManager.Instance.GetModule<MFavourites_Ftd>();
            _persistence = ProfileManager.Instance.GetModule<MPersistence>();

        }

        #region Select File Tree

        
        /// <summary>
        /// Holds one blueprint browser per root CacheKey, so asking again for the same root returns
        /// the same element with its selection and actions intact; entries are never removed.
        /// </summary>
        private static readonly Dictionary<string, TreeSelectorGuiElement<BlueprintFile, BlueprintFolder>> FileSelectors =
            new Dictionary<string, TreeSelectorGuiElement<BlueprintFile, BlueprintFolder>>();

        /// <summary>
        /// Puts the name on the first line and a cyan second line built from version, block count
        /// and material cost joined by " - ". With the default texts, Version 3, BlockCount 120 and
        /// no costs give Name, a newline, then &lt;color=cyan&gt;v3 - 120 blocks&lt;/color&gt;.
        /// </summary>
        public static string GetDisplayStringFor(BlueprintFile file)
        {
            // Starts empty so the Length checks below add " - " only between parts, never before
            // the first one.
            string additonalString = "";

            // A version of 0 is treated as none and left out.
            if (file.Version != 0)
            {
                if (additonalString.Length > 0)
                {
                    additonalString += " - ";
                }

                additonalString += "v" + file.Version;
            }

            if (file.BlockCount > 0)
            {
                if (additonalString.Length > 0)
                {
                    additonalString += " - ";
                }

                additonalString += _locFile.Format("String_Blocks", "{0} blocks", (new object[] {file.BlockCount}));
            }

            if (file.MaterialCost > 0)
            {
                if (additonalString.Length > 0)
                {
                    additonalString += " - ";
                }

                additonalString += _locFile.Format("String_Materials", "{0} materials", new object[] {Rounding.R0(file.MaterialCost)});
            }

            // No separator is added here; the default text begins with " +" and so attaches
            // straight to the material cost, or starts the line if nothing else was added.
            if (file.ContainedMaterialCost > 0)
            {
                additonalString += _locFile.Format("String_InContainers", " +{0} in containers", new object[] {Rounding.R0(file.ContainedMaterialCost)});
            }

            // The color tag is rich text for the GUI; a file with no extra details gets just its
            // name on a single line.
            if (additonalString.Length > 0)
            {
                return file.Name + "\n<color=cyan>" + additonalString + "</color>";
            }
            else
            {
                return file.Name;
            }
        }

        /// <summary>
        /// The header's PlanetIdentifier is shown after a "v" in cyan next to the file name.
        /// </summary>
        public static string GetDisplayStringFor(PlanetFile file)
        {
            return file.FileName + " <color=cyan>v" + file.Header.PlanetIdentifier + "</color>";
        }

        /// <summary>
        /// Default implementation of getting planet display string from custom battle file - now that we've switched to the tree selector one, we need to implement this function to pass into it in the tree select tab
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string GetDisplayStringFor(CustomBattleSettingsFile file)
        {
            return file.FileName;
        }

        /// <summary>Get's the display string for the passed file. This generic version just uses the file's name. Add more versions for more specific behaviour.</summary>
        public static string GetDisplayStringFor<TFile>(TFile file) where TFile : BaseFile
        {
            // C# prefers the non-generic overloads above whenever the argument's static type
            // matches one exactly, so this is only used for other BaseFile types.
            return file.FileName;
        }

        public static IEnumerable<string> GetDisplayStringsFor(IEnumerable<BlueprintFile> files)
        {
            // The method group binds to the BlueprintFile overload; the projection is lazy and
            // runs only when the result is enumerated.
            return files.Select(GetDisplayStringFor);
        }

        /// <summary>
        ///     Get's a tree structure for a file browser from a root folder
        /// </summary>
        public static TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> GetFileBrowserFor(BlueprintFolder root)
        {
            // Declared before the lambdas below so they capture it; they only run after the
            // assignment further down, once the user clicks.
            TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> treeSelector;
            // On a cache hit the stored element is returned as is and no actions are rebuilt.
            if (FileSelectors.TryGetValue(root.CacheKey, out TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> selector))
            {
                return selector;
            }

            // The last argument sorts by comparing y to x, which reverses the order: files saved
            // at 10:00 and 12:00 come out with 12:00 first. Cast throws if a subfolder is not a
            // BlueprintFolder.
            treeSelector =
                new TreeSelectorGuiElement<BlueprintFile, BlueprintFolder>(
                    root,
                    GetDisplayStringFor,
                    fo => fo.Name,
                    fo => fo.GetFiles(),
                    fo => fo.GetFolders().Cast<BlueprintFolder>(),
                    t => t.Sort((x, y) =>
                                    y.ModifiedTime.CompareTo(x.ModifiedTime)));
            //newest first sorting

            var newFolder =
                new TreeSelectorTextAction<BlueprintFolder, BlueprintFolder> //Create a new action that allows us to create a new folder                                                                                                   
                {
                    Label = _locFile.Get("String_NewFolder", "New Folder"),
                    CreateStyle = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().beingNewFolder,
                    CancelStyle = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().endNewFolder,
                    SubmitStyle = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().makeNewFolder,
                    ShowCondition = d => !d.IsReadOnly
                };

            //When we get submitted we get the callback and create the new folder
            newFolder.Submit += (s, e) =>
            {
                // CurrentSource is the folder being viewed; the new folder is made there and the
                // tree refreshed so it shows.
                treeSelector.CurrentSource.CreateFolder(e.Text);
                treeSelector.Refresh();
            };

            // To show the delete file button, including the main button, confirm steps and final step
            var deleteFile = new TreeSelectorConfirmedButtonAction<BlueprintFile, BlueprintFolder>
            {
                DefaultButton =
                    new ButtonInfo
                    {
                        Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().delete,
                        Tooltip = _locFile.Get("Button_DeleteBlueprint", "Delete blueprint (5 step confirmation)"), ToolTipIdentifier = "d0"
                    },

                ConfirmButtons = {
                    new ButtonInfo
                    {
                        // Each style is null under unit testing, so R_Ui.SO_TreeView.Get() is not
                        // called there. The default button plus these five confirm buttons make
                        // six clicks before Click fires.
                        Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm1,
                        Tooltip = _locFile.Get("Button_4StepsLeft", "(4 steps left)"), ToolTipIdentifier = "d1"
                    },
                                  new ButtonInfo
                                  {
                                      Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm2,
                                      Tooltip = _locFile.Get("Button_3StepsLeft", "(3 steps left)"),
                                      ToolTipIdentifier = "d2"
                                  },
                                  new ButtonInfo
                                  {
                                      Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm3,
                                      Tooltip = _locFile.Get("Button_2StepsLeft", "(2 steps left)"), ToolTipIdentifier = "d3"
                                  },
                                  new ButtonInfo
                                  {
                                      Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm4,
                                      Tooltip = _locFile.Get("Button_1StepLeft", "(1 step left)"), ToolTipIdentifier = "d4"
                                  },
                                  new ButtonInfo
                                  {
                                      Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm5Final,
                                      Tooltip = _locFile.Get("Button_Click", "(Click here and it's gone for good...)"),
                                      ToolTipIdentifier = "d5"
                                  }
                              },
                ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
            };

            //When the button is clicked after the five steps it should just delete the blueprint file for real.
            deleteFile.Click += (s, e) =>
            {
                // e.Data is the file being deleted; the selection is cleared after the refresh so
                // the removed file is no longer selected.
                e.Data.Delete();
                treeSelector.Refresh();
                treeSelector.ClearSelection();
            };

            //Cut button to cut a file to move to another folder
            var cutFile =
                new TreeSelectorCut<BlueprintFile, BlueprintFolder>
                {
                    NotSelectedButtonInfo = new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().beginCut},
                    SelectedButtonInfo = new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().endCut},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
                };

            // The paste action is built from the cut action's selected list, which links the files
            // marked with cut to the folder they are pasted into. PasteBlueprint does the actual
            // move.
            var pasteFile =
                new TreeSelectorPaste<BlueprintFolder, BlueprintFile>(cutFile.GetSelectedList())
                {
                    PasteButtonInfo = new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().paste, Image = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().pasteImage},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly,
                    fnPasteFile = PasteBlueprint,
                    NameGetter = d => d.Name
                };

            // Refreshes after a paste so the moved file appears in its new folder.
            pasteFile.Click += (s, e) => treeSelector.Refresh();

            // A folder-level action, so e.Data in its Click handler is the folder, not a file; it
            // reuses the same tooltips and the same six-click chain as the file delete.
            var deleteFolder =
            new TreeSelectorConfirmedButtonAction<BlueprintFolder, BlueprintFolder>
            {
                DefaultButton =
                    new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().delete, Tooltip = _locFile.Get("Button_DeleteBlueprint", "Delete blueprint (5 step confirmation)"), ToolTipIdentifier = "d0"},
                ConfirmButtons = {
                                  new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm1, Tooltip = _locFile.Get("Button_4StepsLeft", "(4 steps left)"), ToolTipIdentifier = "d1"},
                                  new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm2, Tooltip = _locFile.Get("Button_3StepsLeft", "(3 steps left)"), ToolTipIdentifier = "d2"},
                                  new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm3, Tooltip = _locFile.Get("Button_2StepsLeft", "(2 steps left)"), ToolTipIdentifier = "d3"},
                                  new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm4, Tooltip = _locFile.Get("Button_1StepLeft", "(1 step left)"), ToolTipIdentifier = "d4"},
                                  new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().deleteConfirm5Final, Tooltip = _locFile.Get("Button_Click", "(Click here and it's gone for good...)"), ToolTipIdentifier = "d5"}
                              },
                ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
            };

            // The folder is deleted, then the tree is refreshed and the selection cleared, in the
            // same order as for a file.
            deleteFolder.Click += (s, e) =>
            {
                e.Data.Delete();
                treeSelector.Refresh();
                treeSelector.ClearSelection();
            };
            // Toggle button for building-bar favourites; ButtonInfoCurrent is the variant for a
            // design that is already a favourite.
            var currentProject = new TreeSelectorCurrentProject<BlueprintFile, BlueprintFolder>
            {
                ButtonInfo = new ButtonInfo
                {
                    Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().favouriteButton,
                    Tooltip = _locFile.Get("Button_Favourite_Tip", "Add this vehicle to your list of favourites for the building bar."), 
                    ToolTipIdentifier = "fav"
                },

                ButtonInfoCurrent = new ButtonInfo
                {
                    Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().favouriteNowButton,
                    Tooltip = _locFile.Get("Button_FavouriteNow_Tip", "Remove this vehicle from your list of favourites for the building bar."), 
                    ToolTipIdentifier = "favCurrent"
                }

            };

            // b is the current state: true removes the favourite, false adds a standard player
            // design under the file's name and then saves the profile modules whose ModuleType is
            // Persistence.
            currentProject.fnOnClick = (file, folder, b) =>
            {
                if (b)
                {
                    // The path relative to the player's "Constructables" folder is the key;
                    // adding, removing and checking must all build it the same way or the toggle
                    // state stops matching.
                    var stringToCheck = file.GetFilePathRelativeToPlayerFolder("Constructables");
                        _favourites.RemovePlayerFavourite(stringToCheck);

                }
                else
                {
                    var stringToCheck = file.GetFilePathRelativeToPlayerFolder("Constructables");
                    _favourites.AddFavourite(new FavouriteDesign(file.Name, FavouriteDesignFileSource.Player, stringToCheck, enumBlueprintType.standard));
                    ProfileManager.Instance.Save(t => t.ModuleType == ModuleType.Persistence);
                }
            };


            // Both toggle buttons are hidden inside read-only folders.
            currentProject.ShowCondition = (td,ts) => !ts.IsReadOnly;

            // Asks the favourites module by the same relative path whether this file is already a
            // favourite.
            currentProject.IsCurrent = (td) =>
            {
                var stringToCheck = td.GetFilePathRelativeToPlayerFolder("Constructables");
                return _favourites.CheckIfDesignIsFavourited(stringToCheck);
            };


            // Second toggle, which chooses the design the designer spawns with by default.
            var currentMainProject = new TreeSelectorCurrentProject<BlueprintFile, BlueprintFolder>
            {
                ButtonInfo =
                    new ButtonInfo {Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().currentProjectButton, Tooltip = _locFile.Get("Button_DefaultDesignerSpawn_Tip", "Make this the default designer spawn instead of the starting raft."), ToolTipIdentifier = "project"},
                ButtonInfoCurrent =
                    new ButtonInfo
                    {
                        Style = Constants.Get.IsUnitTesting ? null : R_Ui.SO_TreeView.Get().currentProjectNowButton,
                        Tooltip = _locFile.Get("Button_DefaultDesignerSpawnCurrent_Tip", "This <b>is</b> the default designer spawn. Click to use to the standard starting raft instead."), 
                        ToolTipIdentifier = "projectNow"
                    }
            };

            // b true wipes the default so the designer goes back to the starting raft; false
            // stores this file's relative path as the default and saves.
            currentMainProject.fnOnClick = (file, folder, b) =>
            {
                if (b)
                {
                    _persistence.WipeDesignerDefaultConstruct();
                }
                else
                {

                    var stringToCheck = file.GetFilePathRelativeToPlayerFolder("Constructables");
                    _persistence.SetDesignerDefaultConstructableName(stringToCheck);
                    ProfileManager.Instance.Save(t => t.ModuleType == ModuleType.Persistence);
                }
            };

            currentMainProject.ShowCondition = (td,ts) => !ts.IsReadOnly;

            // The file counts as current when its relative path matches the stored default spawn.
            currentMainProject.IsCurrent = (td) =>
            {
                var stringToCheck = td.GetFilePathRelativeToPlayerFolder("Constructables");
                return _persistence.IsDefaultDesignerSpawn(stringToCheck);
            };

            //add all the actions to the gui element
            treeSelector.SourceActions.Add(pasteFile);
            // Actions are added in this order: paste and new folder at folder level, then cut,
            // default spawn, favourite and delete per file, then delete folder.
            treeSelector.SourceActions.Add(newFolder);
            treeSelector.DataActions.Add(cutFile);
            treeSelector.DataActions.Add(currentMainProject);
            treeSelector.DataActions.Add(currentProject);
            treeSelector.DataActions.Add(deleteFile);
            treeSelector.SourceActions.Add(deleteFolder);
            // Reached only on a cache miss, so Dictionary.Add does not meet a duplicate key here.
            FileSelectors.Add(root.CacheKey, treeSelector);
            return treeSelector;
        }

        /// <summary>
        /// A separate cache for planet browsers, also keyed by the root CacheKey.
        /// </summary>
        private static readonly Dictionary<string, TreeSelectorGuiElement<PlanetFile, PlanetFolder>> WorldSpecFileSelectors =
            new Dictionary<string, TreeSelectorGuiElement<PlanetFile, PlanetFolder>>();

        /// <summary>
        ///     Get's a tree structure for a file browser from a root folder
        ///     completely copied from the above, but for the world specification files
        /// </summary>
        public static TreeSelectorGuiElement<PlanetFile, PlanetFolder> GetFileBrowserFor(PlanetFolder root)
        {
            // Built like the blueprint browser, but with no favourite, default-spawn or
            // delete-folder actions, and styles are fetched without the unit-testing check.
            TreeSelectorGuiElement<PlanetFile, PlanetFolder> treeSelector;
            // A cache hit returns the planet browser built earlier for this root.
            if (WorldSpecFileSelectors.TryGetValue(root.CacheKey, out TreeSelectorGuiElement<PlanetFile, PlanetFolder> selector))
            {
                return selector;
            }

            // Newest first, in the same way as the blueprint browser; a subfolder that is not a
            // PlanetFolder makes Cast throw.
            treeSelector =
                new TreeSelectorGuiElement<PlanetFile, PlanetFolder>(
                    root,
                    GetDisplayStringFor,
                    fo => fo.Name,
                    fo => fo.GetFiles(),
                    fo => fo.GetFolders().Cast<PlanetFolder>(),
                    t => t.Sort((x, y) => y.ModifiedTime.CompareTo(x.ModifiedTime)));
            //newest first sorting
            var newFolder =
                new TreeSelectorTextAction<PlanetFolder, PlanetFolder> //Create a new action that allows us to create a new folder                                                                                                   
                {
                    Label = _locFile.Get("Action_NewFolder", "New Folder"),
                    CreateStyle = R_Ui.SO_TreeView.Get().beingNewFolder,
                    CancelStyle = R_Ui.SO_TreeView.Get().endNewFolder,
                    SubmitStyle = R_Ui.SO_TreeView.Get().makeNewFolder,
                    ShowCondition = d => !d.IsReadOnly
                };
            //When we get submitted we get the callback and create the new folder
            newFolder.Submit += (s, e) =>
            {
                // Creates the folder in the one being viewed and refreshes so it appears.
                treeSelector.CurrentSource.CreateFolder(e.Text);
                treeSelector.Refresh();
            };

            // The same six-click confirmation chain as for blueprints, with the same tooltip keys.
            var deleteFile = new TreeSelectorConfirmedButtonAction<PlanetFile, PlanetFolder>
            {
                DefaultButton = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().delete, Tooltip = _locFile.Get("Button_DeleteBlueprint", "Delete blueprint (5 step confirmation)"), ToolTipIdentifier = "d0"},
                ConfirmButtons = {new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm1, Tooltip = _locFile.Get("Button_4StepsLeft", "(4 steps left)"), ToolTipIdentifier = "d1"}, 
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm2, Tooltip = _locFile.Get("Button_3StepsLeft", "(3 steps left)"), ToolTipIdentifier = "d2"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm3, Tooltip = _locFile.Get("Button_2StepsLeft", "(2 steps left)"), ToolTipIdentifier = "d3"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm4, Tooltip = _locFile.Get("Button_1StepLeft", "(1 step left)"), ToolTipIdentifier = "d4"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm5Final, Tooltip = _locFile.Get("Button_Click", "(Click here and it's gone for good...)"), ToolTipIdentifier = "d5"}},
                ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
            };

            // Deletes the planet file and refreshes the tree.
            deleteFile.Click += (s, e) =>
            {
                e.Data.Delete();
                treeSelector.Refresh();
            };

            var cutFile =
                new TreeSelectorCut<PlanetFile, PlanetFolder>
                {
                    NotSelectedButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().beginCut},
                    SelectedButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().endCut},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
                };

            // PasteSpecification binds to the PlanetFolder/PlanetFile overload, an exact match;
            // moved files are named by FileName.
            var pasteFile =
                new TreeSelectorPaste<PlanetFolder, PlanetFile>(cutFile.GetSelectedList())
                {
                    PasteButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().paste, Image = R_Ui.SO_TreeView.Get().pasteImage},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly,
                    fnPasteFile = PasteSpecification,
                    NameGetter = d => d.FileName
                };

            // Refreshes after a paste so the tree shows where the file went.
            pasteFile.Click += (s, e) => treeSelector.Refresh();

            //add all the actions to the gui element
            treeSelector.SourceActions.Add(pasteFile);
            treeSelector.SourceActions.Add(newFolder);
            treeSelector.DataActions.Add(cutFile);
            treeSelector.DataActions.Add(deleteFile);
            // Cached only after every action is attached, so later lookups get the complete
            // element.
            WorldSpecFileSelectors.Add(root.CacheKey, treeSelector);
            return treeSelector;
        }

        /// <summary>
        /// Moves a cut blueprint into folder. If any file already in folder has the same path as
        /// the cut file, for example when pasting into the folder it already sits in, it only logs
        /// and leaves both in place.
        /// </summary>
        public static void PasteBlueprint(BlueprintFolder folder, BlueprintFile file)
        {
            //first check if we have any files that match....
            var _fileContents = folder.GetFiles();
            // Set to true by any matching path; the loop keeps going but the result is the same.
            var _isThere = false;
            foreach (var _bpName in _fileContents)
            {
                // Compares full paths as strings, so the match depends on exact text, including
                // case.
                if (_bpName.TempGetFilePath() == file.TempGetFilePath())
                {//if we see the name, flag
                    _isThere = true;
                }
            }
            if (_isThere == false)
            {//if there is not one, continue on as normal
                // Copy comes before delete, so if CopyTo throws, Delete is never reached and the
                // original stays.
                file.CopyTo(folder);
                file.Delete();
            }
            else
            {//early exit
                AdvLogger.LogInfo("File already exists.. no copy should happen.", LogOptions.LogToFile);
            }
        }

        /// <summary>
        /// The same move as PasteBlueprint, for planet files.
        /// </summary>
        public static void PasteSpecification(PlanetFolder folder, PlanetFile file)
        {
            //first check if we have any files that match....
            var _fileContents = folder.GetFiles();
            // Becomes true if any file in the target folder has the cut file's path.
            var _isThere = false;
            foreach (var _bpName in _fileContents)
            {
                // Compares the full paths of the target folder's files with the cut file's path.
                if (_bpName.TempGetFilePath() == file.TempGetFilePath())
                {//if we see the name, flag
                    _isThere = true;
                }
            }
            if (_isThere == false)
            {//if there is not one, continue on as normal
                // Copy first, then delete the original, so the file moves rather than duplicates.
                file.CopyTo(folder);
                file.Delete();
            }
            else
            {//early exit
                AdvLogger.LogInfo("File already exists.. no copy should happen.", LogOptions.LogToFile);
            }
        }

        /// <summary>
        /// Generic version of the above
        /// </summary>
        public static void PasteSpecification<TFolder, TFile>(TFolder folder, TFile file) where TFolder : BaseFolder<TFile> where TFile : BaseFile
        {
            //first check if we have any files that match....
            var _fileContents = folder.GetFiles();
            // Same duplicate-path check as the typed versions above.
            var _isThere = false;
            foreach (var _bpName in _fileContents)
            {
                // Full paths are compared as plain strings.
                if (_bpName.TempGetFilePath() == file.TempGetFilePath())
                {//if we see the name, flag
                    _isThere = true;
                }
            }
            if (_isThere == false)
            {//if there is not one, continue on as normal
                // Copies through the folder's AddCopy, which reports success; the original is
                // deleted only when it returns true, so a failed copy leaves the file where it
                // was.
                var didCopy = folder.AddCopy(file);
                if (didCopy)
                {
                    file.Delete();
                }
            }
            else
            {//early exit
                AdvLogger.LogInfo("File already exists.. no copy should happen.", LogOptions.LogToFile);
            }
        }


        /// <summary>
        /// Keyed by CacheKey together with the file and folder types, so one root viewed through
        /// different type pairs gets separate browsers; Tuple compares its items for equality, not
        /// the reference.
        /// </summary>
        private static readonly Dictionary<Tuple<string, Type, Type>, ITreeSelectorGuiElement> GenericFileSelectors =
            new Dictionary<Tuple<string, Type, Type>, ITreeSelectorGuiElement>();

        /// <summary>
        ///     Get's a tree structure for a file browser from a root folder
        ///     for any file and folder type, with the display name of each file given by the passed function
        /// </summary>
        public static TreeSelectorGuiElement<TFile, TFolder> GetFileBrowserFor<TFile, TFolder>(TFolder root, Func<TFile, string> fnDisplayNameFromFile)
            where TFile : BaseFile where TFolder : BaseFolder<TFile>
        {
            // Declared first so the handlers below can capture it before it is assigned.
            TreeSelectorGuiElement<TFile, TFolder> treeSelector;

            // The stored value is the non-generic interface, so a hit is cast back to the concrete
            // generic type; the type pair in the key ensures the cast matches.
            if (GenericFileSelectors.TryGetValue(new Tuple<string, Type, Type>(root.CacheKey, typeof(TFile), typeof(TFolder)), out var selector))
            {
                return (TreeSelectorGuiElement<TFile, TFolder>) selector;
            }

            // Display text comes from the caller's function instead of a GetDisplayStringFor
            // overload; sorting is newest first, as in the other browsers.
            treeSelector =
                new TreeSelectorGuiElement<TFile, TFolder>(
                    root,
                    fnDisplayNameFromFile,
                    fo => fo.Name,
                    fo => fo.GetFiles(),
                    fo => fo.GetFolders().Cast<TFolder>(),
                    t => t.Sort((x, y) => y.ModifiedTime.CompareTo(x.ModifiedTime)));
            //newest first sorting

            var newFolder =
                new TreeSelectorTextAction<TFolder, TFolder>
                {
                    Label = _locFile.Get("Action_NewFolder", "New Folder"),
                    CreateStyle = R_Ui.SO_TreeView.Get().beingNewFolder,
                    CancelStyle = R_Ui.SO_TreeView.Get().endNewFolder,
                    SubmitStyle = R_Ui.SO_TreeView.Get().makeNewFolder,
                    ShowCondition = d => !d.IsReadOnly
                };
            //When we get submitted we get the callback and create the new folder
            newFolder.Submit += (s, e) =>
            {
                // Creates the named folder inside the one being viewed, then refreshes so it
                // shows.
                treeSelector.CurrentSource.CreateFolder(e.Text);
                treeSelector.Refresh();
            };

            // Same six-click chain, but with a file-neutral tooltip for the first button.
            var deleteFile = new TreeSelectorConfirmedButtonAction<TFile, TFolder>
            {
                DefaultButton = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().delete, Tooltip = _locFile.Get("Button_DeleteFile", "Delete file (5 step confirmation)"), ToolTipIdentifier = "d0"},
                ConfirmButtons = {new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm1, Tooltip = _locFile.Get("Button_4StepsLeft", "(4 steps left)"), ToolTipIdentifier = "d1"}, 
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm2, Tooltip = _locFile.Get("Button_3StepsLeft", "(3 steps left)"), ToolTipIdentifier = "d2"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm3, Tooltip = _locFile.Get("Button_2StepsLeft", "(2 steps left)"), ToolTipIdentifier = "d3"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm4, Tooltip = _locFile.Get("Button_1StepLeft", "(1 step left)"), ToolTipIdentifier = "d4"},
                                  new ButtonInfo {Style = R_Ui.SO_TreeView.Get().deleteConfirm5Final, Tooltip = _locFile.Get("Button_Click", "(Click here and it's gone for good...)"), ToolTipIdentifier = "d5"}},
                ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
            };

            // Deletes, refreshes, then clears the selection so the removed file is not left
            // selected.
            deleteFile.Click += (s, e) =>
            {
                e.Data.Delete();
                treeSelector.Refresh();
                treeSelector.ClearSelection();
            };

            var cutFile =
                new TreeSelectorCut<TFile, TFolder>
                {
                    NotSelectedButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().beginCut},
                    SelectedButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().endCut},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly
                };

            // For generic TFolder and TFile only the generic PasteSpecification fits, so its type
            // arguments are inferred from the delegate type.
            var pasteFile =
                new TreeSelectorPaste<TFolder, TFile>(cutFile.GetSelectedList())
                {
                    PasteButtonInfo = new ButtonInfo {Style = R_Ui.SO_TreeView.Get().paste, Image = R_Ui.SO_TreeView.Get().pasteImage},
                    ShowCondition = d => !treeSelector.CurrentSource.IsReadOnly,
                    fnPasteFile = PasteSpecification,
                    NameGetter = d => d.FileName
                };

            // Refreshes after a paste so the moved file appears in place.
            pasteFile.Click += (s, e) => treeSelector.Refresh();

            //add all the actions to the gui element
            treeSelector.SourceActions.Add(pasteFile);
            treeSelector.SourceActions.Add(newFolder);
            treeSelector.DataActions.Add(cutFile);
            treeSelector.DataActions.Add(deleteFile);
            // Stored under the same three-part key used for the lookup above.
            GenericFileSelectors.Add(new Tuple<string, Type, Type>(root.CacheKey, typeof(TFile), typeof(TFolder)), treeSelector);
            return treeSelector;
        }

        /// <summary>
        ///     Get's a tree structure for a file browser from a root folder
        ///     using each file's name as its display name
        /// </summary>
        public static TreeSelectorGuiElement<TFile, TFolder> GetFileBrowserFor<TFile, TFolder>(TFolder root) where TFile : BaseFile where TFolder : BaseFolder<TFile>
        {
            // Shows each file by its Name property.
            return GetFileBrowserFor<TFile, TFolder>(root, file => file.Name);
        }
        #endregion

        

        
    }
}
