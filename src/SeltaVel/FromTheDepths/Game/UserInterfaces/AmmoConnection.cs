/*
 * Backs the screen that links an advanced cannon ammo intake to an ammo controller. AmmoConnection
 * keeps one focused intake; CurrentlySelectedController reads and writes that intake's controller,
 * so picking a toggle built by GetControllerData reassigns it at once. The navigation methods move
 * the focus among the intakes of the focused intake's Node, point the camera at the new one and
 * ask the attached AmmoConnectionUi to rebuild. The bulk methods assign or clear controllers
 * across that same node, and RunLateUpdateAndAddMarkers draws per-frame boxes, lines and circles
 * coloured by each controller's and intake's link state.
 */
namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
    using SeltaVel.Core;
    using SeltaVel.Core.Drawing;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.UiSounds;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SeltaVel.Ui.Tips;
    using UnityEngine;

    /// <summary>
    /// Holds the focused intake and carries out the link-editing actions; it is passed as the
    /// context to each controller's and intake's UI instruction.
    /// </summary>
    public class AmmoConnection
    {
        public AmmoConnection(AdvCannonAmmoIntake intake)
        {
            this._focus = intake;
            // Routed through the setter, so the intake's Info.Controller receives whatever
            // GetAmmoController resolves at construction.
            this.CurrentlySelectedController = this._focus.GetAmmoController();
        }

        /// <summary>
        /// Moves the camera for hover, focus swaps and UnlinkHovered.
        /// </summary>
        public UiCamFocusSystem FocusSystem = new UiCamFocusSystem(false);

        public static ILocFile _locFile;

        private AdvCannonAmmoIntake _focus;

        static AmmoConnection()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("APS_AmmoConnectionGui");
        }

        /// <summary>
        /// Has no backing field: it always reflects the focused intake, so changing focus changes
        /// the selection too.
        /// </summary>
        public AdvAmmoController CurrentlySelectedController
        {
            get
            {
                return this._focus.GetAmmoController();
            }
            set
            {
                this._focus.Info.Controller = value;
            }
        }

        public bool IsSubConstructable
        {
            get
            {
                return this._focus.IsOnSubConstructable;
            }
        }

        public IAllConstructBlock ImmediateC
        {
            get
            {
                return this._focus.GetConstructableOrSubConstructable();
            }
        }

        public IMainConstructBlock TopLevelC
        {
            get
            {
                return this._focus.MainConstruct;
            }
        }

        /// <summary>
        /// May be null; SwapFocus checks it before asking for a rebuild.
        /// </summary>
        public AmmoConnectionUi Ui { get; set; }

        /// <summary>
        /// Builds one toggle for a controller from a label function, a tooltip function, a click
        /// action and a "selected" test that compares with CurrentlySelectedController.
        /// </summary>
        public SubjectiveToggle<AdvAmmoController> GetControllerData(AdvAmmoController controller)
        {
            SubjectiveToggle<AdvAmmoController> subjectiveToggle = Unphased.Factory<AdvAmmoController>(controller).Menu(M.m<AdvAmmoController>((AdvAmmoController I) =>
            {
                string text = _locFile.Get("Controller", "Controller", true);
                string result;

                // A deleted controller keeps the plain "Controller has been deleted" label.
                if (I.IsDeleted)
                {
                    result = _locFile.Get("ControllerDead", "Controller has been deleted", true);
                }
                else
                {
                    if (I.HasModel)
                    {
                        // E.g. 3 shell parts and 2 casing parts give "name: 3 shell, 2 casing"
                        // plus the name of the last part in AllParts as the nose.
                        if (I.ShellModelPartsAndmesh.ShellPartsCount > 0)
                        {
                            text = _locFile.Format("Controller_Full", "{3}: <i><b>{0}</b> shell, <b>{1}</b> casing</i> <color=cyan>(\"{2}\" nose)</color>", new object[]{
                                                                                                                                                           I.ShellModelPartsAndmesh.ShellPartsCount,
                                                                                                                                                           I.ShellModelPartsAndmesh.ShellCasingPartsCount,
                                                                                                                                                           I.ShellModelPartsAndmesh.AllParts.Last<ShellModule>().Name,
                                                                                                                                                           I.IdSet.ParseName(true)
                                                                                                                                                       });
                        }
                        else
                        {
                            text = _locFile.Format("Controller_NoShellParts", "{0}: no shell parts", new object[]{I.IdSet.ParseName(true)});
                        }
                    }
                    else
                    {
                        text = _locFile.Format("Controller_NoCustomisers", "{0}: (no customisers)", new object[]{I.IdSet.ParseName(true)});
                    }
                    result = text;
                }
                return result;
            }), M.m<AdvAmmoController>((AdvAmmoController I) =>
            {
                SeltaVel.Ui.Tips.ToolTip result;

                // Valid shells get a tooltip listing their parts nose first; any other state gets
                // the invalid-shell tooltip.
                if (!I.IsDeleted && I.HasModel && I.ShellModelPartsAndmesh.ShellPartsCount > 0)
                {
                    result = new SeltaVel.Ui.Tips.ToolTip(Strings.CommaSeparate<ShellModule>(I.ShellModelPartsAndmesh.ShellPartsNoseFirst, (ShellModule t) => t.Name, true) + "\n\n<color=magenta> Right click to edit.</color>", 200f);
                }
                else
                {
                    result = new SeltaVel.Ui.Tips.ToolTip("The shell is invalid. <color=magenta>Right click to edit.</color>", 200f);
                }
                return result;
            }), delegate(AdvAmmoController I, bool b)
            {
                // A missing or dead controller, or one without a valid shell, plays the failure
                // sound and changes nothing; clicking the controller already selected does
                // nothing.
                if (I == null || !I.IsAlive)
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
                else if (I.HasModel && I.ShellModelPartsAndmesh.ShellValid)
                {
                    if (I == this.CurrentlySelectedController)
                    {
                    }
                    else
                    {
                        this.CurrentlySelectedController = I;
                    }
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }, null, (AdvAmmoController I) => this.CurrentlySelectedController == I, new string[0]);
            // Right-clicking opens the controller's own secondary action, whatever its state.
            subjectiveToggle.fnEffectRightClick = delegate(AdvAmmoController I, bool b)
            {
                I.Secondary(null);
            };
            // Red marks a deleted controller, one with no model, or one with no shell parts.
            subjectiveToggle.TextColor = M.m<AdvAmmoController>((AdvAmmoController I) => (I.IsDeleted || !I.HasModel || I.ShellModelPartsAndmesh.ShellPartsCount <= 0) ? Color.red : Color.white);
            // Hovering a toggle points the camera at its controller.
            subjectiveToggle.MouseOverFunction = new Action<AdvAmmoController>((AdvAmmoController I) => this.FocusSystem.SetCameraFocus(I));
            return subjectiveToggle;
        }

        /// <summary>
        /// Moves to the next intake on the node, wrapping to the first. With 3 intakes and focus at
        /// index 2 it goes to 0; if the focus is not found, FindIndex gives -1 and the first intake
        /// is chosen.
        /// </summary>
        public void NextIntake()
        {
            List<AdvCannonAmmoIntake> intakes = this._focus.Node.intakes;
            int intakeIndex = intakes.FindIndex(delegate (AdvCannonAmmoIntake t)
            {
                return t == this._focus;
            });
            intakeIndex++;
            if (intakeIndex >= intakes.Count)
            {
                intakeIndex = 0;
            }
            this.SwapFocus(intakes[intakeIndex]);
        }

        /// <summary>
        /// A null intake is ignored and the focus stays.
        /// </summary>
        public void SwapFocus(AdvCannonAmmoIntake intake)
        {
            if (intake != null)
            {
                this._focus = intake;
                this.FocusSystem.SetCameraFocus(intake);
                AmmoConnectionUi ui = this.Ui;
                if (ui != null)
                {
                    ui.TriggerRebuild();
                }
            }
        }

        /// <summary>
        /// Searches forward from the focus, wrapping, and checks each intake once with the focus
        /// last. With 4 intakes and focus at 1 it checks 2, 3, 0, then 1; an intake counts as
        /// unassigned if its controller is null or deleted.
        /// </summary>
        public void NextUnassignedIntake()
        {
            List<AdvCannonAmmoIntake> intakes = this._focus.Node.intakes;
            int intakeIndex = intakes.FindIndex(delegate (AdvCannonAmmoIntake t)
            {
                return t == this._focus;
            });
            AdvCannonAmmoIntake advCannonAmmoIntake = null;
            for (int i = 0; i < intakes.Count; i++)
            {
                intakeIndex++;
                if (intakeIndex >= intakes.Count)
                {
                    intakeIndex = 0;
                }
                if (intakes[intakeIndex].Info.Controller == null || intakes[intakeIndex].Info.Controller.IsDeleted)
                {
                    advCannonAmmoIntake = intakes[intakeIndex];
                    break;
                }
            }
            // No unassigned intake found: the failure sound plays and the focus stays.
            if (advCannonAmmoIntake)
            {
                this.SwapFocus(advCannonAmmoIntake);
            }
            else
            {
                GUISoundManager.GetSingleton().PlayFailure();
            }
        }

        /// <summary>
        /// Only intakes with no controller or a deleted one receive the selected controller; linked
        /// intakes are left as they are.
        /// </summary>
        public void ForceUnassignedToThis()
        {
            for (int i = 0; i < this._focus.Node.intakes.Count; i++)
            {
                AdvCannonAmmoIntake advCannonAmmoIntake = this._focus.Node.intakes[i];
                if (null == advCannonAmmoIntake.Info.Controller || advCannonAmmoIntake.Info.Controller.IsDeleted)
                {
                    advCannonAmmoIntake.Info.Controller = this.CurrentlySelectedController;
                }
            }
        }

        /// <summary>
        /// Overwrites every intake on the node, including ones already linked elsewhere.
        /// </summary>
        public void ForceAllToThis()
        {
            for (int i = 0; i < this._focus.Node.intakes.Count; i++)
            {
                AdvCannonAmmoIntake advCannonAmmoIntake = this._focus.Node.intakes[i];
                advCannonAmmoIntake.Info.Controller = this.CurrentlySelectedController;
            }
        }

        /// <summary>
        /// Clears every intake's link; the last line sets the focused intake's controller to null
        /// through the setter.
        /// </summary>
        public void DisconnectAll()
        {
            for (int i = 0; i < this._focus.Node.intakes.Count; i++)
            {
                this._focus.Node.intakes[i].Info.Controller = null;
            }
            this.CurrentlySelectedController = null;
        }

        /// <summary>
        /// Points the camera back at the focused intake.
        /// </summary>
        public void UnlinkHovered()
        {
            this.FocusSystem.SetCameraFocus(this._focus);
        }

        /// <summary>
        /// Marks the focused intake with a green box, and the selected controller with a dashed
        /// line and box; other controllers get blue boxes if their shell is valid and red ones if
        /// not, and intakes get circles.
        /// </summary>
        public void RunLateUpdateAndAddMarkers()
        {
            AdvAmmoController currentlySelectedController = this.CurrentlySelectedController;
            IVectorLineWrapper current = VectorLines.i.Current;
            current.BoxCorners(new SeltaVel.Core.Geometry.BoundingBox(this._focus.GameWorldPosition, this._focus.GameWorldRotation, -0.5f, -0.5f, -0.5f, 0.5f, 0.5f, 0.5f), Color.green, 3f, 0.3f);
            if (currentlySelectedController != null)
            {
                current.MovingDashedLine(this._focus.GameWorldPosition, currentlySelectedController.GameWorldPosition, Color.green, 3f, 0.5f, 0.5f, Time.time);
                current.BoxCorners(currentlySelectedController.GetBoundingBox(), Color.green, 3f, 0.3f);
                // Prep sets up the instruction before AddUiFeedbackForTheLastPlot attaches it to
                // the most recently drawn shape, so each box must be drawn just before its
                // feedback.
                currentlySelectedController.Instruction.Prep(this, AmmoControllerInstruction.Reason.Selected);
                current.AddUiFeedbackForTheLastPlot(currentlySelectedController.Instruction, currentlySelectedController.GameWorldPosition);
            }
            // An exception here ends the controller markers silently but does not stop the intake
            // markers below.
            try
            {
                foreach (AdvAmmoController advAmmoController in this._focus.MainConstruct.iBlockTypeStorage.AllAmmoControllersStore.Blocks)
                {
                    if (advAmmoController != currentlySelectedController)
                    {
                        if (advAmmoController.HasModel && advAmmoController.ShellModelPartsAndmesh.ShellValid)
                        {
                            current.BoxCorners(advAmmoController.GetBoundingBox(), Color.blue, 3f, 0.3f);
                            advAmmoController.Instruction.Prep(this, AmmoControllerInstruction.Reason.Fine);
                            current.AddUiFeedbackForTheLastPlot(advAmmoController.Instruction, advAmmoController.GameWorldPosition);
                        }
                        else
                        {
                            current.BoxCorners(advAmmoController.GetBoundingBox(), Color.red, 2f, 0.3f);
                            advAmmoController.Instruction.Prep(this, AmmoControllerInstruction.Reason.Faulty);
                            current.AddUiFeedbackForTheLastPlot(advAmmoController.Instruction, advAmmoController.GameWorldPosition);
                        }
                    }
                }
            }
            catch
            {
            }
            try
            {
                List<AdvCannonAmmoIntake> intakes = this._focus.Node.intakes;
                // Intake markers are skipped entirely when the node has 100 or more intakes.
                if (intakes.Count < 100)
                {
                    foreach (AdvCannonAmmoIntake advCannonAmmoIntake in intakes)
                    {
                        if (advCannonAmmoIntake.IsNotDeleted)
                        {
                            AdvAmmoController ammoController = advCannonAmmoIntake.GetAmmoController();
                            // Green means linked to the selected controller, red means no
                            // controller, blue means another controller; the focused intake gets
                            // its circle but no instruction.
                            if (currentlySelectedController != null && ammoController == currentlySelectedController)
                            {
                                current.Circle(advCannonAmmoIntake.GameWorldPosition, 0.05f, Color.green, advCannonAmmoIntake.GameWorldForwards, 2f, 10);
                                if (advCannonAmmoIntake != this._focus)
                                {
                                    advCannonAmmoIntake.Instruction.Prep(this, AmmoIntakeUiInstruction.Reason.Same);
                                    current.AddUiFeedbackForTheLastPlot(advCannonAmmoIntake.Instruction, advCannonAmmoIntake.GameWorldPosition);
                                }
                            }
                            else if (ammoController == null)
                            {
                                current.Circle(advCannonAmmoIntake.GameWorldPosition, 0.05f, Color.red, advCannonAmmoIntake.GameWorldForwards, 2f, 10);
                                if (advCannonAmmoIntake != this._focus)
                                {
                                    advCannonAmmoIntake.Instruction.Prep(this, AmmoIntakeUiInstruction.Reason.None);
                                    current.AddUiFeedbackForTheLastPlot(advCannonAmmoIntake.Instruction, advCannonAmmoIntake.GameWorldPosition);
                                }
                            }
                            else
                            {
                                current.Circle(advCannonAmmoIntake.GameWorldPosition, 0.05f, Color.blue, advCannonAmmoIntake.GameWorldForwards, 2f, 10);
                                if (advCannonAmmoIntake != this._focus)
                                {
                                    advCannonAmmoIntake.Instruction.Prep(this, AmmoIntakeUiInstruction.Reason.Different);
                                    current.AddUiFeedbackForTheLastPlot(advCannonAmmoIntake.Instruction, advCannonAmmoIntake.GameWorldPosition);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
