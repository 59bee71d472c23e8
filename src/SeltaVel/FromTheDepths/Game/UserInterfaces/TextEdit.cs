/*
 * Provides a small modal text editor for a string reached only through a getter and a setter
 * delegate. `TextEdit` carries those delegates, an `Alive` check, a title and a character limit.
 * `TextEditorUi` builds a window with one input field, a Done button and a live
 * characters-remaining line. Each edit is passed through the setter, and the current text is
 * always read back through the getter. The window closes on Done, on Return, or once the edited
 * object stops being alive.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class TextEdit
    {
        public static ILocFile _locFile = Loc.GetFile("LastCompilation_TextEdit");

        /// <summary>
        /// The editor checks this on every active update and closes once it reports not alive.
        /// </summary>
        public readonly IAlive Alive;

        public Action<string> _fnToSetString;

        public Func<string> _fnToGetString;

        public string EditorName { get; set; } = _locFile.Get("String_TextEditor", "Text Editor", true);

        /// <summary>
        /// Defaults to 30. The same value shortens typed input and drives the remaining-characters
        /// count.
        /// </summary>
        public int CharacterCount { get; set; } = 30;

        public TextEdit(IAlive alive, Func<string> fnToGetString, Action<string> fnToSetString)
        {
            Alive = alive;
            _fnToSetString = fnToSetString;
            _fnToGetString = fnToGetString;
        }
    }

    public class TextEditorUi : ConsoleUi<TextEdit>
    {
        public static ILocFile _locFile = Loc.GetFile("LastCompilation_TextEditorUI");

        public TextEditorUi(TextEdit focus) : base(focus)
        {
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.QGui = true;
        }

        public override void UpdateWhenActive(ITimeStep t)
        {
            // Both checks run in the same update, so a dead focus and a Return press can each
            // trigger deactivation in one frame.
            if (!_focus.Alive.IsAlive)
            {
                DeactivateGui();
            }

            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Return plays a beep before closing, while the Done button closes silently.
                GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui();
            }
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = NewWindow(0, _focus.EditorName, WindowSizing.GetCentralSmall());
            consoleWindow.DisplayTextPrompt = false;
            ScreenSegmentStandardHorizontal horizontalSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
            horizontalSegment.SpaceAbove = 40f;
            // The field reads through the getter and writes through the setter. Each entered
            // string goes to `ShortenString` with `CharacterCount`, and the final validator
            // returns null for every input.
            TextInput<TextEdit> textInput = horizontalSegment.AddInterpretter(new TextInput<TextEdit>(_focus, M.m((TextEdit I) => I._fnToGetString()), M.m<TextEdit>(_locFile.Get("Input_Name", "Name:", true)), M.m<TextEdit>(new ToolTip(_locFile.Get("Input_Name_Tip", "Enter your text here", true), 200f)), (TextEdit I, string s) => I._fnToSetString(s), null, (string s) => s.ShortenString(_focus.CharacterCount), (TextEdit I, string s) => null));
            textInput.UseTextArea = false;
            textInput.FocusUs("flargoots");

            horizontalSegment.AddInterpretter(new Button(M.m(_locFile.Get("Button_Done", "Done", true)), M.m(new ToolTip(_locFile.Get("Button_Done_Tip", "Click here (or press return) when you are finished", true), 200f)), null, delegate
            {
                DeactivateGui();
            }));

            // show characters
            if (_focus.CharacterCount < float.PositiveInfinity)
            {
                ScreenSegmentStandardHorizontal charactersRemainingRow = consoleWindow.Screen.CreateStandardHorizontalSegment();
                charactersRemainingRow.AddInterpretter(new Blank(0f));
                // The count is recomputed from the getter on each display. A limit of 30 with
                // "Hello" shows 25, and it goes negative if the stored text is already longer than
                // the limit.
                charactersRemainingRow.AddInterpretter(new SubjectiveDisplay<TextEdit>(_focus, M.m((TextEdit I) => _locFile.Format("String_CharactersRemaining", "...{0} characters remaining", (I.CharacterCount - I._fnToGetString().Length)))));
            }

            return consoleWindow;
        }
    }
}
