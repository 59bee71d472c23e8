/*
 * Builds the console window for editing all decorations at one spot: an Options tab for bulk
 * actions, followed by one tab per decoration. The editor registers itself as the subject's Ui.
 * This lets the subject call back to add a tab for a new decoration, remove a deleted decoration's
 * tab, or drop every decoration tab. The Options tab lays out buttons that call the subject's add,
 * copy, paste, delete, mirror and untethered-removal methods. It fades each button while its
 * action is unavailable, and it adds a movement screen and a mass paint slider.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

// ReSharper disable LocalizableElement
// ReSharper disable UnusedMember.Global

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
    public class MultiDecorationEditor : ConsoleUi<DecorationsSubject>, IDecorationUi
    {
        public static ILocFile _locFile;
        private ConsoleWindow _window;

        static MultiDecorationEditor()
        {
            _locFile = Loc.GetFile("Decor_Decorations_MultiDecorationEditor");
        }

        /// <summary>
        /// Callbacks from the subject use _window, so they expect BuildInterface to have run first.
        /// </summary>
        public MultiDecorationEditor(DecorationsSubject subject) : base(subject)
        {
            subject.Ui = this;
        }


        protected override ConsoleWindow BuildInterface(String suggestedName = "")
        {
            // The window is created once and reused; later calls only pass in a fresh set of tabs.
            if (_window == null)
            {
                _window = NewWindow(0, _locFile.Get("MultiDecWindow", "Decorations editor"), WindowSizing.GetLhs());
                _window.DisplayTextPrompt = false;   
            }

            var tabs = new System.Collections.Generic.List<SuperScreen>();


            // Options always sits at index 0, which DecorationDeleted and AllDecorationsDeleted
            // fall back to.
            tabs.Add(new MultiDecorationEditorTab(_window, _focus));

            for (int i = 0; i < _focus.Decorations.Count; i++)
            {
                Decoration dec = _focus.Decorations[i];
                // Each decoration tab is given its position in the subject's list.
                tabs.Add(new DecorationTab(_window, dec, i));
            }

            _window.SetMultipleTabs(tabs.ToArray());

            return _window;
        }

        public void DisplayAScreenForThis(Decoration decoration)
        {
            // Assumes the new decoration was appended last, so with three decorations its tab gets
            // index 2. It is built here because it goes straight into AllScreens instead of
            // through SetMultipleTabs.
            DecorationTab tab = new DecorationTab(_window, decoration, _focus.Decorations.Count - 1);
            tab.Build();
            _window.AllScreens.Add(tab);

            _window.Screen = tab;
        }

        public void DecorationDeleted(DecorationTab tab)
        {
            _window.AllScreens.Remove(tab);

            // If the removed tab was being shown, the display falls back to the Options tab.
            if (_window.Screen == tab)
            {
                _window.Screen = _window.AllScreens[0];
            }
        }

        public void AllDecorationsDeleted()
        {
            // With Options plus three decoration tabs (Count 4), RemoveRange(1, 3) leaves only
            // Options and shows it. With only Options there is nothing to remove.
            if (_window.AllScreens.Count > 1)
            {
                _window.AllScreens.RemoveRange(1, _window.AllScreens.Count - 1);
                _window.Screen = _window.AllScreens[0];
            }
        }
    }

    public class MultiDecorationEditorTab : SuperScreen<DecorationsSubject>
    {
        public static ILocFile _locFile;

        static MultiDecorationEditorTab()
        {
            _locFile = Loc.GetFile("Decor_Decorations_MultiDecorationEditorTab");
        }

        public MultiDecorationEditorTab(ConsoleWindow window, DecorationsSubject focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Section_Options", "Options"), new ToolTip(_locFile.Get("Section_Options_Tip", "Add or bulk edit the decorations found here"), 200f));
        }

        /// <summary>
        /// On every GUI pass, LocateMeshContour is called on each decoration in the subject.
        /// </summary>
        public override void OnGui()
        {
            foreach (Decoration decoration in _focus.Decorations)
            {
                decoration.LocateMeshContour();
            }
        }

        public override void Build()
        {
            ScreenSegmentStandardHorizontal horizontalButtons = CreateStandardHorizontalSegment();
            horizontalButtons.SpaceAbove = 30f;
            // Faded while the subject reports it cannot add another decoration.
            horizontalButtons.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("Button_AddNewDecoration", "Add new decoration"), new ToolTip(_locFile.Get("Button_AddNewDecoration_Tip", "Add a new decoration here"), 200f), I => I.AddNewDecoration())).FadeOut = M.m<DecorationsSubject>(I => !I.CanAddNew());


            ScreenSegmentStandardHorizontal horizontalButtonsForDoingHandM = CreateStandardHorizontalSegment();
            horizontalButtonsForDoingHandM.SpaceAbove = 30f;
            horizontalButtonsForDoingHandM.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("Button_CopyAll", "Copy all"), new ToolTip(_locFile.Get("Button_CopyAll_Tip", "Copy the decorations listed here to clipboard"), 200f), I => I.CopyAll())).FadeOut = M.m<DecorationsSubject>(I => I.Decorations.Count == 0);
            // Paste is faded when nothing is ready to paste or no more decorations can be added.
            horizontalButtonsForDoingHandM.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("Button_PasteAll", "Paste all"), new ToolTip(_locFile.Get("Button_PasteAll_Tip", "Paste in new decorations from theclipboard"), 200f), I => I.PasteIn())).FadeOut = M.m<DecorationsSubject>(I => !I.ReadyToPaste() || !I.CanAddNew());


            ScreenSegmentStandardHorizontal horizontalButtonsForMassHandMassDeletion = CreateStandardHorizontalSegment();
            horizontalButtonsForMassHandMassDeletion.SpaceAbove = 30f;
            horizontalButtonsForMassHandMassDeletion.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("Button_DeleteAll", "Delete all"), new ToolTip(_locFile.Get("Button_DeleteAll_Tip", "Delete all the decorations at this point"), 200f), I => I.DeleteAll())).FadeOut = M.m<DecorationsSubject>(I => I.Decorations.Count == 0);
            // Mirror apply needs mirroring enabled and at least one decoration.
            horizontalButtonsForMassHandMassDeletion.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("Button_Apply", "Apply with mirror"), new ToolTip(_locFile.Get("Button_Apply_Tip", "Copy and flip these decorations onto the other side of your mirror"), 200f), I => I.MirrorIt())).FadeOut = M.m<DecorationsSubject>(I => !I.MirroringEnabled() || I.Decorations.Count == 0);

            CreateSpace(0);


            DecorationMovement movement = new DecorationMovement(_focus.ConstructDecorations, _focus.Decorations);
            // Movement controls act on the subject's decoration list and show only while it holds
            // a decoration.
            movement.AddMovementScreen(this).SetConditionalDisplay(() => _focus.Decorations.Count > 0);

            CreateSpace(0);


            ScreenSegmentStandard textSegment = CreateStandardSegment();
            textSegment.AddInterpretter(SubjectiveButton<DecorationsSubject>.Quick(_focus, _locFile.Get("MassDeleteUntethered", "Delete all \"untethered\" decorations"), new ToolTip(_locFile.Get("MassDeleteUntethered_tip", "Will permanently remove any decorations that are \"untethered\" (glowing red)"), 200f), I => I.RemoveUntethered()));

            // Slider from -1 to 31 bound to MassPaintIndex. A value of -1 gets the inactive label,
            // and any other value is shown as the index being painted.
            textSegment.AddInterpretter(new SubjectiveFloatClampedWithNub<DecorationsSubject>(M.m<DecorationsSubject>(-1f), M.m<DecorationsSubject>(31f), M.m<DecorationsSubject>(I => I.MassPaintIndex), M.m<DecorationsSubject>(1f), _focus, M.m<DecorationsSubject>(delegate(DecorationsSubject I)
{
    if (I.MassPaintIndex == -1)
    {
        return _locFile.Get("MassPaintInactive", "Paint all (caution)");
    }
    return _locFile.Format("MassPaint", "All decorations painted index {0}", new object[]
    {
        I.MassPaintIndex
    });
}), delegate(DecorationsSubject I, float i)
{
    // The slider's float is cast to int, dropping any fraction, before MassPaint applies it.
    I.MassPaint((int)i);
}, null, M.m<DecorationsSubject>(new ToolTip(_locFile.Get("MassPaintTip", "Paint all decorations in the current selection this color. <<Changes will take place once you move the slider. Resetting the slider to -1 will put back the colors that were assigned before the slider was moved>>."), 200f)), new string[0]));
        }
    }
}
