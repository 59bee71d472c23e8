/*
 * Builds the spawner's console window. The window has a blueprint tree picker, two buttons that
 * act on the current selection, and sliders, a toggle and a text input bound by property name to
 * the focused spawner's SpawnerData. The first button loads the selection straight away. The
 * second stores the selection's folder-relative path as the ACB spawn name and sets the built-in
 * toggle. On each OnGui call, the shared exists flag is recomputed before the base drawing runs.
 * The valid/invalid label, its colour and tooltip, and the Test spawn button's visibility all read
 * that flag. Offline, exists comes from local blueprint lookups; online, it comes from blueprint
 * transfer requests.
 */
using System;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Modes.Common.LoadSaveUis;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.BlueprintSpawner
{
    public class SpawnerUi : ConsoleUi<Spawner>
    {
        public SpawnerUi(Spawner focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Vehicle spawner"), new ScaledRectangle(10f, 10f, 500f, 780f));
            window.DisplayTextPrompt = false;

            // The popup is bound to options.TreeSelector, whose selection drives both buttons in
            // the next segment.
            var screenSegmentTreeViewPopUp = window.Screen.AddSegment(new ScreenSegmentTreeViewPopUp(window.Screen, options.TreeSelector));
            screenSegmentTreeViewPopUp.SpaceAbove = 20f;
            screenSegmentTreeViewPopUp.SpaceBelow = 20f;
            
            ScreenSegmentStandard segment = window.Screen.CreateStandardSegment();
            // The segment is hidden until something is selected; the button delegates still check
            // HasSelection themselves.
            segment.SetConditionalDisplay(() => options.TreeSelector.HasSelection);

            // For a selection named Frigate, the label reads "Manually load Frigate". A cost
            // suffix is added only when ResourceCosts is not null.
            segment.AddInterpretter(new SubjectiveButton<VehicleLoadOptions>(options, M.m<VehicleLoadOptions>(delegate(VehicleLoadOptions I)
            {
                if (I.TreeSelector.HasSelection)
                {
                    var label = _locFile.Format("Button_ManuallyLoad", "Manually load {0}", I.TreeSelector.CurrentData.Name);
                    var costSuffix = "";
                    if (I.ResourceCosts != null)
                    {
                        costSuffix = _locFile.Format("Button_ManuallyLoad_Desc", " (cost {0})", GUI_Resources.CostsAndAffordString(I.ResourceCosts.Material));
                    }

                    return label + costSuffix;
                }

                return "";
            }), M.m<VehicleLoadOptions>(new ToolTip(_locFile.Get("Button_ManuallyLoad_Tip", "Once a design has been selected you'll be able to click here to load it."), 200f)), null, delegate(VehicleLoadOptions I)
            {
                if (I.TreeSelector.HasSelection)
                {
                    // Loads the selected design with its alternative source id, then closes the
                    // window.
                    _focus.LoadThisBlueprint(I.TreeSelector.CurrentData.Load(true), I.TreeSelector.CurrentData.GetAlternativeSourceId());
                    DeactivateGui(GuiDeactivateType.Standard);
                }
            }, Array.Empty<string>()));
            
            
            segment.AddInterpretter(new SubjectiveButton<VehicleLoadOptions>(options, M.m<VehicleLoadOptions>(delegate(VehicleLoadOptions I)
            {
                if (I.TreeSelector.HasSelection)
                    return _locFile.Get("Button_ApplyCurrentSelection", "Apply current selection for ACB spawning");
                return "";
            }), M.m<VehicleLoadOptions>(new ToolTip(_locFile.Get("Button_ApplyCurrentSelection_Tip", "Set ACB spawning blueprint name to selected blueprint"), 200f)), null, delegate(VehicleLoadOptions I)
            {
                if (I.TreeSelector.HasSelection)
                {
                    // The selection's path without its extension becomes the Uri that is tested
                    // against the two blueprint roots.
                    var u = new Uri(I.TreeSelector.CurrentData.PathWithoutExtension);
                    
                    // Trailing separators are trimmed and a single '/' is appended. Without it,
                    // IsBaseOf and MakeRelativeUri treat the root's last folder as a file, and the
                    // relative name would start with that folder's name.
                    var built_in = new Uri(GameFolders.GetBuiltInBlueprintSource(false).FullName.TrimEnd(new char[]
                    {
                        '/',
                        '\\'
                    }) + "/");
                    
                    var player_made = new Uri(GameFolders.GetPlayerBlueprintSource().FullName.TrimEnd(new char[]
                    {
                        '/',
                        '\\'
                    }) + "/");

                    // The built-in root is tested first. For a root ending in /BuiltIn/ and a
                    // selection at /BuiltIn/Ships/Frigate, the stored name is Ships/Frigate and
                    // the toggle is set to true.
                    if (built_in.IsBaseOf(u))
                    {
                        _focus.Data.SpawnFromBuiltInSelection.Us = true;
                        // UnescapeDataString turns escapes such as %20 back into spaces, so the
                        // stored name matches the name used for lookups.
                        _focus.Data.DefaultSpawnName.Us = Uri.UnescapeDataString(built_in.MakeRelativeUri(u).ToString());
                    }
                    else if (player_made.IsBaseOf(u))
                    {
                        _focus.Data.SpawnFromBuiltInSelection.Us = false;
                        _focus.Data.DefaultSpawnName.Us = Uri.UnescapeDataString(player_made.MakeRelativeUri(u).ToString());
                    }
                    else
                    {
                        // A path under neither root is only logged, and the spawner data stays
                        // unchanged.
                        AdvLogger.LogError("Found an unowned blueprint at |" + I.TreeSelector.CurrentData.PathWithoutExtension, LogOptions.AddLiteralsToFile | LogOptions.AllowDuplicates);
                    }
                }
            }, Array.Empty<string>()));

            window.Screen.CreateSpace();
            window.Screen.CreateHeader(_locFile.Get("Header_GeneralSettings", "General settings"), _locFile.Get("Header_GeneralSettings_Tip", "Tweak how vehicles are spawned"));
            ScreenSegmentStandard generalSegment = window.Screen.CreateStandardSegment();
            // Controls are bound by property-name strings, so renaming a SpawnerData property
            // means updating the matching string here.
            generalSegment.AddInterpretter(Quick.SliderNub<SpawnerData>(_focus.Data, (SpawnerData x) => "SpawnPointDistance", null));
            generalSegment.AddInterpretter(Quick.SliderNub<SpawnerData>(_focus.Data, (SpawnerData x) => "MaxHoldTime", null));
            generalSegment.AddInterpretter(Quick.SliderPercent<SpawnerData>(_focus.Data, (SpawnerData x) => "HoldUntilCompleteFraction"));
            // With a hold time of 30 and a fraction of 0.5, the text reads "held for 30 seconds
            // AND … at least 50% completion".
            generalSegment.AddInterpretter(SubjectiveDisplay<SpawnerData>.Quick(_focus.Data, M.m<SpawnerData>((SpawnerData x) => _locFile.Format("Display_BlueprintWillRelease", "Blueprint will release when it has been held for {0} seconds AND has been built to at least {1}% completion", x.MaxHoldTime, x.HoldUntilCompleteFraction * 100f))));
            window.Screen.CreateHeader(_locFile.Get("Header_AcbSpawning", "ACB spawning"), _locFile.Get("Header_AcbSpawning_Tip", "Options for automated spawning"));
            
            
            ScreenSegmentStandardHorizontal spawnNameSegment = window.Screen.CreateStandardHorizontalSegment();
            
            spawnNameSegment.AddInterpretter(Quick.TextInput<SpawnerData>(_focus.Data, (SpawnerData x) => "DefaultSpawnName"));
            // The text and tooltip closures read exists each time they are evaluated, so they
            // follow the value set in OnGui.
            var interpretter = spawnNameSegment.AddInterpretter(new StringDisplay(new VA<string>(() => exists ? _locFile.Get("String_Valid", "valid") : _locFile.Get("String_Invalid", "invalid")), new VA<IToolTip>(() => new ToolTip(exists ? _locFile.Get("Tip_BlueprintExists", "The blueprint exists and is ready to be automatically spawned") : _locFile.Get("Tip_BlueprintDoesNotExist", "The blueprint does not exist. Remember to use '/' for folders and select the 'built in' toggle if the blueprint you're trying to spawn is a 'built in' blueprint."), 200f))));
            
            // The text is green when the named blueprint was found and red otherwise.
            interpretter.TextColor = new VA<Color>(() => exists ? Color.green : Color.red);
            
            ScreenSegmentStandardHorizontal builtInSegment = window.Screen.CreateStandardHorizontalSegment();
            builtInSegment.SpaceBelow = 20f;
            
            builtInSegment.AddInterpretter(Quick.Toggle<SpawnerData>(_focus.Data, (SpawnerData x) => "SpawnFromBuiltInSelection"));
            
            var button = builtInSegment.AddInterpretter(Button.Quick(_locFile.Get("Button_TestSpawn", "Test spawn"), _locFile.Get("Button_TestSpawn_Tip", "Manually simulate ACB call"), delegate
            {
                _focus.UserManualSpawnDefault();
            }));
            
            // Test spawn is offered only when the named blueprint was found.
            button.SetConditionalDisplayFunction(() => exists);
            
            ScreenSegmentStandard preserveSegment = window.Screen.CreateStandardSegment();
            preserveSegment.SpaceBelow = 20f;
            preserveSegment.AddInterpretter(Quick.SliderNubInt<SpawnerData>(_focus.Data, (SpawnerData x) => "MaxNumberOfBlueprintsToPreserve", null));
            preserveSegment.AddInterpretter(Quick.SliderNubInt<SpawnerData>(_focus.Data, (SpawnerData x) => "MaxNumberOfBlueprintsToSpawnInLifeTime", null));

            return window;
        }

        public override void OnGui()
        {
            // Resetting first means exists stays false in any network state that none of the
            // branches below match.
            exists = false;
            
            if (Net.IsDisconnected)
            {
                // The toggle picks which store the name is looked up in, so a correct name with
                // the wrong toggle shows as invalid.
                if (_focus.Data.SpawnFromBuiltInSelection)
                    exists = CLoad.DoesBuiltInConstructableExist_Name(_focus.Data.DefaultSpawnName);
                else
                    exists = CLoad.DoesConstructableExist_Name(_focus.Data.DefaultSpawnName);
            }
            else
            {
                // In multiplayer, the name must exactly equal a transfer request's blueprintName.
                // The server checks outgoing requests and a client checks incoming ones.
                if (Net.IsServer)
                    exists = BlueprintTransfer.Instance.Outgoing.Requests.Any(t => t.Blueprint.blueprintName == _focus.Data.DefaultSpawnName);
                else if (Net.IsClient)
                    exists = BlueprintTransfer.Instance.Incoming.Requests.Any(t => t.Blueprint.blueprintName == _focus.Data.DefaultSpawnName);
            }
            
            // The base call runs after the check, so the bound displays see this call's value.
            base.OnGui();
        }
        
        public override void OnDeactivateGui()
        {
            // Closes the tree selector's menu along with the window.
            options.MenuActive = false;
            base.OnDeactivateGui();
        }

        protected VehicleLoadOptions options = new VehicleLoadOptions(false);
        public static ILocFile _locFile = Loc.GetFile("Misc_VehicleSpawnerUI");
        /// <summary>
        /// Written by OnGui and read by the label, colour, tooltip and Test spawn closures built in
        /// BuildInterface.
        /// </summary>
        protected bool exists = false;
    }
}
