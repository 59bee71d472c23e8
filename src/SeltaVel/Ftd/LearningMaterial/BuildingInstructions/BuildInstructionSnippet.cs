/*
 * Turns an IBuildInstructor into a tutorial snippet. Each AssessCompletion call asks the
 * instructor to check progress. While steps remain, it turns the filled StillToDo into display
 * text, a voice-over and a marker position. It also lets Enter perform the current step and has
 * the instructor draw its current set. OnStart fires on the first check and again whenever checks
 * resume after a gap. Once the instructor reports success, IsCompleted is set and the text is no
 * longer rebuilt.
 */
#region

using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using UnityEngine.UI;
using System;
using SeltaVel.Core.Help;
using Object = System.Object;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public class BuildInstructionSnippet : ITutorialSnippet
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Runs before any instance exists, so _locFile is ready when the CompletedText initializer
        /// reads it.
        /// </summary>
        static BuildInstructionSnippet()
        {
            _locFile = Loc.GetFile("Tutorial_BuildInstructionSnippet");
        }

        private readonly IBuildInstructor _instructor;

        public Action OnStart;

        public BuildInstructionSnippet(IBuildInstructor instructor)
        {
            _instructor = instructor;
        }

        public string GifIdentifier { get; set; } = "";

        public bool IsJustInfo { get; } = false;

        public bool IsCompleted { get; set; }

        /// <summary>
        /// Holds the time of the previous AssessCompletion call, so a gap between calls can be
        /// detected.
        /// </summary>
        private readonly GameTime _triggerCheck = new GameTime();

        public bool AssessCompletion()
        {
            var need = new StillToDo();

            // Fires on the very first call, or when Since exceeds 1. If checks run every frame,
            // OnStart fires once, and again only after checks stop for a while.
            if (_triggerCheck.NeverSet() || _triggerCheck.Since > 1f)
            {
                OnStart?.Invoke();
            }

            _triggerCheck.Now();

            // Check writes the outstanding step into need. On success the method returns early, so
            // Text, VoiceOver and MarkerPosition keep their values from the last failing call.
            if (_instructor.Check(need))
            {
                return IsCompleted = true;
            }

            var answer = need.GetText();

            Text = answer.Text;

            VoiceOver = need.GetVoiceOver(answer.VoiceOver);

            // An empty WhatWeAreDoing adds no heading. Otherwise the section heading goes above
            // the step text in yellow, separated by a blank line.
            if (need.WhatWeAreDoing != "")
            {
                Text = Strings.ColorThisString(need.WhatWeAreDoing, Color.yellow) + "\n\n" + Text;
            }

            // Inline markup becomes rich text; for example "place <<Wood>>" turns into "place
            // <color=cyan><b>Wood</b></color>".
            Text = Text.Replace("<<", "<color=cyan><b>");
            Text = Text.Replace(">>", "</b></color>");

            MarkerPosition = answer.MarkerPosition;

            if (answer.CanDoIt())
            {
                Text += _locFile.Get("String_PressEnter", "\n\n<i>\t<color=red>...press ENTER for help with this step</color></i>");
            }

            // GetKeyDown is true only on the frame Enter goes down, so the key is seen only if
            // AssessCompletion runs on that frame.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                if (answer.CanDoIt())
                {
                    answer.DoItForMe();
                    GUISoundManager.GetSingleton().PlayBeep();
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }

            _instructor.Draw();

            // False means work remains. True is returned only from the early branch above.
            return false;
        }

        public Vector3i? MarkerPosition { get; set; } = null;

        public string Text { get; private set; }
        public string CompletedText { get; } = _locFile.Get("String_CompletedThisBuildingStep", "Well done you completed this building step");
        public VoiceOver VoiceOver { get; set; } = null;
    }
}
