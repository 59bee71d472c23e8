/*
 * Finds what the local player's avatar is aiming at and handles the interact key. Observe clears
 * the current target. It then tests the block under the build marker (when build mode or its
 * inventory is active) or casts a ray from the camera. ObserveBlock shows the block's tooltip and
 * applies highlights; for tips that are not info-only, it stores the block in _toInteractWith and
 * turns on the HUD's contextual prompt. Interact reads the key and acts on whatever target the
 * latest Observe left. The HUD, build and movement interfaces come through the setters and must be
 * set before Observe runs, since it dereferences them directly.
 */
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Ui;
using SeltaVel.Core;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using System.Linq;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Ftd.LearningMaterial;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.PlayerProfiles;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Game.UserInterfaces.InteractiveOverlay;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.Avatar.Interact
{
    // Checks for interaction with a Block (Opening and Closing of doors, using elevators, Switching a reverser on or off - Communication with the server.
    internal class cInteract : MonoBehaviour, I_cInput_cInteract, I_c_cInteract
    {

        /// <summary>
        /// Client-side copy of the RPC that sInteract handles on the server; if it runs here it
        /// only logs an error with a message box.
        /// </summary>
        [RPC]
        public void Server_LookingAtThisBlock(NetworkViewID NVID, Vector3 LP)
        {
            AdvLogger.LogError("Should never be called", LogOptions.MessageBox);
        }

        /// <summary>
        /// Set when an sInteract is reachable without networking; while it is non-null, Observe
        /// returns before sending the looking-at RPC.
        /// </summary>
        public void unnetworked_Set_I_cInteract_sInteract(I_cInteract_sInteract i_cInteract_sInteract)
        {
            this.i_cInteract_sInteract = i_cInteract_sInteract;
        }

        public void Set_I_cInteract_HUD(I_cInteract_HUD i_cInteract_HUD)
        {
            this.i_cInteract_HUD = i_cInteract_HUD;
        }

        public void Set_I_All_cBuild(I_All_cBuild i_All_cBuild)
        {
            this.i_All_cBuild = i_All_cBuild;
        }

        public void Set_I_All_Movement(I_All_Movement i_All_Movement)
        {
            this.i_All_Movement = i_All_Movement;
        }

        public void Set_I_cInteract_cControl(I_cInteract_cControl instance)
        {
            i_cInteract_cControl = instance;
        }

        public void Awake()
        {
        }

        public void Observe()
        {
            //This function may be called by the Control, but we may not be interact-ing with anything else.

            _toInteractWith = null;

            // The target was cleared just above; the prompt is cleared with it, so every early
            // return below leaves nothing interactable on screen.
            i_cInteract_HUD.SetContextualInteract(false);

            if (!Constants.Get.UserInput.AllGameControlsEnabled)
            {
                return;
            }

            // While a guide window is open no block is observed, so the target stays null.
            if (GuideUi.IsAGuideOpen) return;

            bool hasFocus = (i_All_cBuild.IsActive() || i_All_cBuild.IsActiveInventory());

            // In build mode the block at the build marker is tried first, and the camera ray runs
            // only if that shows no tooltip; outside build mode the ray always runs. For example,
            // with the marker on empty space while building, CheckForSecondaryBuildMode returns
            // false and the ray is cast with isBuilding true.
            if (!hasFocus || !CheckForSecondaryBuildMode())
            {
                CheckForSecondary(hasFocus);
            }

            if (i_cInteract_sInteract != null)
            {
                return;
            }

            Block cint = _toInteractWith as Block;

            if (cint)
            {
                // Sends the construct's view id and the block's local position; the server
                // resolves them back to the block and calls Syncronise for this sender. Only done
                // when Observe picked a Block as target.
                GetComponent<NetworkView>().RPC("Server_LookingAtThisBlock", RPCMode.Server, cint.GetConstructableOrSubConstructable().NetworkView.viewID, (Vector3)cint.LocalPosition);
            }

        }

        //Start sInteract hax
        public IInteractable InteractWith
        {
            // Target left by the latest Observe, or null.
            get { return _toInteractWith; }
        }
        //End sInteract hax

        public void Interact()
        {
            // The hold progress shown on the HUD is QHeldFor / QHeldForThreshold, forced to 0 when
            // tutorial settings block block interaction; e.g. 0.1 s held gives 0.1 / 0.25 = 0.4,
            // and holding longer passes values above 1.
            FtdKeyMap bindings = ProfileManager.Instance.GetModule<FtdKeyMap>();

            if (!TutorialSettings.AvailabilityOf.This(Operation.BlockInteraction))
            {
                i_cInteract_HUD.SetQHeldForFraction(0);
            }
            else
            {
                i_cInteract_HUD.SetQHeldForFraction(QHeldFor / QHeldForThreshold);
            }

            if (bindings.IsKey(KeyInputsFtd.Interact, KeyInputEventType.Down)) //interact pressed down
            {
                // A key-down that closes any open Q GUI is consumed here and does nothing else
                // this frame.
                if (GuiDisplayer.GetSingleton().CloseAllQGUIs())
                {
                    return;
                }
            }


            // This check sits after the GUI-closing step, so the key still closes GUIs while game
            // controls are disabled.
            if (!Constants.Get.UserInput.AllGameControlsEnabled)
            {
                return;
            }

            if (bindings.IsKey(KeyInputsFtd.Interact, KeyInputEventType.Down)) //interact pressed down
            {
                // Long-press branch: needs block interaction allowed and the held time at or above
                // 0.25 s; it restarts the timer and, outside build mode, lets the overlay acquire
                // a target.
                if (TutorialSettings.AvailabilityOf.This(Operation.BlockInteraction) && QHeldFor >= QHeldForThreshold)
                {
                    QHeldFor = 0;
                    if (!longPressFromHeldButton)
                    {
                        //Interact Overlay
                        if (i_All_cBuild.IsInactive())
                        {
                            _overlay.AcquireTarget();
                        }
                    }

                }
                else
                {
                    // Normal press: with a target, its Secondary action runs; with no target
                    // nothing happens.
                    if (_toInteractWith != null)
                    {
                        if (!longPressFromHeldButton)
                        {
                            PerformSecondary();
                        }
                        else
                        {
                            longPressFromHeldButton = false;
                        }
                    }
                    else
                    {
                        if (i_All_cBuild.IsInactive())
                        {
                        }
                    }
                }

            }

            // Holding adds unscaled frame time, so the hold counts at any time scale; releasing
            // resets both the timer and the long-press flag.
            if (bindings.IsKey(KeyInputsFtd.Interact, KeyInputEventType.Held)) //interact (interact-replacement), or q down, or q held
            {
                QHeldFor += Time.unscaledDeltaTime;
            }
            else
            {
                QHeldFor = 0;
                longPressFromHeldButton = false;
            }


        }

        /// <summary>
        /// Looks at the block at the build marker's local position; if it is missing, dead or has
        /// no tooltip content, falls back to the active block of a subconstruct at that position.
        /// Returns true only when ObserveBlock showed a tooltip.
        /// </summary>
        private bool CheckForSecondaryBuildMode()
        {
            Block blket = i_All_cBuild.GetC().AllBasicsRestricted.GetBlockViaLocalPosition(i_All_cBuild.GetBuildMarkerLocalPosition());
            bool success = blket != null && blket.IsAlive && ObserveBlock(blket, true);

            if (!success)
            {
                SubConstruct subConstruct = i_All_cBuild.GetC().AllBasicsRestricted.GetSubConstructableViaLocalPosition(i_All_cBuild.GetBuildMarkerLocalPosition());
                if (subConstruct != null && subConstruct.ActiveBlock != null && subConstruct.ActiveBlock.IsAlive)
                {
                    Block subConstructBlock = subConstruct.ActiveBlock;

                    success = ObserveBlock(subConstructBlock, true);
                }

                // Clears the selection when the position holds no subconstruct with an active
                // block, whatever the direct lookup found.
                if (subConstruct == null || null == subConstruct.ActiveBlock) ObservingNothing();
            }

            return success;
        }

        /// <summary>
        /// Runs the target's Secondary action with this avatar's transform and reports whether
        /// there was a target.
        /// </summary>
        private bool PerformSecondary()
        {
            bool result = false;


            if (_toInteractWith != null)
            {
                _toInteractWith.Secondary(this.transform);
                result = true;
            }


            return result;
        }


        //Giving this it's own function so that it can be potentially changed to include toggle blocks and buttons maybe?
        private void CheckForSecondary(bool isBuilding)
        {
            //ray cast!
            Transform cam = i_All_Movement.GetCamTransform();

            // Ray from the camera position along its forward direction with a range of 20; the
            // same caster is reused by calling Setup each time.
            _ourCaster.Setup(cam.position, cam.forward, 20, 1, false);
            _ourCaster.ReturnLightBlocks = true;

            GridCastReturn hit = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);

            Block blok = null;

            if (hit.HitSomething)
            {

                 blok = hit.FirstHit.BlockHit;

                if (blok)
                {
                    // Only blocks on the local player's team are observed and can become the
                    // target.
                    if (blok.GetTeam() == GAME_STATE.MyTeam)
                    {
                        ObserveBlock(blok, isBuilding);
                    }

                }
            }

            hit.FinishedWithForNow();

            // Nothing hit, or a hit that was not a block, clears the previous highlight.
            if (null == blok) ObservingNothing();
        }

        /// <summary>
        /// Undoes the part selection on the last block's main construct and calls UnSelected on it,
        /// skipped when that block has been deleted.
        /// </summary>
        private void ObservingNothing()
        {
            if (null != _lastSelectedBlock && _lastSelectedBlock.IsNotDeleted)
            {
                _lastSelectedBlock.MainConstruct?.PartStatusRestricted.PartSelected(null, false);
                _lastSelectedBlock.UnSelected();
                _lastSelectedBlock = null;
            }
        }

        /// <summary>
        /// Builds the block's tooltip for the given mode, applies connected and selected highlights
        /// when GUIs are displayed, then shows the tip. Returns true when the tooltip has content;
        /// only content that is not info-only makes the block the interact target.
        /// </summary>
        private bool ObserveBlock(Block ourBlock, bool buildMode)
        {
            IMainConstructBlock connected = ourBlock.MainConstruct;

            IToolTip extra = ourBlock.GetToolTip(new InteractionSettings { IsBuildMode = buildMode });

            MUi mUi = ProfileManager.Instance.GetModule<MUi>();

            if (GuiDisplayBase.displayGUIs)
            {


                bool mustDisplayHighlight = false;

                if (mUi.ConnectedHighlights == HighlightOption.All)
                {
                    // Highlight is shown outside build mode, or in build mode when the special
                    // view is NoBase, Unarmoured or Armoured, and always under the Disconnected
                    // view; e.g. build mode with any other special view gives false.
                    mustDisplayHighlight = !(buildMode && connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.NoBase && connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.Unarmoured && connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.Armoured) || connected.ChunkControlsRestricted.GetSpecialView() == SpecialBuildView.Disconnected;
                }
                else if (mUi.ConnectedHighlights == HighlightOption.BuildModeOnly)
                {
                    // Same view test as above, but build mode is also required, so outside build
                    // mode this gives false.
                    mustDisplayHighlight = (buildMode && (!(connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.NoBase && connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.Unarmoured && connected.ChunkControlsRestricted.GetSpecialView() != SpecialBuildView.Armoured) || connected.ChunkControlsRestricted.GetSpecialView() == SpecialBuildView.Disconnected));
                }

                if (mustDisplayHighlight)
                {

                    BlockComponentBase cycleSaver = ourBlock as BlockComponentBase;

                    BlockComponentBase network = cycleSaver;
                    // A block that belongs to a component node selects that node's governing block
                    // and member blocks.
                    if (cycleSaver != null && network.node != null)
                    {
                        connected.PartStatusRestricted.NodeSelected(network.node, network.node.ComponentList.GoverningBlock, network.node.ComponentList.Blocks, network.node.ComponentList.CurrentComponentCount);
                    }

                    // A governing block selects its own node; a block that is both kinds makes
                    // both calls.
                    if (ourBlock is IGoverningBlock)
                    {
                        IGoverningBlock governing = ourBlock as IGoverningBlock;
                        connected.PartStatusRestricted.NodeSelected(governing.NodeInterface, governing.NodeInterface.ComponentList.GoverningBlock, governing.NodeInterface.ComponentList.Blocks, governing.NodeInterface.ComponentList.CurrentComponentCount);
                    }


                }

                // Part selection is marked interactive only outside build mode and when the
                // tooltip has content.
                if (mUi.SelectedHighlights == HighlightOption.All) connected.PartStatusRestricted.PartSelected(ourBlock, !buildMode && extra.HasContent);

                // Selected and UnSelected run only when the observed block changes; the block is
                // recorded even with an empty tooltip, but only gets Selected when it has content.
                if (_lastSelectedBlock != ourBlock)
                {
                    _lastSelectedBlock?.UnSelected();
                    _lastSelectedBlock = ourBlock;
                    if (extra.HasContent) ourBlock?.Selected();
                }
            }

            // Tip is pinned at fractional position 0.55, 0.55 before being shown.
            extra.FractionalPositionOverride = new Vector2(0.55f, 0.55f);

            if (extra.HasContent)
            {
                TipDisplayer.Instance.ForceTip(extra, "blockTipz");
                // Info-only tips are displayed but do not become the target or light the prompt.
                if (!extra.InfoOnly)
                {
                    _toInteractWith = ourBlock;
                    i_cInteract_HUD.SetContextualInteract(true);
                }
                return true;
            }
            else
                return false;
        }

        private I_cInteract_HUD i_cInteract_HUD = null;
        private I_cInteract_sInteract i_cInteract_sInteract = null;
        private I_All_cBuild i_All_cBuild = null;
        private I_All_Movement i_All_Movement = null;
        private I_cInteract_cControl i_cInteract_cControl = null;
        /// <summary>
        /// Reset to null at the start of each Observe and set only in ObserveBlock.
        /// </summary>
        private IInteractable _toInteractWith = null;

        private readonly InteractiveOverlay _overlay = new InteractiveOverlay();
        /// <summary>
        /// Seconds the interact key has been held, in unscaled time; compared with
        /// QHeldForThreshold, 0.25 s.
        /// </summary>
        float QHeldFor = 0;
        bool longPressFromHeldButton = false;
        float QHeldForThreshold = .25f;
        GridCasting _ourCaster = new GridCasting();


        /// <summary>
        /// Block that last had Selected called, so a later change or ObservingNothing can call
        /// UnSelected on it.
        /// </summary>
        Block _lastSelectedBlock = null;
    }
}
