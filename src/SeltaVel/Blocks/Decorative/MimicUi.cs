/*
 * Builds and drives the configuration window for a Mimic block. Sliders read and write the focused
 * block's Data directly (position, scale, orientation), so there is no separate apply step. A
 * settings row follows, then a searchable list of every item and object with a valid mesh
 * reference. Picking an entry writes its guid into Data.MeshGuid. GetMeshes, Filter and Select are
 * the callbacks the searcher uses to list entries, narrow them and apply a choice, and OnGui
 * redraws the mesh guides on each GUI pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Modding.Types;

namespace SeltaVel.Blocks.Decorative
{
    public class MimicUi : ConsoleUi<Mimic>
    {
        /// <summary>
        /// Shared by all instances and loaded once by the static constructor before any window is
        /// built.
        /// </summary>
        public static ILocFile _locFile;

        static MimicUi()
        {
            _locFile = Loc.GetFile("Decor_MimicUI");
        }

        public MimicUi(Mimic focus) : base(focus)
        {
        }

        public override void OnGui()
        {
            base.OnGui();
            // Runs after the base window is drawn, so the mesh guides are redrawn for as long as
            // OnGui keeps being called.
            this._focus.LocateMeshContour();
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // A 600 by 780 window placed at 10,10, with the text prompt turned off.
            ConsoleWindow window = this.NewWindow(0, _locFile.Get("WindowTitle", "Mimic configuration"), new ScaledRectangle(10f, 10f, 600f, 780f));
            window.DisplayTextPrompt = false;

            // Position sliders
            window.Screen.CreateHeader(_locFile.Get("Header_AdjustPosition", "Adjust position, scale and orientation"), new ToolTip(_locFile.Get("Header_AdjustPosition_Tip", "Adjusts the position, scale and orientatation of the mesh that will be rendered")));

            var transformSliders = window.Screen.CreateStandardSegment();

            // Each position bar runs from -10 to +10 in 0.05 steps and reads the current value
            // back from Data.Positioning. The value before the getter is 0 here and 1 for the
            // scale bars, matching an unmoved, unscaled mesh.
            var leftRight = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -10, +10, 0.05f,
                0, M.m<Mimic>(I => I.Data.Positioning.x),
                _locFile.Get("Bar_LeftRightPositioning", "Left right positioning {0}"),
                (I, f) => { I.Data.Positioning.x = f; },
                new ToolTip(_locFile.Get("Bar_LeftRightPositioning_Tip", "Adjust the left right positioning of the mesh"))));

            var upDown = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -10, +10, 0.05f,
                0, M.m<Mimic>(I => I.Data.Positioning.y),
                _locFile.Get("Bar_UpDownPositioning", "Up down positioning {0}"),
                (I, f) => { I.Data.Positioning.y = f; },
                new ToolTip(_locFile.Get("Bar_UpDownPositioning_Tip", "Adjust the up down positioning of the mesh"))));

            var forwardBack = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -10, +10, 0.05f,
                0, M.m<Mimic>(I => I.Data.Positioning.z),
                _locFile.Get("Bar_ForwardBackwardPositioning", "Forward backward positioning {0}"),
                (I, f) => { I.Data.Positioning.z = f; },
                new ToolTip(_locFile.Get("Bar_ForwardBackwardPositioning_Tip", "Adjust the forward backward positioning of the mesh"))));

            // Forced rounding is turned off so a typed value can keep finer precision than the bar
            // step.
            leftRight.TextBox.ForceRounding = false;
            upDown.TextBox.ForceRounding = false;
            forwardBack.TextBox.ForceRounding = false;

            // Scale sliders
            var leftRightScale = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, 0.05f, 10f, 0.05f,
                1, M.m<Mimic>(I => I.Data.Scaling.x),
                _locFile.Get("Bar_LeftRightScaling", "Left right scaling {0}"),
                (I, f) => { I.Data.Scaling.x = f; },
                new ToolTip(_locFile.Get("Bar_LeftRightScaling_Tip", "Adjust the left right scaling of the mesh"))));

            var upDownScale = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, 0.05f, 10f, 0.05f,
                1, M.m<Mimic>(I => I.Data.Scaling.y),
                _locFile.Get("Bar_UpDownScaling", "Up down scaling {0}"),
                (I, f) => { I.Data.Scaling.y = f; },
                new ToolTip(_locFile.Get("Bar_UpDownScaling_Tip", "Adjust the up down scaling of the mesh"))));

            var forwardBackScale = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, 0.05f, 10f, 0.05f,
                1,M.m<Mimic>(I => I.Data.Scaling.z),
                _locFile.Get("Bar_ForwardBackwardScaling", "Forward backward scaling {0}"),
                (I, f) => { I.Data.Scaling.z = f; },
                new ToolTip(_locFile.Get("Bar_ForwardBackwardScaling_Tip", "Adjust the forward backward scaling of the mesh"))));

            leftRightScale.TextBox.ForceRounding = false;
            upDownScale.TextBox.ForceRounding = false;
            forwardBackScale.TextBox.ForceRounding = false;

            // Orientation sliders
            var yaw = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -180, +180, 0.1f,
                0, M.m<Mimic>(I => Rounding.R1(Angles.FixRot180To180(I.Data.Orientation.y))),
                _locFile.Get("Bar_Yaw", "Yaw {0}"),
                (I, f) => { I.Data.Orientation.y = f; },
                new ToolTip(_locFile.Get("Bar_Yaw_Tip", "Adjust the yaw of the mesh"))));

            // Pitch shows the negated Data.Orientation.x and writes the negation back, so the two
            // sign flips cancel. A stored -15 displays as 15, and setting 15 stores -15. Its range
            // is half that of yaw and roll.
            var pitch = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -90, +90, 0.1f,
                0, M.m<Mimic>(I => -Rounding.R1(Angles.FixRot180To180(I.Data.Orientation.x))),
                _locFile.Get("Bar_Pitch", "Pitch {0}"),
                (I, f) => { I.Data.Orientation.x = -f; },
                new ToolTip(_locFile.Get("Bar_Pitch_Tip", "Adjust the pitch of the mesh"))));

            var roll = transformSliders.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mimic>.Quick(
                _focus, -180, +180, 0.1f,
                0, M.m<Mimic>(I => Rounding.R1(Angles.FixRot180To180(I.Data.Orientation.z))),
                _locFile.Get("Bar_Roll", "Roll {0}"),
                (I, f) => { I.Data.Orientation.z = f; },
                new ToolTip(_locFile.Get("Bar_Roll_Tip", "Adjust the roll of the mesh"))));

            yaw.TextBox.ForceRounding = false;
            pitch.TextBox.ForceRounding = false;
            roll.TextBox.ForceRounding = false;

            // Settings
            var settings = window.Screen.CreateStandardHorizontalSegment();

            // Binds a toggle to the block's Data object, not to the block itself.
            settings.AddInterpretter(global::SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Toggle(_focus.Data, I => "HideTooltip"));
            settings.AddInterpretter(Button.Quick(_locFile.Get("Button_Flip", "Flip"), _locFile.Get("Button_Flip_Tip", "Flip the mimic horizontally"), _focus.Flip));
            settings.AddInterpretter(Button.Quick(_locFile.Get("Button_Change", "Change to decoration"), new ToolTip(_locFile.Get("Button_Change_Tip", "Delete this mimic and make it a Decoration instead, you can then move the decoration so that it is correctly tethered to a block"), 200f), () =>
            {
                // The window closes only when the swap reports success.
                if (this._focus.SwapToDecoration())
                {
                    this.DeactivateGui();
                }
            }));

            // Mesh picker
            window.Screen.CreateHeader(_locFile.Get("Header_Pick", "Pick a mesh"), new ToolTip(_locFile.Get("Header_Pick_Tip", "Pick a mesh to render"), 200f));

            var meshesPick = window.Screen.CreateStandardSegment();

            // GetMeshes is passed as a delegate, not called here.
            var vsat = new VSAT<List<ModComponentAbstract>, Mimic>(GetMeshes);

            var searcher = new Searcher<Mimic, ModComponentAbstract>(_focus, M.m<Mimic>(_locFile.Get("Button_Filter", "Filter:")), M.m<Mimic>(new ToolTip(_locFile.Get("Button_Filter_Tip", "Select a mesh to use"))), vsat, Filter,
                M.m<ModComponentAbstract>(I => { if (I is InventoryItemBaseClass kiac) { return kiac.DisplayName.ToString(); } if (I is ObjectDefinition obd) { return obd.DisplayName.ToString(); } return I.ToString(); }),
                M.m<ModComponentAbstract>(I => new ToolTip(I.Description.ToString())),
                Select);

            meshesPick.AddInterpretter(searcher);

            return window;
        }

        private List<ModComponentAbstract> GetMeshes(Mimic mim)
        {
            var items = Configured.i.Get<ModificationComponentContainerItem>().Components;
            var objects = Configured.i.Objects.Components;
            // Items come first, then objects, each kept only if its mesh reference is valid. The
            // Cast lets both lists join as ModComponentAbstract. A valid reference does not by
            // itself mean a mesh is present, which TryGetMesh checks separately.
            var results = items.Where(t => t.MeshReference.IsValidReference).Cast<ModComponentAbstract>().Concat(objects.Where(t => t.MeshReference.IsValidReference)).ToList();
            return results;
        }

        private bool Filter(ModComponentAbstract md, string filter)
        {
            // Matching is a case-insensitive substring test against the component's text, its
            // runtime id and its guid. An empty filter matches every entry, because Contains of an
            // empty string is true. For example, filter "12" matches runtime id 312.
            filter = filter.ToLower();

            if (md.ToString().ToLower().Contains(filter))
            {
                return true;
            }
            if (md.ComponentId.RuntimeId.ToString().ToLower().Contains(filter))
            {
                return true;
            }
            if (md.ComponentId.Guid.ToString().ToLower().Contains(filter))
            {
                return true;
            }

            return false;
        }

        private void Select(Mimic mim, ModComponentAbstract selected)
        {
            // Only the guid is stored, so a later lookup such as MimicHelp.TryGetItemOrObject must
            // resolve it, checking items before objects.
            mim.Data.MeshGuid.Us = selected.ComponentId.Guid;
        }
    }
}
