/*
 * Shows campaign or adventure save slots in a three-column table and lets the player load, delete,
 * or save into a slot. Each window build asks the shared CampaignSaveInfoHolder to rescan the
 * slots for one planet file and save type. Button callbacks then set that holder's Selection, and
 * Load, Delete and Save read it back. The load screen browses Planet.i.File until the player opens
 * a tree selector of planet files; after that, the selector's current file decides whose saves are
 * listed. The two multiplayer subclasses fix the save type, turn off planet browsing, and hand the
 * chosen slot number to the lobby instead of changing mode themselves.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Persistence.PlanetFileSaving;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class CampaignLoadUi : ConsoleUi<CampaignSaveInfoHolder>
    {
        public CampaignLoadUi(CampaignSaveInfoHolder focus) : base(focus)
        {
        }

        public CampaignLoadUi() : base(new CampaignSaveInfoHolder())
        {
        }

        public SaveFileType Type { get; set; } = SaveFileType.Campaign;

        /// <summary>
        /// Returns true for every save while the filter is -1. Otherwise the save's instance id
        /// must equal the filter, so a null header gives false.
        /// </summary>
        public bool InstanceAllowed(ObjectId header)
        {
            if (OnlyShowForThisInstance == -1) return true;
            return header?.Id == OnlyShowForThisInstance;
        }

        public static ILocFile _locFile;

        static CampaignLoadUi()
        {
            _locFile = Loc.GetFile("Campaign_Saving_LoadUI");
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0,
                _locFile.Format("WindowTitle", "{0} selector",
                    Type == SaveFileType.Campaign
                        ? _locFile.Get("String_Campaign", "Campaign")
                        : _locFile.Get("String_Adventure", "Adventure")),
                new CentralRectangle(.6f, .9f));
            window.DisplayTextPrompt = false;

            // A tree selector exists only after ShowPlanetSelector has run. Until then, the saves
            // of the currently loaded planet are listed.
            _planetFile = _treeSelector?.CurrentData ?? Planet.i.File;

            // Refills _focus.Saves on every rebuild. This is how a deletion or a different planet
            // choice shows up in the table.
            _focus.GetSaveNames(_planetFile, Type);

            var height = 30f;

            if (AllowPlanetChange)
            {
                if (_treeSelector != null)
                {
                    var panel = window.Screen.AddSegment<ScreenSegmentTreeViewPopUp>(
                        new ScreenSegmentTreeViewPopUp(window.Screen, _treeSelector)
                            {Height = (int) (UnityEngine.Screen.height * .15f)});
                    panel.SpaceAbove = height;
                    panel.SpaceBelow = height;
                    // Changing the tree selection rebuilds the window, and the rebuild reads
                    // CurrentData again at the top of this method.
                    _treeSelector.SetOnSelectionChangedCallback(x => TriggerRebuild());
                }
                else
                {
                    var holder = window.Screen.CreateStandardHorizontalSegment();
                    holder.SpaceAbove = height;
                    holder.SpaceBelow = 30;

                    holder.AddInterpretter(Button.Quick(
                        _locFile.Format("Button_BrowseSavesOf",
                            "You are currently on the Planet of <color=cyan>{0}</color>. Click to browse saves of other planets.",
                            _planetFile.FileName),
                        _locFile.Get("Button_BrowseSavesOf_Tip",
                            "Show the planet selector to see save games you have on other planets"),
                        ShowPlanetSelector));
                }
            }

            // Rounds the slot count up to a whole number of rows for three columns. For example,
            // 10 saves give (10+2)/3 = 4. With 0 saves this is 0 and the loop below never runs.
            var horizontals = (_focus.Saves.Length + 2) / 3;

            var table = window.Screen.CreateTableSegment(3, horizontals);
            table.SqueezeTable = false;
            table.SpaceBelow = 30f;

            // Cell indexes are (i % horizontals, i / horizontals), so slots fill one column before
            // the next. With 10 saves and 4 rows, slot index 5 goes to (1, 1) and index 9 goes to
            // (1, 2).
            for (var i = 0; i < _focus.Saves.Length; i++)
            {
                var save = _focus.Saves[i];

                // Checked before the validity branches. A valid save from another instance is
                // drawn in red and can only be selected, and `continue` keeps it out of the normal
                // Valid branch. It also can't be loaded, because the Load button's condition
                // applies the same instance test.
                if (save.Valid == CampaignSaveInfo.Validity.Valid && !InstanceAllowed(save.InstanceId))
                {
                    var wrongButton = table.AddInterpretter(Button.Quick(
                            _locFile.Format("Button_WrongCampaign", "{0} : {1} <b>(WRONG CAMPAIGN!)</b>\n\t{2}",
                                save.Slot.ToString().PadLeft(2, '\u2007'), save.Name, save.Time),
                            new ToolTip(
                                _locFile.Get("Button_WrongCampaign_Tip",
                                    "This save is for a different campaign map."), 200f),
                            () => _focus.Selection = save.Slot), i % horizontals,
                        i / horizontals);

                    wrongButton.Color = M.m<Color>(new Color(.5f, 0, 0, .75f));
                    wrongButton.TextColor = M.m<Color>(new Color(.5f, 0, 0, .75f));
                    continue;
                }

                // Empty slots get a no-op click, so they can never become the selection here.
                if (save.Valid == CampaignSaveInfo.Validity.Empty)
                {
                    var emptyButton = table.AddInterpretter(Button.Quick(
                            "-\n-", null, () => { }), i % horizontals,
                        i / horizontals);

                    emptyButton.Color = M.m<Color>(new Color(0, 0, 0, 0.5f));
                    emptyButton.TextColor = M.m<Color>(new Color(0, 0, 0, 0.5f));
                }
                else if (save.Valid == CampaignSaveInfo.Validity.Valid)
                {
                    var okButton = table.AddInterpretter(Button.Quick(
                            save.Slot.ToString().PadLeft(2, '\u2007') + " : " + save.Name + "\n\t<<" + save.Time + ">>",
                            new ToolTip(_locFile.Get("Tip_Click", "Click to select, click again to load"), 200f),
                            () =>
                            {
                                // Clicking a slot selects it, and clicking the already selected
                                // slot loads it.
                                if (_focus.Selection == save.Slot)
                                    LoadSelected();
                                else
                                    _focus.Selection = save.Slot;
                            }), i % horizontals,
                        i / horizontals);

                    // This colour is computed each time from the current Selection, so only the
                    // selected slot turns green.
                    okButton.Color = M.m<Color>(() => _focus.Selection != save.Slot ? Color.white : Color.green);
                    okButton.Justify = TextAnchor.MiddleLeft;
                }
                else if (save.Valid == CampaignSaveInfo.Validity.Broken)
                {
                    var brokenButton = table.AddInterpretter(Button.Quick(
                            _locFile.Format("Button_Corrupt", "{0} : {1} <b>(CORRUPT!)</b>\n\t{2}",
                                save.Slot.ToString().PadLeft(2, '\u2007'), save.Name, save.Time),
                            new ToolTip(
                                _locFile.Format("Button_Corrupt_Tip", "Save is corrupt:\n<i>{0}</i>",
                                    save.BrokenString), 200f),
                            () => _focus.Selection = save.Slot), i % horizontals,
                        i / horizontals);

                    brokenButton.Color = M.m<Color>(new Color(.5f, 0, 0, .75f));
                    brokenButton.TextColor = M.m<Color>(new Color(.5f, 0, 0, .75f));
                }
                else if (save.Valid == CampaignSaveInfo.Validity.OutOfDate)
                {
                    var outOfDateButton = table.AddInterpretter(Button.Quick(
                            _locFile.Format("Button_OutOfDate", "{0} : {1} <b>(OUT OF DATE!)</b>\n\t{2}",
                                save.Slot.ToString().PadLeft(2, '\u2007'), save.Name, save.Time),
                            new ToolTip(
                                _locFile.Format("Button_OutOfDate_Tip",
                                        "Save is out of date, sorry for the inconvenience, there should be a beta branch on steam in which you can continue this campaign :\n<i>{0}</i>",
                                        save.BrokenString),
                                    200f),
                            () => _focus.Selection = save.Slot), i % horizontals,
                        i / horizontals);

                    outOfDateButton.Color = M.m<Color>(new Color(.5f, 0, 0, .75f));
                    outOfDateButton.TextColor = M.m<Color>(new Color(.5f, 0, 0, .75f));
                }
            }

            var loadDeleteRow = window.Screen.CreateStandardHorizontalSegment();
            loadDeleteRow.SpaceBelow = height;
            loadDeleteRow.SpaceAbove = height;
            var loadButton = loadDeleteRow.AddInterpretter(new Button(
                    M.m<string>(() => _locFile.Format("Button_Load", "Load \"{0}\"", _focus.SelectionName)),
                M.m(new ToolTip(_locFile.Get("Button_Load_Tip", "Load selected save"), 200f)),
                null, LoadSelected));

            // Load is offered only for a valid selection that also passes the instance filter.
            // Broken, out-of-date and wrong-campaign slots can be selected but not loaded.
            loadButton.SetConditionalDisplayFunction(() =>
                _focus.SelectionValid && InstanceAllowed(_focus.SelectedSave.InstanceId));

            var deleteButton = loadDeleteRow.AddInterpretter(new Button(
                    M.m<string>(() => _locFile.Format("Button_Delete", "Delete \"{0}\"", _focus.SelectionName)),
                M.m(new ToolTip(_locFile.Get("Button_Delete_Tip", "Delete selected save"), 200f)),
                null, DeleteSelected));

            // Delete is offered whenever the selected slot exists, whatever its validity, so
            // broken saves can be removed.
            deleteButton.SetConditionalDisplayFunction(() =>
                _focus.SelectionExists);

            // Copies the button's current style before turning off stretchWidth, rather than
            // changing the existing style object.
            var newStyle = new StylePlus(deleteButton.Style.Get());
            newStyle.Style.stretchWidth = false;
            deleteButton.Style = M.m<StylePlus>(newStyle);

            return window;
        }

        /// <summary>
        /// The multiplayer subclasses set this to false. A rebuild then shows neither the tree view
        /// nor the browse button.
        /// </summary>
        public bool AllowPlanetChange = true;
        /// <summary>
        /// -1 turns instance filtering off. Any other value limits loading to saves whose
        /// InstanceId.Id matches it.
        /// </summary>
        public int OnlyShowForThisInstance = -1;
        /// <summary>
        /// Profile data marked per-instance is saved before loading, and LastSaveTime is reset to
        /// now. The mode change then gets the planet (loaded first if needed), the save type, the
        /// selected slot, and whether the planet file sits under the streaming worlds folder.
        /// </summary>
        protected virtual void LoadSelected()
        {
            GUISoundManager.GetSingleton().PlayBeep();

            ProfileManager.Instance.Save(t => t.ModuleTypeSpecific == ModuleTypeSpecific.PerInstance);

            CampaignSaveInfoHolder.LastSaveTime = Time.realtimeSinceStartup;

            ModeChanger.Instance.InitiateChangeSequence(new LoadGameOptions(
                PlanetLoader.LoadThisPlanetIfNeccessary(_planetFile, ThingsToLoad.All),
                Type, _focus.Selection,
                _planetFile.IsInThisFolderOrOneOfItsSubFolders(Get.PermanentPaths.StreamingWorldsDir()
                    .ToString())));

            // Closes this window once the mode change has been started.
            DeactivateGui();
        }

        private void DeleteSelected()
        {
            // Does nothing, not even opening the confirmation, when the slot's folder is already
            // gone.
            if (!Directory.Exists(_focus.SelectedSave.FolderPath))
                return;

            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_Confirmation", "Confirmation"),
                _locFile.Format("Popup_Confirmation_Tip",
                    "Are you sure you want to delete <<{0}>>? The save slot folder {0} will be renamed to {0}_deleted so you should be able to restore the save slot if you need to.",
                    _focus.SelectionName), x =>
                {
                    // Only a "Yes" answer acts; "No" leaves the slot and the window untouched.
                    if (x)
                    {
                        // Deletes from _planetFile, so the slot is removed from the planet whose
                        // saves are being browsed.
                        if (new PlanetFileSaveLoad().DeleteSlot(_planetFile, _focus.SelectedSave.Slot, Type))
                            GUISoundManager.GetSingleton().PlaySuccess();
                        else
                            GUISoundManager.GetSingleton().PlayFailure();

                        // Rebuilds so GetSaveNames rescans and the deleted slot shows with its new
                        // state.
                        TriggerRebuild();
                    }
                }, "Yes", "No"));
        }

        private PlanetFile _planetFile = null;
        private TreeSelectorGuiElement<PlanetFile, PlanetFolder> _treeSelector;
        /// <summary>
        /// Builds a file browser over the combined planet folder and rebuilds. The next
        /// BuildInterface swaps the browse button for this tree view and reads its CurrentData.
        /// </summary>
        private void ShowPlanetSelector()
        {
            _treeSelector = FtdGuiUtils.GetFileBrowserFor(GameFolders.GetCombinedPlanetFolder());
            _treeSelector.ScaleTheUi = false;
            TriggerRebuild();
        }
    }




    /// <summary>
    /// Save-side counterpart of CampaignLoadUi. It always writes to the currently loaded planet's
    /// file, and each slot is an editable cell that calls Save with the slot and its typed name.
    /// </summary>
    public class CampaignSaveUi : ConsoleUi<CampaignSaveInfoHolder>
    {
        public CampaignSaveUi() : base(new CampaignSaveInfoHolder())
        {
        }

        public SaveFileType Type { get; set; } = SaveFileType.Campaign;

        public static ILocFile _locFile;

        static CampaignSaveUi()
        {
            _locFile = Loc.GetFile("Campaign_Saving_SaveUI");
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0,
                _locFile.Get("WindowTitle", "Save your game state"),
                new CentralRectangle(.6f, .6f));
            window.DisplayTextPrompt = false;

            // Unlike the load screen, there is no planet choice here; slots are read from
            // Planet.i.File.
            _focus.GetSaveNames(Planet.i.File, Type);

            // Same layout as the load table: ceil(count / 3) rows, filled with i % horizontals and
            // i / horizontals.
            var horizontals = (_focus.Saves.Length + 2) / 3;

            var table = window.Screen.CreateTableSegment(3, horizontals);
            table.SqueezeTable = false;
            table.SpaceBelow = 30f;
            table.SpaceAbove = 30f;

            for (var i = 0; i < _focus.Saves.Length; i++)
            {
                var save = _focus.Saves[i];

                // Seeds the editable name before the cell is built. A valid slot starts with its
                // current name, and any other slot starts with the localised "New Save".
                save.TempName = save.Valid == CampaignSaveInfo.Validity.Valid
                    ? save.Name
                    : _locFile.Get("String_NewSave", "New Save");

                // The cell is given a display text, a getter and setter for TempName, the save
                // action, a check for whether the slot is valid, and a tooltip.
                var subjectMaker = table.AddInterpretter(new SubjectiveSaveMaker<CampaignSaveInfo>(save,
                        M.m<CampaignSaveInfo>(x =>
                            x.Slot.ToString().PadLeft(2, '\u2007') + " : " + x.Name + "\n\t<color=cyan>" + x.Time +
                            "</color>"),
                        M.m<CampaignSaveInfo>(x => x.TempName),
                        (x, val) => x.TempName = val,
                        x => Save(x.Slot, x.TempName),
                        M.m<CampaignSaveInfo>(x => x.Valid == CampaignSaveInfo.Validity.Valid),
                        M.m<CampaignSaveInfo>(
                            new ToolTip(_locFile.Format("Tip_OpenSaveDialog", "Click to open save dialog"), 200f))),
                    i % horizontals, i / horizontals);

                subjectMaker.Justify = TextAnchor.MiddleLeft;
            }

            window.Screen.AddBackgroundImage();

            return window;
        }

        /// <summary>
        /// Returns true after writing the slot, saving per-instance profile data, resetting
        /// LastSaveTime, showing a success popup and closing the window. Any exception along the
        /// way is logged and gives false, even if it is thrown after SaveToSlot has already written
        /// the slot.
        /// </summary>
        public bool Save(int slot, string name)
        {
            try
            {
                _focus.Selection = slot;
                new PlanetFileSaveLoad().SaveToSlot(Planet.i.File, slot, Type, name);
                ProfileManager.Instance.Save(t => t.ModuleTypeSpecific == ModuleTypeSpecific.PerInstance);
                CampaignSaveInfoHolder.LastSaveTime = Time.realtimeSinceStartup;
                GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_SaveSuccessful", "Save Successful"),
                    _locFile.Get("Popup_SaveSuccessful_Tip", "Save completed successfully")));
                // In a connected session, every chat reader is told who saved.
                if (Net.IsConnected)
                {
                    ChatGUI.Instance.ForceNewPost("Server",
                        _locFile.Format("String_Saved", "{0} saved the game", ProfileManager.Instance.GetDisplayName()));
                }

                // Rebuilds before deactivating, so the holder's slot list is rescanned after the
                // write.
                TriggerRebuild();
                DeactivateGui();
                return true;
            }
            catch (Exception ex)
            {
                AdvLogger.LogException(_locFile.Get("Error_SaveFailed", "Save failed with unhandled exception"), ex,
                    LogOptions.Error | LogOptions.LogToCentralHub);
                return false;
            }
        }
    }




    /// <summary>
    /// Campaign loading from the multiplayer lobby, using a caller-supplied holder. Planet browsing
    /// is disabled, and loading passes only the selected slot to the lobby.
    /// </summary>
    public class MultiplayerCampaignLoadUi : CampaignLoadUi
    {
        private readonly TheLobby _lobby;

        public MultiplayerCampaignLoadUi(CampaignSaveInfoHolder focus, TheLobby lobby) : base(focus)
        {
            _lobby = lobby;
            Type = SaveFileType.Campaign;
            AllowPlanetChange = false;
        }

        /// <summary>
        /// Unlike the base method, this neither resets LastSaveTime nor starts a mode change
        /// itself.
        /// </summary>
        protected override void LoadSelected()
        {
            GUISoundManager.GetSingleton().PlayBeep();
            ProfileManager.Instance.Save(t => t.ModuleTypeSpecific == ModuleTypeSpecific.PerInstance);

            var slot = _focus.Selection;

            _lobby.LoadThisCampaignSave(slot);

            DeactivateGui();
        }
    }




    /// <summary>
    /// Adventure version of the lobby loader; it differs from MultiplayerCampaignLoadUi only in its
    /// save type and the lobby method it calls.
    /// </summary>
    public class MultiplayerAdventureLoadUi : CampaignLoadUi
    {
        private readonly TheLobby _lobby;

        public MultiplayerAdventureLoadUi(CampaignSaveInfoHolder focus, TheLobby lobby) : base(focus)
        {
            _lobby = lobby;
            Type = SaveFileType.Adventure;
            AllowPlanetChange = false;
        }

        protected override void LoadSelected()
        {
            GUISoundManager.GetSingleton().PlayBeep();
            ProfileManager.Instance.Save(t => t.ModuleTypeSpecific == ModuleTypeSpecific.PerInstance);

            var slot = _focus.Selection;

            _lobby.LoadThisAdventureSave(slot);

            DeactivateGui();
        }
    }
}
