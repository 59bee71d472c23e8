/*
 * A console tab for a wheel lets the player choose one material shared by all tracks, add or
 * remove automatic tracks, build tracks by hand, and expand each live track to see its wheels.
 * Build lays out the segments from the current state. Every button action changes the wheel
 * module, a track or the selection, then calls TriggerScreenRebuild so the layout is rebuilt from
 * the new state. LateUpdateWhenActive draws a clickable circle for each non-turning wheel every
 * frame, and what those clicks do depends on _focus. The wheel-list buttons and the circle clicks
 * both change _focus, while _selectedTrack decides which track's wheel table is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.Blocks.Wheels
{
    public class TrackConfigurationTab : SuperScreen<IWheel>
    {
        /// <summary>
        /// Loaded once by the static constructor. Every string in this tab comes from it through
        /// Get or Format, with the inline English text as the fallback.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Keyed by material Guid; its items are set once in the constructor and never refreshed.
        /// </summary>
        private DropDownMenuAlt<Guid> _trackMaterialDropDown = new DropDownMenuAlt<Guid>(TextAnchor.MiddleCenter);
        /// <summary>
        /// Taken from the wheel passed to the constructor and never reassigned, even when _focus
        /// later moves to another wheel.
        /// </summary>
        private IWheelModule _wheelModule;
        /// <summary>
        /// The track whose wheel table Build expands; null means no table is shown. The track's ID
        /// button toggles it.
        /// </summary>
        private Track _selectedTrack = null;
        static TrackConfigurationTab()
        {
            _locFile = Loc.GetFile("Wheels_TrackConfigTab");
        }

        public override Content Name
        {
            get
            {
                return new Content(TrackConfigurationTab._locFile.Get("WindowTitle", "Track configuration", true), new ToolTip(TrackConfigurationTab._locFile.Get("WindowTitle_Tip", "Add tracks to the wheels", true), 200f));
            }
        }

        /// <summary>
        /// Resolves the wheel module and fills the material drop-down once, before any Build call.
        /// </summary>
        public TrackConfigurationTab(ConsoleWindow window, IWheel focus) : base(window, focus)
        {
            _wheelModule = focus.GetConstructableOrSubConstructable().WheelModule;
            var dropDownMenuAltItems = new List<DropDownMenuAltItem<Guid>>();
            // Only Guids whose material definition is found become entries, so the drop-down can
            // hold fewer items than PotentialTrackGuids.
            foreach (Guid potentialTrackGuid in Track.PotentialTrackGuids)
            {
                var materialDefinition = Modding.Configured.i.Materials.Find(potentialTrackGuid, out bool found);
                if (found)
                {
                    dropDownMenuAltItems.Add(new DropDownMenuAltItem<Guid>
                    {
                        ObjectForAction = potentialTrackGuid,
                        Name = materialDefinition.ComponentId.Name,
                        ToolTip = materialDefinition.Description.ToString()
                    });
                }
            }

            _trackMaterialDropDown.SetItems(dropDownMenuAltItems.ToArray());
        }

        /// <summary>
        /// Sections are emitted in order: material, automatic tracks, manual-configuration help,
        /// then one row per live track.
        /// </summary>
        public override void Build()
        {
            base.Build();

            CreateHeader(_locFile.Get("Header_Material", "Track material", true), new ToolTip(_locFile.Get("Header_Material_Tip", "Pick a material for your tracks- all tracks will share the same material", true), 200f), default(InsertPosition));

            // The first lambda marks the entry whose Guid equals the current TrackMaterial as
            // selected, and the second writes the chosen Guid through TrackMaterial.Us. This binds
            // to the main construct's wheel module, not to _wheelModule.
            CreateStandardSegment().AddInterpretter<DropDown<IWheelModule, Guid>>(new DropDown<IWheelModule, Guid>(_focus.MainConstruct.WheelModule, _trackMaterialDropDown, (m, g) => m.TrackData.TrackMaterial == g, (m, g) => m.TrackData.TrackMaterial.Us = g));

            CreateHeader(_locFile.Get("Header_AutomaticTracks", "Automatic tracks", true), new ToolTip(_locFile.Get("Header_AutomaticTracks_Tip", "Create and remove tracks automatically", true), 200f), default(InsertPosition));

            var tableSegment = CreateTableSegment(2, 3);

            // Each of the four buttons looks up the wheel module from the wheel at click time
            // rather than using the cached _wheelModule.
            tableSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(_focus, _locFile.Get("Button_AddTrack", "Add track", true), new ToolTip(_locFile.Get("Button_AddTrack_Tip", "Add automatic tracks to this wheel", true), 200f), w =>
            {
                // The overload that takes the wheel works on this wheel only, while the button
                // below calls the overload without a wheel to cover all wheels.
                w.GetConstructableOrSubConstructable().WheelModule.AddAutomaticTracks(w, true);
                TriggerScreenRebuild();
            }));

            tableSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(_focus, _locFile.Get("Button_AddAllTracks", "Add all tracks", true), new ToolTip(_locFile.Get("Button_AddAllTracks_Tip", "Add automatic tracks to all wheels", true), 200f), w =>
            {
                w.GetConstructableOrSubConstructable().WheelModule.AddAutomaticTracks(true);
                TriggerScreenRebuild();
            }));

            tableSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(_focus, _locFile.Get("Button_RemoveTrack", "Remove track", true), new ToolTip(_locFile.Get("Button_RemoveTrack_Tip", "Remove this wheel's track", true), 200f), w =>
            {
                w.GetConstructableOrSubConstructable().WheelModule.RemoveTrack(w);
                TriggerScreenRebuild();
            }));

            tableSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(_focus, _locFile.Get("Button_RemoveAllTracks", "Remove all tracks", true), new ToolTip(_locFile.Get("Button_RemoveAllTracks_Tip", "Remove all tracks on this construct", true), 200f), w =>
            {
                w.GetConstructableOrSubConstructable().WheelModule.RemoveAllTracks();
                TriggerScreenRebuild();
            }));

            CreateHeader(_locFile.Get("Header_ManualConfiguration", "Manual configuration", true), new ToolTip(_locFile.Get("Header_ManualConfiguration_Tip", "Manually configure the tracks by clicking on the wheels", true), 200f), default(InsertPosition));

            var screenSegmentStandard = CreateStandardSegment();

            var ftdKeyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            // The help text is formatted with the two key bindings for camera rotation, read from
            // the player's profile key map when Build runs.
            screenSegmentStandard.AddInterpretter<SubjectiveDisplay<IWheel>>(SubjectiveDisplay<IWheel>.Quick(_focus,M.m<IWheel>(_locFile.Format("Section_ManualConfiguration_Desc", "Left click on a wheel to select it. Right click on a wheel to add it to the track of the selected wheel, or remove it from the track if it was already part of it.\n<i><color=cyan>Hold <b>{0}</b> or <b>{1}</b> to rotate the camera.</color></i>", ftdKeyMap.GetKeyDef(KeyInputsFtd.USE_CLICK_BACK), ftdKeyMap.GetKeyDef(KeyInputsFtd.USE_CLICK_BACK2)))));

            CreateHeader(_locFile.Get("Header_Tracks", "Tracks", true), new ToolTip(_locFile.Get("Header_Tracks_Tip", "The tracks on this construct", true), 200f), default(InsertPosition));

            var newTrackSegment = CreateStandardSegment();

            newTrackSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(_focus, _locFile.Get("Button_CreateNewTrack", "Create new track", true), new ToolTip(_locFile.Get("Button_CreateNewTrack_Tip", "Create a new track containing the selected wheel", true), 200f), wh =>
            {
                // Detaching the wheel from its current track first keeps it in at most one track
                // before AddTrack puts it in a new one.
                wh.CurrentTrack?.RemoveWheel(wh, true);
                _wheelModule.AddTrack(wh);
                TriggerScreenRebuild();
            }));

            CreateSpace(50);

            // Deleted tracks are filtered out here so they get no row.
            var liveTracks = _wheelModule.GetTracks().Where(t => !t.IsDeleted).ToList();

            // Tracks that the focused wheel can join come first, and ties are broken by ascending
            // Id. For example, Id 3 (joinable), Id 1 (not joinable) and Id 2 (joinable) sort as 2,
            // 3, 1.
            liveTracks.Sort((t1, t2) =>
            {
                var firstCanJoin = _wheelModule.CanWheelBeAdded(t1, _focus);
                var secondCanJoin = _wheelModule.CanWheelBeAdded(t2, _focus);

                if (firstCanJoin && !secondCanJoin)
                    return -1;

                if (secondCanJoin && !firstCanJoin)
                    return  1;

                if (t1.Id < t2.Id)
                    return -1;

                if (t2.Id < t1.Id)
                    return 1;

                return 0;
            });

            foreach (var track in liveTracks)
            {
                var creator = CreateStandardHorizontalSegment();
                // The row height is the larger of the two style heights, and the delete button
                // uses it for both width and height so it is square.
                var trackElementHeight = Mathf.Max(ConsoleStyles.Instance.HudKeyDimension,ConsoleStyles.Instance.HeightOfCommonStyles);
                var heightPixelSizing = new PixelSizing(trackElementHeight, Dimension.Height);
                var widthPixelSizing = new PixelSizing(trackElementHeight, Dimension.Width);
                // Removes the whole track through the module, then rebuilds so the row disappears.
                creator.AddInterpretter<SubjectiveButtonSpecialDelete<Track>>(new SubjectiveButtonSpecialDelete<Track>(track, M.m<Track>(new ToolTip(_locFile.Get("Button_RemoveThisTrack", "Remove this track", true), 200f)), M.m<Track>(""), I =>
                {
                    _wheelModule.RemoveTrack(I);
                    TriggerScreenRebuild();
                },Array.Empty<string>() )
                {
                    PrescribedHeight = heightPixelSizing,
                    PrescribedWidth = widthPixelSizing
                });

                var optionsButton = SubjectiveButton<Track>.Quick(track, _locFile.Format("Button_TrackID", "Track {0}", track.Id), new ToolTip(_locFile.Get("Button_TrackID_Tip", "Select this track to edit it", true), 200f), I =>
                {
                    // Clicking the selected track again collapses it, and clicking another track
                    // switches the expansion to that one.
                    if (_selectedTrack == I)
                        _selectedTrack = null;
                    else
                        _selectedTrack = I;

                    TriggerScreenRebuild();
                });
                optionsButton.PrescribedHeight = heightPixelSizing;
                // The label turns cyan while the focused wheel belongs to this track, and the
                // colour is recomputed on every draw through the lambda.
                optionsButton.TextColor = M.m<Track>(I => _focus.CurrentTrack == I ? Color.cyan : Color.white);
                creator.AddInterpretter<SubjectiveButton<Track>>(optionsButton);

                // The tooltip text and FadeOut both follow CanWheelBeAdded for the focused wheel,
                // and the fade is re-evaluated per draw.
                creator.AddInterpretter<SubjectiveButton<Track>>(new SubjectiveButton<Track>(track, M.m<Track>(_locFile.Get("Button_AddSelectedWheel", "Add selected wheel", true)), M.m<Track>(I => new ToolTip(_wheelModule.CanWheelBeAdded(I, _focus) ? _locFile.Get("Button_AddSelectedWheel_Tip", "Add the selected wheel to this track", true) : _locFile.Get("Button_AddSelectedWheel_Tip2", "This wheel can not be added because the position or rotation does not match the track", true), 200f)), null, I =>
                {
                    // Acts on _focus, not on the button's track argument, and pulls the wheel from
                    // its old track before adding it here.
                    this._focus.CurrentTrack?.RemoveWheel(_focus, true);
                    track.AddWheel(_focus);
                    TriggerScreenRebuild();
                })
                {
                    PrescribedHeight = heightPixelSizing,
                    FadeOut = M.m<Track>(t => !_wheelModule.CanWheelBeAdded(t, _focus))
                });

                if (_selectedTrack == track)
                {
                    var wheelTableSegment = CreateTableSegment(5, track.Wheels.Count);

                    for (var i = 0; i < track.Wheels.Count; i++)
                    {
                        // Each track entry exposes its wheel through OurWheel, and that wheel
                        // becomes the button's subject.
                        var wheel = track.Wheels[i].OurWheel;

                        // Labels use the zero-based index, so the first wheel reads "Wheel 0".
                        var wheelButton = wheelTableSegment.AddInterpretter<SubjectiveButton<IWheel>>(SubjectiveButton<IWheel>.Quick(wheel, _locFile.Format("Button_WheelNo", "Wheel {0}", i), new ToolTip(_locFile.Get("Button_WheelNo_Tip", "Left click to select this wheel. Right click to remove it from the track", true), 200f), wh =>
                        {
                            // Reassigns the tab's focus to the clicked wheel. The camera then
                            // orbits that wheel unless a guide is open.
                            _focus = wh;

                            if (!GuideUi.IsAGuideOpen)
                                ClientInterface.GetInterface().Get_I_world_cCameraControl().SetOrbitCamera(new PositionReturnBlock(wh));
                            
                            TriggerScreenRebuild();
                        }));

                        wheelButton.TextColor = M.m<IWheel>(I => _focus == I ? Color.cyan : Color.white);

                        // A right click detaches only this wheel and leaves the rest of the track
                        // in place.
                        wheelButton.fnEffectRightClick = wh =>
                        {
                            wh.CurrentTrack?.RemoveWheel(wh, true);
                            TriggerScreenRebuild();
                        };
                    }

                    CreateSpace(50);
                }
            }
        }

        /// <summary>
        /// Runs each frame while the tab is active, drawing one circle per wheel and rebuilding the
        /// click feedback from scratch.
        /// </summary>
        public override void LateUpdateWhenActive()
        {
            base.LateUpdateWhenActive();
            var current = VectorLines.i.Current;

            var constructable = _focus.GetConstructableOrSubConstructable();

            var wheels = _wheelModule.GetWheels();

            for (var i = 0; i < wheels.Count; i++)
            {
                var wheel = wheels[i];

                // Turning wheels are neither drawn nor clickable in this view.
                if (wheel.IsTurning)
                    continue;

                // By default a left click selects the wheel and a right click does nothing. Each
                // lambda captures the per-iteration local wheel, so each circle acts on its own
                // wheel.
                Action onLeft = () => _focus = wheel;
                Action onRight = () => { };
                ToolTip tooltip;

                // The tooltip and right-click action are chosen together. With no focus the wheel
                // can only be selected. A focused wheel on a track can remove itself. Any other
                // wheel gets remove, add, or select-only, depending on CanWheelBeAdded and whether
                // it already shares the focused wheel's track.
                if (_focus == null)
                {
                    tooltip = new ToolTip(_locFile.Get("Tip_SelectThisWheel", "Select this wheel", true), 200f);
                }
                else if (_focus == wheel)
                {
                    if (wheel.CurrentTrack != null)
                    {
                        onRight = () => wheel.CurrentTrack.RemoveWheel(wheel, true);
                        tooltip = new ToolTip(_locFile.Get("Tip_RemoveThisWheel", "Right click to remove this wheel from the track", true), 200f);
                    }
                    else
                    {
                        tooltip = new ToolTip(_locFile.Get("Tip_CurrentlySelected", "Currently selected", true), 200f);
                    }
                }
                else
                {
                    if (_wheelModule.CanWheelBeAdded(_focus, wheel))
                    {
                        // The null check stops two trackless wheels from counting as sharing a
                        // track.
                        if (_focus.CurrentTrack == wheel.CurrentTrack && _focus.CurrentTrack != null)
                        {
                            onRight = () => _focus.CurrentTrack.RemoveWheel(wheel, true);
                            tooltip = new ToolTip(_locFile.Get("Tip_LeftSelectRightRemove", "Left click to select this wheel. Right click to remove this wheel from the track", true), 200f);
                        }
                        else
                        {
                            // Moves the wheel: it leaves any current track, then AddToTrack places
                            // it with the focused wheel.
                            onRight = () =>
                            {
                                wheel.CurrentTrack?.RemoveWheel(wheel, true);
                                _wheelModule.AddToTrack(_focus, wheel);
                            };
                            tooltip = new ToolTip(_locFile.Get("Tip_LeftSelectRightAdd", "Left click to select this wheel. Right click to add this wheel to the track", true), 200f);
                        }
                    }
                    else
                    {
                        tooltip = new ToolTip(_locFile.Get("Tip_SelectThisWheel2", "Left click to select this wheel", true), 200f);
                    }

                }

                // Colours: cyan with no focus, blue for the focused wheel and its track-mates,
                // green for wheels that can join, and gray for the rest.
                Color color;

                if (_focus == null)
                {
                    color = Color.cyan;
                }
                else if (_focus == wheel || _focus.CurrentTrack != null && _focus.CurrentTrack == wheel.CurrentTrack)
                {
                    color = Color.blue;
                }
                else if (_wheelModule.CanWheelBeAdded(_focus, wheel))
                {
                    color = Color.green;
                }
                else
                {
                    color = Color.gray;
                }

                // The circle is centred on the wheel's local position converted to world space,
                // uses the wheel radius, and is oriented by the wheel's world rotation applied to
                // the right axis.
                current.Circle(constructable.SafeLocalToGlobal(wheel.LocalWheelPosition), wheel.Radius, color, wheel.GameWorldRotation * Vector3.right, 4f, 20);
                // The feedback key combines "name" with the loop index, so each wheel drawn in a
                // frame gets its own key. Both click handlers rebuild the screen after running the
                // chosen action.
                current.AddUiFeedbackForTheLastPlot("name" + i, null, () =>
                {
                    onLeft();
                    TriggerScreenRebuild();
                }, () =>
                {
                    onRight();
                    TriggerScreenRebuild();
                }, tooltip, wheel.GameWorldPosition);
            }
        }

        /// <summary>
        /// Leaving the tab releases the orbit camera that the wheel buttons may have set.
        /// </summary>
        public override Action<OnDeselectTabSource> OnDeselectTab => t => ClientInterface.GetInterface().Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            // Closing the GUI runs the same camera release as deselecting the tab, passing a
            // default source value.
            OnDeselectTab(default(OnDeselectTabSource));
        }
    }
}
