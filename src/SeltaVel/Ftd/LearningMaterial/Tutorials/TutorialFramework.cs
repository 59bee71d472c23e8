/*
 * Shared base for scripted tutorials. Its helpers build TutorialSnippet steps through the base
 * AddStep and AddInfo, each with a completion predicate that is polled and an optional delegate
 * that performs the step directly. Many steps set a TutorialSettings.Flag highlight in OnStart and
 * clear it in OnFinish. The class also spawns constructs, players and resource zones, switches AI
 * movement and firing modes, and reads key bindings from the player profile. ConstructOfInterest,
 * or AllConstructOfInterestOverride when set, is the construct TutorialViewer uses to turn snippet
 * marker positions into world positions. ConstructWrap and ForceWrap let a step read a construct
 * or force assigned after the step was built.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Ai;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    public abstract class TutorialFramework : TutorialBasicFramework
    {
        /// <summary>
        /// Loads the "Tutorial_Framework" localisation file once, before any tutorial builds text;
        /// every localised string in these helpers comes from _locFile.
        /// </summary>
        static TutorialFramework()
        {
            _locFile = Loc.GetFile("Tutorial_Framework");
        }
        
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        private bool _loggedStart;

        private bool _loggedFinished;

        /// <summary>
        /// Runs InitialiseTutorial with JustScript true so helpers that check it build only the
        /// step list and skip world-dependent work such as marker positions; the flag goes back to
        /// false afterwards.
        /// </summary>
        public void GetScript()
        {
            JustScript = true;
            InitialiseTutorial();
            JustScript = false;
        }

        /// <summary>
        /// Marks every block of the construct, alive or dead, as immortal, then the blocks of each
        /// sub-construct; null slots in AllSubConstructsPerIndex are skipped. ConstructOfInterest
        /// must already be set.
        /// </summary>
        public void MakeVehicleImmortal()
        {
            foreach (Block block in ConstructOfInterest.AllBasics.AliveAndDead.Blocks)
            {
                TutorialSettings.SetImmortal.MarkAsImmortal(block);
            }
            foreach (SubConstruct subConstruct in ConstructOfInterest.Main.AllSubConstructsPerIndex)
            {
                if (subConstruct != null)
                {
                    foreach (Block subBlock in subConstruct.AllBasics.AliveAndDead.Blocks)
                    {
                        TutorialSettings.SetImmortal.MarkAsImmortal(subBlock);
                    }
                }
            }
        }

        /// <summary>
        /// Construct whose local coordinates TutorialViewer uses to place the step marker, unless
        /// AllConstructOfInterestOverride is non-null.
        /// </summary>
        public MainConstruct ConstructOfInterest { get; protected set; }

        public AllConstruct AllConstructOfInterestOverride { get; set; }

        /// <summary>
        /// Fetched from ClientInterface on every access rather than cached.
        /// </summary>
        protected I_All_cInterface PlayerInterface
        {
            get
            {
                return ClientInterface.GetInterface();
            }
        }


        public Guid SegmentGuid { get; set; }

        /// <summary>
        /// Analytics event name: SegmentGuid's string form passed through Strings.ShortenString
        /// with 8 and an empty string.
        /// </summary>
        public string GetAnalyticsEventName()
        {
            return Strings.ShortenString(this.SegmentGuid.ToString(), 8, "");
        }

        /// <summary>
        /// Sends the "exit_progress" event at most once per instance; loggedOverallCompletion makes
        /// any later call return without logging. TutorialViewer calls this on scene change with
        /// its CompletionFraction.
        /// </summary>
        public void LogProgressOnFinished(float completion)
        {
            if (this.loggedOverallCompletion)
            {
                return;
            }
            this.loggedOverallCompletion = true;
            A.LogCustomEventWithData(this.GetAnalyticsEventName(), new object[]
            {
                "exit_progress",
                completion
            });
        }

        public void LogStart()
        {
        }

        public void LogCompleted(int step)
        {
        }

        public void LogFinished()
        {
        }

        /// <summary>
        /// Describes the key currently bound in the player's VehicleKeyMap, so text built with it
        /// reflects remapped controls at the moment the text is built.
        /// </summary>
        protected string KeyDesc(KeyInputsForVehicles key)
        {
            return ProfileManager.Instance.GetModule<VehicleKeyMap>().DescribeKeyInputSimple(key);
        }

        protected string KeyDesc(KeyInputsFtd key)
        {
            return ProfileManager.Instance.GetModule<FtdKeyMap>().DescribeKeyInputSimple(key);
        }

        /// <summary>
        /// Returns the KeyCode currently bound to the FTD input in the player's profile.
        /// </summary>
        public KeyCode KeyRemap(KeyInputsFtd key)
        {
            return ProfileManager.Instance.GetModule<FtdKeyMap>().GetKeyDef(key).Key;
        }

        public KeyCode KeyRemap(KeyInputsForVehicles key)
        {
            return ProfileManager.Instance.GetModule<VehicleKeyMap>().GetKeyDef(key).Key;
        }

        protected void SetAiStates(MovementType movement, FiringType firingType)
        {
            this.SetAiStates(this.ConstructOfInterest.Main, movement, firingType);
        }

        /// <summary>
        /// Applies the movement mode first, then sets the firing type on the Master of every AI
        /// node of c.
        /// </summary>
        protected void SetAiStates(MainConstruct c, MovementType movement, FiringType firingType)
        {
            SetAiStates(c, movement);
            foreach (AiNode aiNode in c.NodeSets.AiNodes.Nodes)
            {
                aiNode.Master.FiringType = firingType;
            }
        }

        /// <summary>
        /// Sets only the firing type on every AI node's Master, leaving movement unchanged.
        /// </summary>
        protected static void SetAiStates(MainConstruct c, FiringType firingType)
        {
            foreach (AiNode aiNode in c.NodeSets.AiNodes.Nodes)
            {
                aiNode.Master.FiringType = firingType;
            }
        }

        protected void SetAiStates(MovementType movement)
        {
            SetAiStates(ConstructOfInterest.Main, movement);
        }

        /// <summary>
        /// Switches every AI node's Master to the given movement mode; a MovementType other than
        /// Automatic, FleetMove, Patrol or Off leaves the nodes unchanged.
        /// </summary>
        protected static void SetAiStates(MainConstruct c, MovementType movement)
        {
            foreach (AiNode aiNode in c.NodeSets.AiNodes.Nodes)
            {
                if (movement == MovementType.Automatic)
                {
                    aiNode.Master.SetAutomatic();
                }
                else if (movement == MovementType.FleetMove)
                {
                    aiNode.Master.SetFleetMove();
                }
                else if (movement == MovementType.Patrol)
                {
                    aiNode.Master.SetPatrol();
                }
                else if (movement == MovementType.Off)
                {
                    aiNode.Master.SetOff();
                }
            }
        }

        protected bool IsInMovementMode(MovementType move)
        {
            return IsInMovementMode(ConstructOfInterest.Main, move);
        }

        /// <summary>
        /// True as soon as one AI node is in the mode, so a mixed construct counts; a construct
        /// with no AI nodes returns false.
        /// </summary>
        protected static bool IsInMovementMode(MainConstruct c, MovementType move)
        {
            foreach (AiNode aiNode in c.NodeSets.AiNodes.Nodes)
            {
                if (aiNode.Master.MovementType == move)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same any-node test as IsInMovementMode, but for firing type and fixed to
        /// ConstructOfInterest.
        /// </summary>
        protected bool IsInFiringMode(FiringType fire)
        {
            foreach (AiNode aiNode in ConstructOfInterest.Main.NodeSets.AiNodes.Nodes)
            {
                if (aiNode.Master.FiringType == fire)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores the given height and always spawns at y = 50, then makes sure the copy has a map
        /// resource zone and sets its material growth to 50.
        /// </summary>
        public void SpawnResourceRing(Vector3 p)
        {
            p.y = 50f;
            ResourceZone resourceZone = R_Gameplay.ResourceZone.InstantiateACopy(p, Quaternion.identity);
            resourceZone.MakeAResourceZoneIfWeDontHaveOne();
            resourceZone.MapResourceZone.Material.Growth = 50f;
        }

        protected void PlacePlayerInNearbyChair(float distance)
        {
            StaticPlayers.PlacePlayerInNearbyChair(distance);
        }

        /// <summary>
        /// Spawns the player and places it at the given position with identity rotation.
        /// </summary>
        protected PlayerSetupBase SpawnPlayer(Vector3 gameWorldPosition)
        {
            PlayerSetupBase playerSetupBase = StaticPlayers.SpawnPlayer();
            playerSetupBase.GlobalPosition.Position = gameWorldPosition;
            playerSetupBase.GlobalPosition.Rotation = Quaternion.identity;
            return playerSetupBase;
        }

        /// <summary>
        /// Meant for polling: every call re-flags the tab Guid for highlighting while it isn't
        /// open, and clears the flag on the call that finds it open.
        /// </summary>
        protected bool IsInInventoryTab(Guid Guid)
        {
            TutorialSettings.Flag.ThisGuid(Guid);
            bool result = InventoryGUI.Instance.TabInfo.TabGuid == Guid;
            if (result)
            {
                TutorialSettings.Flag.None();
            }
            return result;
        }

        /// <summary>
        /// Flags the block Guid, then compares it with the item being built with; no item compares
        /// as Guid.Empty. The flag is cleared only on a match.
        /// </summary>
        protected bool IsBlockSelected(Guid Guid)
        {
            TutorialSettings.Flag.ThisGuid(Guid);
            ItemDefinition item = PlayerInterface.Get_I_All_cBuild().BuildingWith.Item;
            bool isSelected = ((item != null) ? item.ComponentId.Guid : Guid.Empty) == Guid;
            if (isSelected)
            {
                TutorialSettings.Flag.None();
            }
            return isSelected;
        }

        /// <summary>
        /// Flags the Guid and reports true whenever the build interface holds any prefab, clearing
        /// the flag in that case.
        /// </summary>
        protected bool IsPrefabSelected(Guid Guid)
        {
            TutorialSettings.Flag.ThisGuid(Guid);
            bool isSelected = PlayerInterface.Get_I_All_cBuild().BuildingWith.Prefab != null;
            if (isSelected)
            {
                TutorialSettings.Flag.None();
            }
            return isSelected;
        }

        /// <summary>
        /// Appends ".blueprint" to the path, loads it from the built-in blueprint folder and spawns
        /// it at the universal position of p with IgnoreDamage and Creative, naming the force after
        /// it. With makeMine the construct is handed to the player's progression module.
        /// </summary>
        protected MainConstruct SpawnFromBuiltInFolder(string directoryAndNameNoExtension, Vector3 p, Quaternion r, ObjectId team, bool makeMine = false)
        {
            Vector3d spawnPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(p);
            BlueprintFile file = GameFolders.GetBuiltInBlueprintFolder().GetFile(directoryAndNameNoExtension + ".blueprint", false);
            MainConstruct mainConstruct = new BlueprintInitialisation().Run(new BlueprintPositioning(spawnPosition, r), new Blueprint2Construct(file.Load(true), SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
            {
                AssignNameToForce = true
            }, team);
            if (makeMine)
            {
                ProfileManager.Instance.GetModule<MProgression_Ftd>().MakeItOurs(mainConstruct);
            }
            return mainConstruct;
        }

        /// <summary>
        /// Spawns a new player vehicle on GAME_STATE.MyTeam with the localised default name and
        /// unsets its spawn time. When removeAllBlocks is set, the first block in the list is
        /// permanently removed, if there is one.
        /// </summary>
        public MainConstruct MakeConstruct(Vector3 worldPos, Quaternion worldRot, bool removeAllBlocks, string name = "Vehicle")
        {
            ObjectId myTeam = GAME_STATE.MyTeam;
            MainConstruct mainConstruct = new BlueprintInitialisation().Run(new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition(worldPos), worldRot), new NewPlayerVehicleVehicleSpawning(name)
            {
                AssignNameToForce = true,
                NewVehicleName = _locFile.Get("String_NewVehicle", "New vehicle", true)
            }, myTeam);
            mainConstruct.SpawnTime.Unset();
            if (removeAllBlocks)
            {
                Block block = mainConstruct.AllBasics.AliveAndDead.Blocks.FirstOrDefault<Block>();
                if (block != null)
                {
                    mainConstruct.AllBasics.PermanentlyRemoveBlock(block, true);
                }
            }
            return mainConstruct;
        }

        /// <summary>
        /// Called by TutorialViewer on every late update, after it has assessed the steps;
        /// subclasses override it for per-frame tutorial logic.
        /// </summary>
        public virtual void RunUpdate()
        {
            
        }

        /// <summary>
        /// The step completes when the construct is destroyed, when FnKillIf (if given) returns
        /// true, or when its fraction of alive blocks drops below threshold. With the default 0.8
        /// and 100 blocks, 79 alive gives 0.79 and completes the step. construct.Construct is read
        /// at evaluation time, so it must be assigned before the step is first assessed.
        /// </summary>
        protected TutorialSnippet MakeSnippetForKillingConstruct(string str, string complete, ConstructWrap construct, float threshold = 0.8f, Func<MainConstruct, bool> FnKillIf = null)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(str, complete, delegate
            {
                if (construct.Construct.Destroyed)
                {
                    return true;
                }
                Func<MainConstruct, bool> fnKillIf = FnKillIf;
                if (fnKillIf != null && fnKillIf(construct.Construct))
                {
                    return true;
                }
                return construct.Construct.AllBasics.GetFractionAliveBlocks() < threshold;
            });
            // Once the step finishes, scraps whatever remains of the construct as destroyed
            // without dumping resources, unless it is already destroyed.
            tutorialSnippet.OnFinish = delegate
            {
                if (!construct.Construct.Destroyed)
                {
                    construct.Construct.Scrapping.StartScrap(enumScrapType.destroy, enumDumpType.DontDump);
                }
            };
            return tutorialSnippet;
        }

        /// <summary>
        /// Adds two info steps voiced from the same track, one labelled section each. The key text
        /// is built from the current binding when the step is added.
        /// </summary>
        protected void AddStepIntroducingBuildingInstructions()
        {
            VoiceOverTrack voiceOverTrack = new VoiceOverTrack("R_VoiceOvers/Common_BuildingModes/clip", "R_VoiceOvers/Common_BuildingModes/Label Track");
            TutorialSnippet tutorialSnippet = base.AddInfo(_locFile.Format("Info_KeyboardBasedBuildingApproach", "We're going to do some building now. From the Depths uses a novel <<keyboard based>> building approach, but it also has more familiar <<mouse based building>> options as well. We always recommend using keyboard based building but you can tap {0} at any time to swap modes", new object[]
            {
                KeyDesc(KeyInputsFtd.Build_Build_Mode_Simple_Off_On)
            }));
            tutorialSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Build Mode Options");
            TutorialSnippet swapSnippet = base.AddInfo(_locFile.Get("Info_SwapToKeyBoardBasedBuilding", "We're going to swap you into key-board based building now and begin... The instructions will describe everything you need to do to become a master builder. If you cannot manage a step please press <<ENTER>> to have it auto-complete.", true));
            // Turns the simpler build mode off when this step starts, which is the swap the text
            // announces.
            swapSnippet.OnStart = delegate
            {
                StaticOptionsManager.SetBuildModeSimpleOnOff(false);
            };
            swapSnippet.VoiceOver = new VoiceOver(voiceOverTrack, "Swap");
        }

        /// <summary>
        /// The step completes when the block is no longer alive or the player's root transform is
        /// within 10 units of it; at 9.5 units it completes, at 10 it does not.
        /// </summary>
        protected TutorialSnippet MakeSnippetForProximityOfPlayerToBlock(string str, string complete, Block block)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(str, complete, delegate
            {
                return !block.IsAlive || Vector3.Distance(this.PlayerInterface.Get_I_All_Movement().GetRootTransform().position, block.GameWorldPosition) < 10f;
            });
            // The marker uses the block's local position and is skipped when only the script is
            // being built.
            if (!JustScript)
            {
                tutorialSnippet.MarkerPosition = new Vector3i?(block.LocalPosition);
            }
            return tutorialSnippet;
        }

        /// <summary>
        /// Prioritises the enemy for ConstructOfInterest's AI only while both constructs still
        /// exist.
        /// </summary>
        protected void TargetEnemy(MainConstruct enemyOne)
        {
            if (!enemyOne.Destroyed && !ConstructOfInterest.Destroyed)
            {
                AITargetControl.Instance.MakePrioritisedTarget(ConstructOfInterest.Main, enemyOne);
            }
        }

        /// <summary>
        /// Returns true after correcting the selection: when the selection is not exactly this one
        /// force, it adds the force and plays the failure sound. Returns false when nothing had to
        /// change.
        /// </summary>
        protected static bool EnforceSelection(Force force)
        {
            if (FFSelection.data.SelectedForces.Count != 1 || FFSelection.data.SelectedForces[0] != force)
            {
                FFSelection.data.AddToSelectedForces(force, AdditionType.ForceOnly);
                GUISoundManager.GetSingleton().PlayFailure();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts as targeted when either construct is destroyed, so a step polling this can still
        /// complete.
        /// </summary>
        protected bool IsEnemyTargetted(MainConstruct enemyOne)
        {
            if (enemyOne.Destroyed)
            {
                return true;
            }
            if (ConstructOfInterest.Destroyed)
            {
                return true;
            }
            foreach (AiNode aiNode in ConstructOfInterest.Main.NodeSets.AiNodes.Nodes)
            {
                TargetObject primaryTarget = aiNode.targetManager.GetPrimaryTarget();
                // The primary target must be non-null, chosen by the player and point at the enemy
                // construct.
                if (primaryTarget != null && !primaryTarget.IsNull() && primaryTarget.PlayerChoice && primaryTarget.C == enemyOne)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Completes when exactly one force is selected and it is c's force; the second delegate
        /// selects that force directly. The force is highlighted while the step runs.
        /// </summary>
        protected TutorialSnippet AddSelectForceSnippet(MainConstruct c, string text, string completed)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(text, completed, () => FFSelection.data.SelectedForces.Count == 1 && FFSelection.data.SelectedForces[0] == c.GetForce(), delegate
            {
                FFSelection.data.AddToSelectedForces(c.GetForce(), AdditionType.ForceOnly);
            });
            tutorialSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject(c.GetForce());
            };
            tutorialSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            return tutorialSnippet;
        }

        /// <summary>
        /// Same as the MainConstruct overload, but the force is read from the wrapper each time, so
        /// it may be assigned after the step is built.
        /// </summary>
        protected TutorialSnippet AddSelectForceSnippet(ForceWrap forceWrapper, string text, string completed)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(text, completed, () => FFSelection.data.SelectedForces.Count == 1 && FFSelection.data.SelectedForces[0] == forceWrapper.Force, delegate
            {
                FFSelection.data.AddToSelectedForces(forceWrapper.Force, AdditionType.ForceOnly);
            });
            tutorialSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject(forceWrapper.Force);
            };
            tutorialSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            return tutorialSnippet;
        }

        /// <summary>
        /// Completes when any AI node of c is in the given movement mode; the second delegate puts
        /// every node into it. The given UI element is highlighted while the step runs.
        /// </summary>
        protected TutorialSnippet CheckMovementMode(MainConstruct c, string text, string complete, MovementType type, UiDef highlight)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(text, complete, () => IsInMovementMode(c, type), delegate
            {
                SetAiStates(c, type);
            });
            tutorialSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject(highlight);
            };
            tutorialSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            return tutorialSnippet;
        }

        /// <summary>
        /// Completes when the force's ZENLELIX material procurement equals proc; the second
        /// delegate sets it. def is highlighted while the step runs.
        /// </summary>
        protected TutorialSnippet CheckProcurementMaterial(ForceWrap forceWrapper, string text, string completed, ResourceProcurement proc, UiDef def)
        {
            TutorialSnippet tutorialSnippet = base.AddStep(text, completed, () => forceWrapper.Force.ZENLELIX.MaterialProcurement == proc, delegate
            {
                forceWrapper.Force.ZENLELIX.MaterialProcurement = proc;
            });
            tutorialSnippet.OnStart = delegate
            {
                TutorialSettings.Flag.ThisObject(def);
            };
            tutorialSnippet.OnFinish = delegate
            {
                TutorialSettings.Flag.None();
            };
            return tutorialSnippet;
        }

        /// <summary>
        /// True only inside GetScript; helpers check it to skip world-dependent setup.
        /// </summary>
        protected bool JustScript = false;

        /// <summary>
        /// Guard that keeps LogProgressOnFinished to one event per instance.
        /// </summary>
        private bool loggedOverallCompletion = false;

        private int loggedStep = -1;
    }
}
