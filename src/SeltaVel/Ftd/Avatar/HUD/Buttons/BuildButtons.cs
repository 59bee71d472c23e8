using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Ai.Uis;
using SeltaVel.Common.ChunkCreators;
using SeltaVel.Common.ChunkCreators.Chunks;
using SeltaVel.Common.Lore;
using SeltaVel.Core;
using SeltaVel.Core.Control;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;
using SeltaVel.Blocks.Ai;

namespace SeltaVel.Ftd.Avatar.HUD.Buttons
{
    /// <summary>
    /// Draws the build-mode HUD buttons in immediate mode, one method per button group, each called
    /// on every GUI pass. CreateArea stores the cBuild that every method except SubObjectMode
    /// reads, so it has to run before them. Each button is first marked selected from the current
    /// build state, then DisplayButton reports which mouse button clicked it, and the matching
    /// cBuild or construct action runs. Most buttons act only on a left click. Annotations, mirror,
    /// AI and colours also handle a right click.
    /// </summary>
    public class BuildButtons : BaseButtons
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_HUD_BuildButtons");

        private cBuild _build;

        public void CreateArea(cBuild build)
        {
            _build = build;
            CreateAreaInternal();
        }

        public void InventoryButton()
        {
            if (FtdUiDefs.INVENTORY.DisplayButton() != InputType.None)
            {
                _build.ToggleInventory();
            }
        }

        /// <summary>
        /// A left click toggles lore display. A right click adds a new lore entry at the build
        /// marker's local position and opens its editor, bounded by the construct's restricted min
        /// and max.
        /// </summary>
        public void AnnotationButton()
        {
            var mainConstruct = _build.GetCC();
            FtdUiDefs.ANNOTATIONS.SetSelected(mainConstruct.Lore.AllowLore);
            switch (FtdUiDefs.ANNOTATIONS.DisplayButton())
            {
                case InputType.Left:
                    mainConstruct.Lore.ToggleLore();
                    break;
                case InputType.Right:
                    var newLore = mainConstruct.Lore.Lore.NewPackage<Lore>(new Lore());
                    var blockMarkerLocalPosition = _build.GetBuildMarkerLocalPosition();
                    newLore.X.Us = (float)blockMarkerLocalPosition.x;
                    newLore.Y.Us = (float)blockMarkerLocalPosition.y;
                    newLore.Z.Us = (float)blockMarkerLocalPosition.z;
                    new SingleLoreUi(newLore, mainConstruct.AllBasicsRestricted.GetMin(), mainConstruct.AllBasicsRestricted.GetMax()).
                        ActivateGui();
                    break;
            }
        }

        public void FreezeButton()
        {
            // Binds the freeze key as a left-click shortcut again on every draw, before the button
            // is shown.
            FtdUiDefs.FREEZE.AddLeftClickKeyPress(Keys.GetKeyDef(KeyInputsFtd.FreezeCastSelect));
            if (FtdUiDefs.FREEZE.SetSelected(_build.IsFrozen()).DisplayButton() != InputType.None)
            {
                _build.ToggleFreeze();
            }
        }

        public void ShrinkButton()
        {
            if (FtdUiDefs.SHRINK.SetSelected(_build.IsShrunk()).DisplayButton() != InputType.None)
            {
                _build.ShrinkBlocks();
            }
        }

        public void Swap()
        {
            // Hidden when no block is under the cursor, so a swap always has a target.
            if (_build.GetBlockUnderCursor() == null) return;
            if (FtdUiDefs.SWAP.DisplayButton() == InputType.Left)
            {
                _build.SwapBlock();
            }
        }

        public void Mirror()
        {
            // Lit while the mirror mode is anything other than off. A left click places the mirror
            // and a right click places it centrally.
            FtdUiDefs.MIRROR.SetSelected(_build.buildMarker.mirror.MirrorMode != Build.Marker.MirrorMode.off);
            switch (FtdUiDefs.MIRROR.DisplayButton())
            {
                case InputType.Left:
                    _build.PlaceMirror();
                    break;
                case InputType.Right:
                    _build.PlaceMirrorCentral();
                    break;
            }
        }

        /// <summary>
        /// Lit while getting or placing a prefab. A left click flips modes: building with anything
        /// other than a prefab starts prefab loading with null, and building with a prefab goes
        /// back to placing that prefab's item as a block.
        /// </summary>
        public void PrefabMode()
        {
            FtdUiDefs.PrefabMode.SetSelected(_build.addRemove == enumAddRemove.getprefab ||
                                             _build.addRemove == enumAddRemove.placeprefab);
            if (FtdUiDefs.PrefabMode.DisplayButton() != InputType.Left) return;
            if (_build.BuildingWith.Mode != BuildingWithMode.Prefab)
            {
                _build.SetLoadPrefab(null);
            }
            else
            {
                _build.SetBlockToPlace(_build.BuildingWith.Item);
            }
        }

        public void SubObjectMode()
        {
            FtdUiDefs.SubobjectMode.SetSelected(_build.addRemove == enumAddRemove.placesubconstructable);
            if (FtdUiDefs.SubobjectMode.DisplayButton() != InputType.Left) return;
            // Reaches the construct through the cBuild singleton rather than _build.
            new SubObjectUi(new SubObjectEditor(cBuild.GetSingleton().GetCC(), cBuild.GetSingleton().GetC()))
                .ActivateGui();
        }

        public void AiHotlink()
        {
            // Draws one button per AI node on the construct. Each button gets its own tooltip id
            // built from the node name, so nodes do not share a tooltip.
            foreach (var aiNode in _build.GetCC().NodeSets.AiNodes.Nodes)
            {
                FtdUiDefs.AI.SetToolTipId(_locFile.Format("Tip_Ai", "AI{0}", aiNode.Name));
                switch (FtdUiDefs.AI.DisplayButton(new ToolTip(
                        string.Format(_locFile.Get("Tip_Ai_Tip", "<<Left click>> to edit mainframe {0}. <<Right click>> to open the roll and pitch controllers.", true), aiNode.Name),
                        200f)))
                {
                    case InputType.Left:
                        AiUiBuilder.LaunchUi(aiNode, GuiActivateType.Standard);
                        break;
                    // Opens the roll and pitch controllers side by side. The pitch window is
                    // forced unique, and then all open windows are spread across the screen.
                    case InputType.Right:
                        new VariableControllerUi(_locFile.Get("Var_RollController", "Roll Controller", true), UiPidType.Roll)
                            .ActivateGui(aiNode.Master.Common.RollControl);
                        new VariableControllerUi(_locFile.Get("Var_PitchController", "Pitch Controller", true), UiPidType.Pitch)
                            .ActivateGui(aiNode.Master.Common.PitchControl, GuiActivateType.ForceUnique);
                        GuiDisplayer.GetSingleton().EvenOutUisAcrossTheScreen();
                        break;
                }
            }
        }

        /// <summary>
        /// Draws 32 colour swatches tinted from the construct's palette and skips all of them if
        /// the swatch texture is not found. A left click makes that index the build colour, and a
        /// right click opens the colour editor for that slot.
        /// </summary>
        public void Colors()
        {
            //Color Scheme
            var resourceGuid = new System.Guid("2349b49b-74ba-4ba1-986d-ea0ce6db383e");
            var resExt = new System.Guid("d1d370f1-f5c8-47cc-9471-15274e4c474c");
            var mainConstructs = _build.GetCC();
            if (!Configured.i.UiElements.Find(resourceGuid, out var texSource)) return;

            var colourInterface = mainConstructs.Colors;
            for (int i = 0; i < 32; i++)
            {
                // Copy of the loop index that is handed to the colour editor.
                int i_ = i;
                var btn = new UiDef(_locFile.Format("UI_Brush", "brush{0}", i),
                    resExt)
                {
                    Width = 0.6f,
                    Height = 0.6f,
                    Selected = _build._colorIndex == i
                };
                btn.AddLayer(texSource);
                btn.ForegroundTint = colourInterface.GetColor(i);
                var inputType = btn.DisplayButton(new ToolTip(_locFile.Get("Button_SelectThisColor", "Select this color", true), 200f));

                if (inputType == InputType.Left)
                {
                    // Clicking the swatch already in use changes nothing.
                    if (_build._colorIndex == i) continue;

                    _build._colorIndex = i;
                }
                else if (inputType == InputType.Right)
                {
                    FtdColorHelp.BringUpColorEditor(_build.GetCC(), i_);
                }
            }
        }

        /// <summary>
        /// One button per special build view. Clicking a view always sets it, so clicking the
        /// active view keeps it. Use the Normal button to leave a view.
        /// </summary>
        public void Views()
        {
            var cc = _build.GetCC();
            if (FtdUiDefs.VIEW_NORMAL.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.None)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.None);
            }

            if (FtdUiDefs.VIEW_MASS.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.Mass)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.Mass);
            }

            if (FtdUiDefs.VIEW_DRAG.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.Drag)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.Drag);
            }

            if (FtdUiDefs.VIEW_COST.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.Cost)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.Cost);
            }

            if (FtdUiDefs.VIEW_NOSTRUCT.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.NoStruct)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.NoStruct);
            }

            if (FtdUiDefs.VIEW_IMPORTANT.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.ImportantBlocks)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.ImportantBlocks);
            }

            if (FtdUiDefs.VIEW_SURFACE.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.Surface)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.Surface);
            }

            if (FtdUiDefs.VIEW_MIMIC.SetSelected(cc.ChunkControls.SpecialView == SpecialBuildView.Mimic)
                    .DisplayButton() == InputType.Left)
            {
                cc.ChunkControls.SetSpecialView(SpecialBuildView.Mimic);
            }
        }


        /// <summary>
        /// Unlike Views, clicking the active detection view sets it back to None, and clicking
        /// another view replaces it. Only one view is active at a time.
        /// </summary>
        public void DetectionRanges()
        {
            if (FtdUiDefs.DET_VISIBLE
                    .SetSelected(_build.DetectionView == DetectionView.Visible)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView =
                    _build.DetectionView == DetectionView.Visible ? DetectionView.None : DetectionView.Visible;
            }

            if (FtdUiDefs.DET_IR.SetSelected(_build.DetectionView == DetectionView.Heat)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView =
                    _build.DetectionView == DetectionView.Heat ? DetectionView.None : DetectionView.Heat;
            }

            if (FtdUiDefs.DET_SONAR.SetSelected(_build.DetectionView == DetectionView.Sonar)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView =
                    _build.DetectionView == DetectionView.Sonar ? DetectionView.None : DetectionView.Sonar;
            }


            if (FtdUiDefs.DET_PASSIVE_SONAR.SetSelected(_build.DetectionView == DetectionView.PassiveSonar)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView = _build.DetectionView == DetectionView.PassiveSonar
                    ? DetectionView.None
                    : DetectionView.PassiveSonar;
            }

            if (FtdUiDefs.DET_RADAR.SetSelected(_build.DetectionView == DetectionView.Radar)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView =
                    _build.DetectionView == DetectionView.Radar ? DetectionView.None : DetectionView.Radar;
            }

            if (FtdUiDefs.DET_PASSIVE_RADAR.SetSelected(_build.DetectionView == DetectionView.PassiveRadar)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView = _build.DetectionView == DetectionView.PassiveRadar
                    ? DetectionView.None
                    : DetectionView.PassiveRadar;
            }

            if (FtdUiDefs.DET_WIRELESS.SetSelected(_build.DetectionView == DetectionView.WirelessSnoop)
                    .DisplayButton() == InputType.Left)
            {
                _build.DetectionView = _build.DetectionView == DetectionView.WirelessSnoop
                    ? DetectionView.None
                    : DetectionView.WirelessSnoop;
            }
        }

        /// <summary>
        /// Lets the player choose which construct to build on: the main hull or any subconstruct
        /// below it.
        /// </summary>
        public void SubObjectSelectionButtons()
        {
            //The main construct
            if (FtdUiDefs.MAIN_HULL.SetSelected(_build.C.IsMain).DisplayButton() == InputType.Left)
            {
                // Swaps only when the button was not already lit. The target is the main-hull
                // block closest to the build marker's world position.
                if (!FtdUiDefs.MAIN_HULL.Selected)
                {
                    var block = _build.GetCC().AllBasicsRestricted
                        .GetClosestBlockToGlobalPoint(_build.buildMarker.transform.position);
                    _build.SwapToBuildOnThis(block);
                }
            }

            var sObs = new List<SubConstruct>();
            _build.GetCC().AllBasicsRestricted.GetSubConstructsBelowUs(sObs);
            //Go through them all
            int i = 0;
            foreach (var subObject in sObs)
            {
                // Adds space before each subconstruct whose parent is the main hull, which
                // visually groups each branch.
                if (subObject.Parent.IsMain)
                {
                    GUILayout.Space(10);
                }

                // Subconstructs whose icon cannot be found get no button and do not advance i.
                if (!Configured.i.UiElements.Find(subObject.Item.IconReference, out var texSource)) continue;
                // The tooltip names the subconstruct's active block. It falls back to the
                // localised "(no name)" when there is no active block or its name parses to null.
                var btn = new UiDef(_locFile.Format("UI_Sc", "{0}SC", i.ToString()), subObject.Item.IconReference.Reference.Guid,
                    new ToolTip(_locFile.Format("UI_Sc_Tip", "Build on this <<{0}>>.\nIt's called <<{1}>>.", subObject.Item.ComponentId.Name, subObject.ActiveBlock?.IdSet.ParseName() ?? _locFile.Get("String_NoName", "(no name)", true)), 200))
                {
                    Height = 0.6f,
                    Width = 0.6f
                };
                // Lit for the subconstruct currently being built on. Clicking another one swaps
                // building onto its active block.
                if (btn.SetSelected(_build.C == subObject).DisplayButton() == InputType.Left)
                {
                    if (!btn.Selected)
                    {
                        _build.SwapToBuildOnThis(subObject.ActiveBlock);
                    }
                }

                i++;
            }
        }
    }
}
