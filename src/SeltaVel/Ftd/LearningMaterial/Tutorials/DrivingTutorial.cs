/*
 * Runs a scripted boat-driving tutorial. When not in script-only mode, it spawns a small
 * player-owned boat, makes it undamageable, and zeroes its propeller's main and forward response.
 * Snippets are then queued in display order, each with text, a completion predicate and sometimes
 * a do-it-for-me action or OnStart/OnFinish hooks. Near the end it spawns an enemy construct ahead
 * of the boat and asks the player to sink it. RunUpdate reads _introSnippet and _chair, which
 * InitialiseTutorial sets, so initialisation must come first; RunUpdate then puts the player back
 * in the chair whenever they leave the boat.
 */
using System.Linq;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Constants;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    public class DrivingTutorial : TutorialFramework
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every instance. Each Get/Format call
        /// below passes a key along with in-code English text containing &lt;&lt;...&gt;&gt;
        /// markup.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// The first chair block on the spawned boat, read by the sit-down step, its marker, and
        /// RunUpdate's reseating logic.
        /// </summary>
        private Chair _chair;

        /// <summary>
        /// The intro info snippet; RunUpdate does nothing until this snippet is completed.
        /// </summary>
        private TutorialSnippet _introSnippet;

        /// <summary>
        /// The boat's first propeller. Its propulsion scales are zeroed here and raised by the
        /// preset step.
        /// </summary>
        private Propeller _propeller;

        static DrivingTutorial()
        {
            _locFile = Loc.GetFile("Tutorial_Driving");
        }

        /// <summary>
        /// Adds three UI types to the viewer's ComensurateUiTypes list, stops the listed operations
        /// (weapons, fleet control and others) through TutorialSettings.Stop, and switches avatar
        /// damage off for the whole instance.
        /// </summary>
        public override void BanOperationsAndFlagCommensurateUis()
        {
            TutorialViewer.i.ComensurateUiTypes.Add(typeof(ResponderUi));
            TutorialViewer.i.ComensurateUiTypes.Add(typeof(InventoryGUI));
            TutorialViewer.i.ComensurateUiTypes.Add(typeof(FleetControlGUI));
            TutorialSettings.Stop.This(Operation.Weapons);
            TutorialSettings.Stop.This(Operation.DeployAndKillSelectedMech);
            TutorialSettings.Stop.This(Operation.GroundOps);
            TutorialSettings.Stop.This(Operation.TowControl);
            TutorialSettings.Stop.This(Operation.FleetControl);
            TutorialSettings.Stop.This(Operation.WeaponSwitching);
            TutorialSettings.Stop.This(Operation.BanRespawnInMechAndVehicleSwapOverride);
            InstanceSpecification.i.Header.CommonSettings.AvatarDamage = AvatarDamage.Off;
        }

        public override void InitialiseTutorial()
        {
            // Stays null in script-only mode; every VoiceOver below is still built, just with a
            // null track.
            VoiceOverTrack voiceOverTrack = null;
            // With JustScript set, nothing is spawned or configured and only the snippet sequence
            // is built, so _chair, _propeller and ConstructOfInterest are not assigned here.
            if (!JustScript)
            {
                voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/ShipDriving/clip", "R_VoiceOvers/ShipDriving/Label Track");
                // Spawns the boat at the world origin with no rotation, on the player's team, and
                // made the player's own.
                ConstructOfInterest = SpawnFromBuiltInFolder("Guides/Our Boat Small", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, makeMine: true);
                ConstructOfInterest.SettingsRestricted.AllowDamage = false;
                MakeVehicleImmortal();
                // FirstOrDefault combined with 'as' yields null if the boat has no chair block.
                _chair = ConstructOfInterest.BlockTypeStorage.ChairStore.Blocks.FirstOrDefault() as Chair;
                // Picks the first responding control module whose User is a Propeller.
                _propeller = ConstructOfInterest.Controls.RespondingModules.FirstOrDefault((t) => t.User is Propeller).User as Propeller;
                // Power is cut to 0.4, and the forward and main scales are set to 0, so raising
                // Main drive to 100% does not move the boat until the preset step raises
                // MainScale.
                _propeller.Propulsion.PowerScale.Us = 0.4f;
                _propeller.Propulsion.ForwardScale.Us = 0;
                _propeller.Propulsion.MainScale.Us = 0;
                // Places the player 20 m above the boat's centre of mass.
                SpawnPlayer(ConstructOfInterest.CentreOfMass + new Vector3(0f, 20f, 0f));
                MVehicleInfo module = ProfileManager.Instance.GetModule<MVehicleInfo>();
                module.MainPropDrive = true;
            }

            // AddInfo and AddStep return the TutorialSnippet they add, so hooks and voice-overs
            // can be attached afterwards; snippets run in the order they are added.
            AddInfo(_locFile.Get("Snippet_Goal", "Now let's master ship controls."), new VoiceOver(voiceOverTrack, "Ship Controls"));
            _introSnippet = AddInfo(_locFile.Get("Info_Intro", "Vehicles are controlled using <<controllers>>. The one we have on this boat is a <<Ship's wheel>>. It uses a key layout that is appropriate for controlling a boat."), new VoiceOver(voiceOverTrack, "Controller"));
            // Completes as soon as the chair has an inhabitant. The do-it-for-me action calls the
            // chair's Secondary with the player's root transform.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_SitDown", "Before we get started moving the boat you should sit in the boats <<chair>> by pressing <<{0}>> while you look at it. Lets do that now.", KeyDesc(KeyInputsFtd.Select)),
                CompletedText = _locFile.Get("Snippet_SitDown_Completed", "Well done! (You're sitting in the chair and wont fall out!)"),
                FnTrueWhenCompleted = () => _chair.HasInhabitant(),
                MarkerPosition = _chair?.LocalPosition,
                FnDoItForMe = delegate
                {
                    _chair.Secondary(PlayerInterface.Get_I_All_Movement().GetRootTransform());
                }
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Before we get started");
            // Uses a 0.999 threshold instead of exactly 1 so that a fully raised main drive is not
            // missed because of float rounding.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_SpeedUp", "Tell the <<Ships Wheel>> to <<increase>> <<Main drive>> by <<holding {0}>>.", KeyDesc(KeyInputsForVehicles.Accelerate)),
                CompletedText = _locFile.Format("Snippet_SpeedUp_Completed", "Well done! (you increased <<Main drive>> using <<{0}>>.)", KeyDesc(KeyInputsForVehicles.Accelerate)),
                FnTrueWhenCompleted = () => ConstructOfInterest.Controls.GetDrive(Drive.Main) >= 0.999
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Increase main drive");
            // The OnStart hook highlights the HUD's main-drive readout; the OnStart of the note
            // two snippets later clears the highlight with Flag.None.
            AddInfo(_locFile.Get("Snippet_NotMoving", "You'll see that <<Main drive>> is listed as 100% on the right hand side of the HUD, yet the boat is not moving anywhere."), new VoiceOver(voiceOverTrack, "Not moving")).OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject(HUD.me.ExtraVehicleInfo.MainDrive);
            };
            AddInfo(_locFile.Get("Info_NotConfigured", "That is because the propeller has not been configured to respond to the <<Main drive>> yet. Let's fix that now..."), new VoiceOver(voiceOverTrack, "Propeller not configured"));
            AddInfo(_locFile.Get("Info_VehicleInfo", "(Note that you can configure what vehicle information is displayed on the right hand side of the screen from the <<Vehicle Info>> tab of the <<Options Menu>>.)"), new VoiceOver(voiceOverTrack, "Note Options Tab")).OnStart = delegate
            {
                TutorialSettings.Flag.None();
            };
            // Third person is detected by the camera state being detached.
            AddStep(_locFile.Format("Snippet_ThirdPerson", "Press <<{0}>> to swap to third person camera", KeyDesc(KeyInputsFtd.Tab)), _locFile.Get("Snippet_ThirdPerson_Completed", "Well done, you are in third person view now"), () => PlayerInterface.Get_I_world_cCameraControl().GetCameraState() == enumCameraState.detached).VoiceOver = new VoiceOver(voiceOverTrack, "Press Tab");
            // Completes once the propeller's ResponderUi is open, recognised by its first window
            // being named "Propulsion Editor". The preset button itself is checked by the next
            // step. Do-it-for-me opens that UI by calling the propeller's Secondary with null.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_SelectPreset", "Now move the camera to the back of the boat and press <<{0}>> to interact with the propeller. Once the interface opens up press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Primary Drive>>, which is what we have just set to full.", KeyDesc(KeyInputsFtd.Select)),
                CompletedText = _locFile.Get("Snippet_SelectPreset_Completed", "Well done the interface has been brought up, now press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Main drive>>, which is what we have just set to full."),
                FnTrueWhenCompleted = delegate
                {
                    return GuiDisplayer.GetSingleton().ActiveGuis.Any((t) => t is ResponderUi ms && ms.Windows[0].Name == "Propulsion Editor");
                },
                GifIdentifier = "Gifs/Propeller",
                MarkerPosition = _propeller?.LocalPosition,
                FnDoItForMe = delegate
                {
                    _propeller.Secondary(null);
                }
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Set propeller pre-set");
            // Completes once MainScale reaches 0.8. The do-it-for-me action sets both main and
            // forward scales to 1, the values the completion check and the boat's movement depend
            // on.
            TutorialSnippet usePresetSnippet = AddStep(_locFile.Get("Snippet_UsePreset", "Now that the interface has been brought up press the <<\"Pusher Preset\">> button at the top of the screen. This will tell the propeller to respond to <<Forwards/Backwards>> commands (that the AI sends) and also <<Main drive>>, which is what we have just set to full."), _locFile.Get("Snippet_UsePreset_Completed", "Well done the propeller is responding to <<Main Drive>>. The boat still start to move now."), () => _propeller.Propulsion.MainScale >= 0.8f, delegate
            {
                _propeller.Propulsion.MainScale.Us = 1;
                _propeller.Propulsion.ForwardScale.Us = 1;
            });
            // Highlights the UI element named "Pusher Preset" while this step is active; OnFinish
            // clears the highlight.
            usePresetSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject("Pusher Preset");
            };
            usePresetSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            usePresetSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Interface pusher pre-set");
            // Has an empty completed text. It completes when no GUI is showing, and do-it-for-me
            // closes every open UI.
            TutorialSnippet closeUiSnippet = AddStep(_locFile.Get("Snippet_CloseUI", "Great. Now close the UIs. (press <<Escape>> or click the X in the top right corner)"), "", () => !GuiDisplayer.GetSingleton().IsAnyGUIShowing(), delegate
            {
                GuiDisplayer.GetSingleton().CloseAllUis();
            });
            closeUiSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Close UI");
            // Highlights the element named "close" only for the duration of this step.
            closeUiSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject("close");
            };
            closeUiSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            AddInfo(_locFile.Get("Info_DefaultSettings", "Fantastic, the boat will start to move now. Note that a freshly placed propeller (or jet engine) has default settings so that it can help you move forwards/backwards or roll, pitch or yaw (turn left/right) the vehicle. Note that you can manually adjust the response to any and all axes and combine them in different ways."), new VoiceOver(voiceOverTrack, "default propeller/jet settings"));
            AddInfo(_locFile.Get("Info_ContinueOnControls", "Now that the equipment is configured, let's continue working through the controls."), new VoiceOver(voiceOverTrack, "Continue Working"));
            // Completes on a press of the remapped decelerate key, not on any measured speed.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_SlowDown", "Slow down using <<{0}>>.", KeyDesc(KeyInputsForVehicles.Decelerate)),
                CompletedText = _locFile.Format("Snippet_SlowDown_Completed", "Well done! (You slowed down using <<{0}>>.)", KeyDesc(KeyInputsForVehicles.Decelerate)),
                FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Decelerate))
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Slow Down");
            // Unlike the slow-down step, this one checks state: MainSpeed must drop below zero.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_Reverse", "<<Hold {0}>> to enter reverse.", KeyDesc(KeyInputsForVehicles.Decelerate)),
                CompletedText = _locFile.Format("Snippet_Reverse_Completed", "Well done! (You entered reverse <<{0}>>.)", KeyDesc(KeyInputsForVehicles.Decelerate)),
                FnTrueWhenCompleted = () => ConstructOfInterest.Controls.MainSpeed < 0
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Reverse");
            // Both remapped keys must register in the same predicate evaluation for the step to
            // complete.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_Stop", "Now stop the propellers by <<tapping {0}>> and <<{1}>> together.", KeyDesc(KeyInputsForVehicles.Accelerate), KeyDesc(KeyInputsForVehicles.Decelerate)),
                CompletedText = _locFile.Format("Snippet_Stop_Completed", "Well done! (You stopped the propellers by pressing <<{0}>> and <<{1}>> together.)", KeyDesc(KeyInputsForVehicles.Accelerate), KeyDesc(KeyInputsForVehicles.Decelerate)),
                FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsForVehicles.Accelerate)) && KeypressCheck(KeyRemap(KeyInputsForVehicles.Decelerate))
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Stop");
            // Completes once MainSpeed exceeds 0.99.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_FullSpeed", "Now let's get back to full speed by <<holding {0}>> to bring <<Main drive>> to 100%.", KeyDesc(KeyInputsForVehicles.Accelerate)),
                CompletedText = _locFile.Get("Snippet_FullSpeed_Completed", "Well done! (You are at full primary drive.)"),
                FnTrueWhenCompleted = () => ConstructOfInterest.Controls.MainSpeed > 0.99f
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Full Speed");
            AddInfo(_locFile.Get("Info_LetsTurn", "Now let's turn. The <<rudder>> is already configured to listen to the <<yaw axis>>. Yawing left and yawing right is another way of saying turning left and turning right. Now we need to press the appropriate buttons to send the <<yaw left>> and <<yaw right>> signal to the rudder..."), new VoiceOver(voiceOverTrack, "Now lets turn"));
            // Completes on a press of the remapped turn-right key; the boat's heading is not
            // checked.
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_TurnRight", "Let's turn right using <<{0}>> to to send a <<yaw right>> command (which the rudder will respond to).", KeyDesc(KeyInputsForVehicles.TurnRight)),
                CompletedText = _locFile.Format("Snippet_TurnRight_Completed", "Well done! (You turned right using the rudder by pressing <<{0}>>.)", KeyDesc(KeyInputsForVehicles.TurnRight)),
                FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsForVehicles.TurnRight))
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Turn right");
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_TurnLeft", "Now let's turn left using <<{0}>> to send a <<yaw left>> command (which the rudder will respond to).", KeyDesc(KeyInputsForVehicles.TurnLeft)),
                CompletedText = _locFile.Format("Snippet_TurnLeft_Completed", "Well done! (You turned left using the rudder by pressing <<{0}>>.)", KeyDesc(KeyInputsForVehicles.TurnLeft)),
                FnTrueWhenCompleted = () => KeypressCheck(KeyRemap(KeyInputsForVehicles.TurnLeft))
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Turn left");
            // Captured by the next step's predicate and set on its first evaluation, so the 50 m
            // is measured from where the boat was when the step first ran its check, not from the
            // spawn point.
            Vector3? loggedPosition = null;
            AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_Drive50", "Drive the boat 50 metres from here. (<<{0}>> <<{1}>> <<{2}>> <<{3}>>).", KeyDesc(KeyInputsForVehicles.Accelerate), KeyDesc(KeyInputsForVehicles.Decelerate), KeyDesc(KeyInputsForVehicles.TurnLeft), KeyDesc(KeyInputsForVehicles.TurnRight)),
                CompletedText = _locFile.Get("Snippet_Drive50_Completed", "Well done! You drove the boat away."),
                FnTrueWhenCompleted = delegate
                {
                    // Example: if the recorded position is (0,0,0), a boat at (40,0,30) is exactly
                    // 50 m away and does not pass, while a boat at (40,0,31) does.
                    if (!loggedPosition.HasValue)
                    {
                        loggedPosition = ConstructOfInterest.myTransform.position;
                    }
                    return (ConstructOfInterest.myTransform.position - (loggedPosition ?? default(Vector3))).magnitude > 50f;
                }
            }).VoiceOver = new VoiceOver(voiceOverTrack, "Drive 50");
            AddInfo(_locFile.Get("Info_WellDone", "Nice one, you'll make a fine Captain one day"), new VoiceOver(voiceOverTrack, "Fine captain"));
            // Created empty now and filled in when the pirate info starts. The kill snippet holds
            // this wrapper, which lets it reach a construct spawned later.
            ConstructWrap nessieWrap = new ConstructWrap();
            AddInfo(_locFile.Get("Info_Pirates", "... great snakes! What's that on the horizon? More Deep Water Guard Pirates are coming!"), new VoiceOver(voiceOverTrack, "Great Snakes")).OnStart = delegate
            {
                // The spawn point is the boat's position plus its forward direction with y zeroed,
                // times 700, then dropped to y = 0. The flattened vector is not renormalised, so a
                // forward of (0,0.6,0.8) places the enemy 560 m away instead of 700.
                Vector3 spawnPosition = ConstructOfInterest.MainThreadPosition;
                Vector3 flatForward = ConstructOfInterest.MainThreadForward;
                flatForward.y = 0f;
                spawnPosition += flatForward * 700f;
                spawnPosition.y = 0f;
                // Spawns the enemy with a -90 degree yaw, for the faction at index 1.
                MainConstruct mainConstruct = SpawnFromBuiltInFolder("Neter/DWG/Vanguard", spawnPosition, Quaternion.Euler(0f, -90f, 0f), FactionSpecifications.i.GetFactionByIndex(1).Id);
                nessieWrap.Construct = mainConstruct;
            };
            AddInfo(_locFile.Get("Info_KnowHowToDrive", "Good thing we know how to drive this tub!"), new VoiceOver(voiceOverTrack, "Drive this Tub"));
            AddInfo(_locFile.Get("Info_TakeControl", "... but wait! We need to take control of the weapons! Ensure that 'ME' in the bottom left is selected. This is highlighted on the HUD now, and is the bottom left of the screen."), new VoiceOver(voiceOverTrack, "but wait, weapons")).OnStart = delegate
            {
                // Sets the weapon-slot option to Always, sets the weapon slot to -1, and
                // highlights the HUD's "ME" slot, so the next step starts from a known slot.
                ProfileManager.Instance.GetModule<MGameplay_Ftd>().WeaponSlotOption = WeaponSlotOptions.Always;
                ClientInterface.GetInterface().Get_I_world_cControl().SetWeaponSlot(-1);
                TutorialSettings.Flag.ThisObject(HUD.me.Weapons.SlotMe);
            };
            // Completes when the weapon slot is 0, meaning the player has moved from the -1 set
            // above to slot 0.
            TutorialSnippet takeControlSnippet = AddStep(new TutorialSnippet
            {
                Text = _locFile.Format("Snippet_TakeControl", "Take control of nearby weapons. Use <<mouse wheel>> or <<{0}>> and <<{1}>> to select \"AI\"", KeyDesc(KeyInputsFtd.SelectNextMechVehicle), KeyDesc(KeyInputsFtd.SelectLastMechVehicle)),
                CompletedText = _locFile.Get("Snippet_TakeControl_Completed", "Well done, you are ready to fire your missiles."),
                FnTrueWhenCompleted = () => { return PlayerInterface.Get_I_world_cControl().GetWeaponSlot() == 0; }
            });
            takeControlSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            takeControlSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Take control");
            // Built from the wrapper filled at spawn time, with 0.8 and a predicate that counts
            // the construct as done once its centre of mass sinks below y = -15.
            TutorialSnippet killVanguardSnippet = MakeSnippetForKillingConstruct(_locFile.Format("Snippet_KillVanguard", "Kill the <<Vanguard>> by pressing <<{0}>> to fire your missiles. Looking at the target is always a good idea when firing.!", KeyDesc(KeyInputsFtd.Fire)), _locFile.Get("Snippet_KillVanguard_Completed", "Well done, one less pirate to worry about!"), nessieWrap, 0.8f, (MainConstruct c) => c.CentreOfMass.y < -15f);
            killVanguardSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Kill the vanguard");
            AddInfo(_locFile.Format("Completed", "Well done! This tutorial is over (you can scroll back through the tutorial instructions by pressing <<{0}>> to give you a mouse cursor and using the scroll bar on the right of this window).", KeyDesc(KeyInputsFtd.ForceCursor)), new VoiceOver(voiceOverTrack, "Tutorial is over"));
        }

        /// <summary>
        /// Runs each update, but only after the intro snippet is completed. It needs the player's
        /// root transform and a chair, and skips otherwise.
        /// </summary>
        public override void RunUpdate()
        {
            if (_introSnippet.IsCompleted)
            {
                Transform rootTransform = PlayerInterface.Get_I_All_Movement().GetRootTransform();
                if (rootTransform != null && _chair != null)
                {
                    // When the player's position fails the boat's InBoundsGlobalMargin check with
                    // a margin of -15, the player is seated in the chair again, shown a red
                    // message and played the failure sound.
                    if (!ConstructOfInterest.AllBasics.InBoundsGlobalMargin(rootTransform.position, -15))
                    {
                        PlayerInterface.Get_I_world_cMovement().EnterChair(_chair);
                        InfoStore.Add(_locFile.Get("FellOff", "<color=red>Looks like you fell off the boat so I put you back in the chair.</color>"));
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
            }
        }
    }
}
