/*
 * Provides the lobby's strategy tab, where a player picks a spawn point, watches each uncontrolled
 * faction's material spend, and picks fleets and forces to inspect or change blueprints on the
 * map. Build lays out three areas in order (spawn points, material spend, fleets and forces), but
 * only when Data.GetOurStuff succeeds. The fleet and force toggles write into the shared
 * Selections object, and the conditional areas, stat readouts and blueprint button read it back
 * each time they are evaluated. Every late update drives the map camera, refreshes Data, draws
 * lines and deselects a fleet that no longer belongs to our faction. The blueprint button opens a
 * UnitSelectorUi, and any previous one still active is destroyed first.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public class StrategyLobby : SuperScreen<TheLobby>
    {
        /// <summary>
        /// One localisation file is shared by all instances, and each lookup passes a key together
        /// with English text.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Multiplayer_GameLobbyStrategyInterface");

        /// <summary>
        /// Exposes the lobby object that was handed to the base constructor as the focus.
        /// </summary>
        public TheLobby Lobby => _focus;

        public StrategyLineDrawing LineDrawing = new StrategyLineDrawing();

        /// <summary>
        /// Holds the picked fleet and force. The toggles below write it, and the conditional
        /// displays, stats and blueprint button read it.
        /// </summary>
        public StrategySelections Selections = new StrategySelections();

        /// <summary>
        /// Refreshed through GetOurStuff, it supplies our faction id, our instance faction and our
        /// client data to the builders.
        /// </summary>
        public StrategyData Data = new StrategyData();

        /// <summary>
        /// Remembers the last unit selector window so that opening another can destroy the old one
        /// first.
        /// </summary>
        private UnitSelectorUi _lastUi;

        public StrategyLobby(ConsoleWindow window, TheLobby focus) : base(window, focus)
        {
            // Sets the tab's label and tooltip text.
            Name = new Content(_locFile.Get("Button_Strategy", "Strategy"), new ToolTip(_locFile.Get("Button_Strategy_Tip", "Allocate and position your forces, choose spawn points and more"), 200f));
        }

        /// <summary>
        /// Choosing this tab runs OnActivate, which recentres the camera and rebuilds.
        /// </summary>
        public override Action OnSelectTab => OnActivate;

        public override void LateUpdateWhenActive()
        {
            // Camera input is handled before the placement update, so placement uses this frame's
            // input.
            MapCameraControl.Instance.ReactToControls();
            MapCameraControl.Instance.UpdateCameraPlacement();

            // GetOurStuff runs on every late update, so Data stays current. When it fails, no
            // lines are drawn and the stale check is skipped.
            if (Data.GetOurStuff())
            {
                LineDrawing.DrawAll(this);

                // Double check our fleet hasn't gone stale
                if (Selections.SelectedFleet != null)
                {
                    // A fleet whose owning faction id differs from ours is deselected, so its
                    // forces area stops showing.
                    if (Selections.SelectedFleet.Id.FactionId != Data.MyFactionId)
                    {
                        Selections.SelectedFleet = null;
                    }
                }
            }
        }

        public void OnActivate()
        {
            if (Selections.SelectedFleet != null)
            {
                // With a fleet selected, the camera centres on that fleet's position.
                MapCameraControl.Instance.CentreOnUniversePosition(Selections.SelectedFleet.Position);
            }
            else
            {
                // Without a selection, the camera centres on the reference frame from the game's
                // common settings.
                MapCameraControl.Instance.CentreOnUniversePosition(MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.ReferenceFrame);
            }

            // Data is refreshed before the rebuild so the builders see current faction data. The
            // success flag is ignored here, and Build checks it again.
            Data.GetOurStuff();
            RebuildScreenOnly();
        }

        public override void OnGui()
        {
            MapCameraControl.Instance.GUI_EdgeScrollMap();
            LineDrawing.OnGui(this);
        }

        public override void Build()
        {
            // If our data can't be fetched, nothing is built and the screen stays empty.
            if (Data.GetOurStuff())
            {
                BuildSpawnPointSelection();
                BuildAllTeamRzSpend();
                BuildFleetAndForceSelection();
            }
        }

        private void BuildAllTeamRzSpend()
        {
            CreateHeader(_locFile.Get("Area_ResourcePoint", "Material spend"));

            var stack = CreateStandardSegment();
            // Factions are read live from the game details at build time. Factions added later
            // appear only after a rebuild.
            for (int u = 0; u < MultiplayerManager.Instance.GameDetails.Instance.Factions.Factions.Count; u++)
            {
                var faction = MultiplayerManager.Instance.GameDetails.Instance.Factions.Factions[u];
                
                // Only factions whose controller is None get a spend bar. Every other faction is
                // skipped.
                if (faction.eController == Ftd.Planets.Instances.Factions.FactionController.None)
                {
                    // The bar runs from 0 to 1 and its value is the spent fraction. The setter
                    // below is empty, so the bar only displays the value.
                    stack.AddInterpretter(new SubjectiveFloatClampedWithBar<Ftd.Planets.Instances.Factions.InstanceFaction>(M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(0.0f),
                        M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(1.0f),
                        M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(I =>
                        {
                            var allowance = _focus.Resources.CalculateAllowance(faction);
                            var cost = _focus.Resources.CalculateCostOfForces(faction);

                            // The fraction is cost over allowance, for example 2500 of 10000 gives
                            // 0.25. An allowance of zero or less shows a full bar and avoids a
                            // division by zero. An infinite allowance gives 0 under float rules.
                            var spentFraction = allowance > 0 ? cost / allowance : 1;

                            return spentFraction;
                        }),
                        M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(1.0f),
                        faction,
                        M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(I =>
                        {
                            var allowance = _focus.Resources.CalculateAllowance(faction);

                            string say;
                            // An infinite allowance gets its own text instead of a percentage and
                            // remainder.
                            if (float.IsInfinity(allowance))
                            {
                                say = _locFile.Format("String_InfMat", "{0} infinite materials", faction.FactionSpec.AbreviatedName);
                            }
                            else
                            {
                                var cost = _focus.Resources.CalculateCostOfForces(faction);

                                var spentFraction = allowance > 0 ? cost / allowance : 1;
                                // With allowance 10000 and cost 2500, the percentage is 25 and the
                                // remainder passed for formatting is 7500.
                                say = _locFile.Format("String_%OfRp", "{0} {1}% of {2} materials. <b>{3} remains as commodities for munitions/materials</b>", faction.FactionSpec.AbreviatedName, (spentFraction * 100.0f).R1(), allowance.ToLargeReadable(), (allowance - cost).ToLargeReadable());
                            }

                            // Our own faction's line is wrapped in bold tags so it stands out.
                            if (I.Id == Data.MyFactionId)
                            {
                                say = "<b>" + say + "</b>";
                            }

                            return say;
                        }),
                        (I, f) => { },
                        null,
                        M.m<Ftd.Planets.Instances.Factions.InstanceFaction>(I =>
                        {
                            // The tooltip text depends on whether the bar belongs to our faction
                            // or another one.
                            if (I.Id == Data.MyFactionId)
                            {
                                return new ToolTip(_locFile.Get("Return_UnspentMaterialIsPut", "Your team's material spend. Unspent material is put into your vehicles when the match begins (shells/missiles/laser energy all requires material spend). Any materials you don't have room for are left as commodities you can later gift to the vehicle."));
                            }
                            else
                            {
                                return new ToolTip(_locFile.Format("Return_AnotherTeamsMaterialSpend", "Another team's ({0}) material spend. Unspent material is put into their vehicles when the match begins, or left as commodities they can gift.", I.FactionSpec.Name));
                            }
                        })))
                        .DisplayTextBox = false;
                }
            }
        }

        private void BuildFleetAndForceSelection()
        {
            var segmentHeader = CreateHeader(_locFile.Get("Area_Fleets", "Fleets"));
            // The Fleets header hides while our faction has no fleets.
            segmentHeader.SetConditionalDisplay(() => Data.MyInstanceFaction.Fleets.Fleets.Count > 0);
            var outerTable = CreateTableSegment(2, 100);

            var forcesHeader = CreateHeader(_locFile.Get("Area_Forces", "Forces"));
            // The Forces header shows only while a fleet is selected.
            forcesHeader.SetConditionalDisplay(() => Selections.SelectedFleet != null);

            // Each fleet gets a toggle in the outer table and its own force table. Fleets are
            // captured at build time, so later fleets need a rebuild.
            for (int u = 0; u < Data.MyInstanceFaction.Fleets.Fleets.Count; u++)
            {
                var fleet = Data.MyInstanceFaction.Fleets.Fleets[u];

                // Clicking sets SelectedFleet to this fleet whatever the toggle state, so clicking
                // the selected fleet again keeps it selected. The toggle fades when the fleet has
                // no spawn constraint and every force is prescribed.
                outerTable.AddInterpretter(new SubjectiveToggle<WorldStateFleet>(fleet,
                        M.m<WorldStateFleet>(I => NameThisFleet(I)),
                        M.m<WorldStateFleet>(I =>
                        {
                            // The tooltip mentions repositioning only when the fleet has at least
                            // one spawn constraint.
                            if (I.SpawnConstaints == null || I.SpawnConstaints.ConstraintCount == 0)
                            {

                                return new ToolTip(_locFile.Get("Toggle_NameFleet_ViewForces", "View the forces of this fleet. It cannot be moved, however"));
                            }
                            else
                            {
                                return new ToolTip(_locFile.Get("Toggle_NameFleet_CanReposition", "View the forces of this fleet. <color=magenta>Right click on the map to re-position it</color>."));
                            }
                        }),
                        (I, b) => Selections.SelectedFleet = I,
                        null,
                        I => Selections.SelectedFleet == I)
                { FadeOut = M.m<WorldStateFleet>(I => !I.HasSpawnConstaint && I.Forces.All(t => t.Mandate == enumForceMandate.prescribed)) });

                // The local fleet variable is declared inside the loop, so each force table's
                // condition compares against its own fleet.
                var forceTable = CreateTableSegment(3, 10);
                forceTable.SetConditionalDisplay(() => Selections.SelectedFleet == fleet);

                for (int i = 0; i < fleet.Forces.Count; i++)
                {
                    var force = fleet.Forces[i];
                    // Switching a force on selects it and switching it off clears SelectedForce.
                    // Prescribed forces are faded.
                    forceTable.AddInterpretter(new SubjectiveToggle<WorldStateForce>(force,
                        M.m<WorldStateForce>(I => I.Name),
                        M.m<WorldStateForce>(I => new ToolTip(I.Description)),
                        (I, b) => Selections.SelectedForce = b ? I : null,
                        null,
                        I => Selections.SelectedForce == I) { FadeOut = M.m<WorldStateForce>(I => I.Mandate == enumForceMandate.prescribed) });
                }
            }

            var seg = CreateStandardHorizontalSegment();
            // The button row gets the optional dark background and 30 units of space below.
            seg.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            seg.SpaceBelow = 30;

            // The label covers three cases: no force selected, a prescribed force, or a force that
            // can be modified. A click opens the selector only in the last case, which matches the
            // FadeOut condition.
            seg.AddInterpretter(new SubjectiveButton<StrategyLobby>(this,
                M.m<StrategyLobby>(I =>
                {
                    if (I.Selections.SelectedForce != null)
                    {
                        if (I.Selections.SelectedForce.Mandate == enumForceMandate.prescribed)
                        {
                            return _locFile.Get("Button_Force_CannotBeModified", "Force cannot be modified");
                        }
                        else
                        {
                            return _locFile.Format("Button_Force_ChangeBlueprint", "Change blueprint for {0}", I.Selections.SelectedForce.Name);
                        }
                    }
                    else
                    {
                        return _locFile.Get("Button_Force_SelectApplicable", "Select an applicable force to enable blueprint editing");
                    }
                }),
                M.m<StrategyLobby>(new ToolTip("")),
                null,
                I =>
                {
                    if (I.Selections.SelectedForce != null)
                    {
                        // Prescribed forces can't be changed, so clicking on one does nothing.
                        if (I.Selections.SelectedForce.Mandate != enumForceMandate.prescribed)
                        {
                            MakeUnitSelectorUi();
                        }
                    }
                })
            { FadeOut = M.m<StrategyLobby>(I => I.Selections.SelectedForce == null || I.Selections.SelectedForce.Mandate == enumForceMandate.prescribed) });

            CreateSpace();

            var usefulStatsHeader = CreateHeader(_locFile.Get("Header_ForceStats", "Force stats"));
            
            var usefulStatsTable = CreateTableSegment(3, 10);
            
            usefulStatsTable.SpaceBelow = 30;

            // The stat readouts dereference the selection directly, so the header and table stay
            // hidden until a force is selected.
            usefulStatsHeader.SetConditionalDisplay(() => Selections.SelectedForce != null);
            usefulStatsTable.SetConditionalDisplay(() => Selections.SelectedForce != null);

            // ZENLELIX on the selected force supplies top speed, maximum altitude and alive volume
            // for the first three readouts.
            usefulStatsTable.AddInterpretter(SubjectiveDisplay<StrategySelections>.Quick(Selections, M.m<StrategySelections>(I => _locFile.Format("Attribute_MaxSpeed", "Max speed {0}m/s", I.SelectedForce.ZENLELIX.TopSpeed.ToLargeReadable()))));
            usefulStatsTable.AddInterpretter(SubjectiveDisplay<StrategySelections>.Quick(Selections, M.m<StrategySelections>(I => _locFile.Format("Attribute_MaxAltitude", "Max altitude {0}m", I.SelectedForce.ZENLELIX.MaxAltitude.ToLargeReadable()))));
            usefulStatsTable.AddInterpretter(SubjectiveDisplay<StrategySelections>.Quick(Selections, M.m<StrategySelections>(I => _locFile.Format("Attribute_MaxVolume", "{0}m³ volume", I.SelectedForce.ZENLELIX.AliveVolume.ToLargeReadable()))));
            // The material figure comes from converting the force's resource cost into resource
            // points.
            usefulStatsTable.AddInterpretter(SubjectiveDisplay<StrategySelections>.Quick(Selections, M.m<StrategySelections>(I => _locFile.Format("Attribute_Rp", "<color=green>{0} material</color>", I.SelectedForce.ResourceCost.ConvertToResourcePointCost().ToLargeReadable()))));
            // Spawn time is read from the selected fleet, not from the force.
            usefulStatsTable.AddInterpretter(SubjectiveDisplay<StrategySelections>.Quick(Selections, M.m<StrategySelections>(I => _locFile.Format("Attribute_SpawnTime", "Spawns in at {0} seconds", I.SelectedFleet.SpawnTime.ToLargeReadable()))));
        }

        private void MakeUnitSelectorUi()
        {
            // Dispose of the old UI
            if (_lastUi != null && _lastUi.MenuActive)
            {
                // A previous selector window that is still active is destroyed before the new one
                // replaces it.
                _lastUi.DeactivateGui(GuiDeactivateType.Destroy);
            }

            // The new selector works on the currently selected force and fleet, with the lobby and
            // this screen passed in.
            _lastUi = new UnitSelectorUi(new UnitSelector(Selections.SelectedForce, Selections.SelectedFleet, _focus, this));
            _lastUi.ActivateGui(GuiActivateType.SetBlueprintName);
        }

        private string NameThisFleet(Ftd.Planets.Instances.Factions.Fleets.WorldStateFleet f)
        {
            // The fleet's own name is used when it has one.
            string r = f.Name;
            if (string.IsNullOrEmpty(r))
            {
                // Without a name, the flagship force's name is used, then the first force's name,
                // then the localised "Unnamed fleet". The result is cut to 24 characters.
                r = (f.Forces.FirstOrDefault(t => t.IsFlagship) ?? f.Forces.FirstOrDefault())?.Name ?? _locFile.Get("String_UnnamedFleet", "Unnamed fleet");
                r = r.LimitLength(24);
            }

            // The force names are appended as a comma-separated list after an opening italic tag
            // and bracket.
            r = $"{r} <i>({f.Forces.CommaSeparate(t => t.Name, true)})";
            // The whole string is cut to 32 characters before the closing italic tag is added, so
            // the limit can't cut that tag off.
            r = r.LimitLength(32);
            r += "</i>";
            return r;
        }

        public void BuildSpawnPointSelection()
        {
            CreateHeader(_locFile.Get("Area_SelectSpawnPoint", "Select Spawn Point"));

            var spawnPointTable = CreateTableSegment(2, 10);
            // Walks our faction's spawn points up to SpawnPointCount.
            for (int u = 0; u < Data.MyInstanceFaction.Players.SpawnPointCount; u++)
            {
                var spawnPoint = Data.MyInstanceFaction.Players.SpawnPoints[u];
                // Spawn points whose reuse mode is OnlyAfterDeath are not offered here.
                if (spawnPoint.Reuse != SpawnReuse.OnlyAfterDeath)
                {
                    // Only switching a point on does anything. The tick state follows SpawnPointId
                    // in our client preferences, not the click itself.
                    spawnPointTable.AddInterpretter(SubjectiveToggle<InstanceSpawnPoint>.Quick(spawnPoint, spawnPoint.Name, new ToolTip(spawnPoint.Description), (I, b) =>
                     {
                         if (b)
                         {
                             // Sends the spawn point choice through the lobby's commands, then
                             // plays a beep.
                             _focus.Commands.SetSpawnPoint(I.Id);
                             GUISoundManager.GetSingleton().PlayBeep();

                             // referenceFrame starts at zero and is passed by reference to
                             // GetUniversePosition, and the camera then centres on the resulting
                             // value.
                             Vector3d referenceFrame = Vector3d.Zero;
                             I.GetUniversePosition(MultiplayerManager.Instance.GameDetails.Instance, ref referenceFrame);
                             MapCameraControl.Instance.CentreOnUniversePosition(referenceFrame);
                         }
                     }, I => I.Id == Data.MyClientData.Preferences.SpawnPointId));
                }
            }
        }
    }
}
