/*
 * Builds the console screen for a main construct's scuttling settings. Each setting appears in a
 * pair of segments: an editable control shown while the focus belongs to the player's team, and a
 * read-only text shown otherwise. Each segment's display condition is a lambda over the focus.
 * After the threshold and the tag toggle come the live scuttling point totals, a reset button,
 * each rule's own controls, and copy and paste buttons for the settings data. Reset and paste
 * check the team again when clicked.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
    public class ScuttlingUI : SuperScreen<IMainConstructScuttling>
    {
        /// <summary>
        /// Public and static, loaded once for every screen by the static constructor.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ScuttlingUI()
        {
            _locFile = Loc.GetFile("Modules_Main_Scuttling_ScuttlingUI");
        }

        public ScuttlingUI(ConsoleWindow window, IMainConstructScuttling focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Section_ScuttlingSettings", "Scuttling settings", true), (IToolTip) new ToolTip(_locFile.Get("Section_ScuttlingSettings_Tip", "Configure when the vehicle should automatically scuttle.", true), 200f), "scuttle");
        }

        /// <summary>
        /// Adds the two explanation texts, with 20 and 50 units of blank space after them. Both
        /// threshold segments call it, so the explanations show for either team.
        /// </summary>
        protected void DisplayExplanations(ScreenSegmentStandard seg)
        {
            string s = _locFile.Get("String_ScuttlingRulesDefine", "The scuttling rules define when a ship will be scrapped (in addition to the standard rules, 'too damaged and sinking' or 'no AI').\nEvery second, every broken rule will add a given amount of 'scuttling points', when the total 'scuttling points' is higher than the defined threshold, then the ship will be scrapped.", true);
            string s2 = _locFile.Get("String_ScuttlingPoints", "Each block with the [Scuttle X] tag will add 'X' 'scuttling points' to the total when destroyed (and remove 'X' if repaired).\nFor example, a block with [Scuttle 3.14] in its name will add 3.14 'scuttling points' to the total when it is destroyed", true);
            seg.AddInterpretter<StringDisplay>(StringDisplay.Quick(s));
            seg.AddInterpretter<Blank>(new Blank(20f));
            seg.AddInterpretter<StringDisplay>(StringDisplay.Quick(s2));
            seg.AddInterpretter<Blank>(new Blank(50f));
        }

        public override void Build()
        {
            ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(InsertPosition.immediately);
            // Passing a lambda lets the segment check the team whenever it decides to show, rather
            // than once here.
            screenSegmentStandard.SetConditionalDisplay((() => _focus.IsPlayerTeam()));
            DisplayExplanations(screenSegmentStandard);
            // The slider binds to PointsThreshold by the name nameof gives it on the data object.
            screenSegmentStandard.AddInterpretter(Quick.Slider(_focus.Data, (ScuttlingData I) => nameof(I.PointsThreshold), null));

            screenSegmentStandard = CreateStandardSegment(InsertPosition.immediately);
            screenSegmentStandard.SetConditionalDisplay((() => !_focus.IsPlayerTeam()));
            DisplayExplanations(screenSegmentStandard);
            // Read-only counterpart to the slider, formatting the same PointsThreshold value as
            // text.
            screenSegmentStandard.AddInterpretter(SubjectiveDisplay<IMainConstructScuttling>.Quick(_focus, M.m<IMainConstructScuttling>(I => _locFile.Format("Display_ScuttlingPointsThreshold", "Scuttling points threshold: {0}", I.Data.PointsThreshold.Us.ToString())), _locFile.Get("Display_ScuttlingPointsThreshold_Tip", "The number of scuttling points over which the construct will be scrapped", true)));

            CreateSpace(30);

            ScreenSegmentTable alternative = CreateTableSegment(2, 1);
            ScreenSegmentTable other = CreateTableSegment(2, 1);
            // Chosen once from the team at build time, unlike the lambda conditions, so the
            // points-from-tags line is added only to the table that matched then.
            ScreenSegmentTable current = (_focus.IsPlayerTeam() ? alternative : other);


            alternative.SetConditionalDisplay((() => _focus.IsPlayerTeam()));
            alternative.AddInterpretter(Quick.Toggle(_focus.Data, (ScuttlingData I) => nameof(I.TagsEnabled)));

            other.SetConditionalDisplay((() => !_focus.IsPlayerTeam()));
            // Shows Enabled or Disabled from TagsEnabled instead of a toggle.
            other.AddInterpretter(SubjectiveDisplay<ScuttlingData>.Quick(_focus.Data, M.m<ScuttlingData>(I => I.TagsEnabled.Us ? _locFile.Get("String_Enabled", "Enabled", true) : _locFile.Get("String_Disabled", "Disabled", true))));

            
            current.AddInterpretter(SubjectiveDisplay<IMainConstructScuttling>.Quick(_focus,
                    M.m<IMainConstructScuttling>(I => _locFile.Format("Display_ScuttlingPointsFromTags", "Scuttling points from tags: {0}", I.TagsScuttlingPoints.ToString())),
                    _locFile.Get("Display_CurrentScuttlingPointsFromTags_Tip", "The current number of scuttling points", true)));


            // The reset button and the current total go into a new table. Only the local reference
            // changes; the earlier tables stay on the screen.
            current = CreateTableSegment(2, 1);
            // The team is checked again at click time, so on a non-player construct the button
            // stays visible but does nothing.
            SubjectiveButton<IMainConstructScuttling> subjectiveButton =
                current.AddInterpretter(SubjectiveButton<IMainConstructScuttling>.Quick(_focus, _locFile.Get("Button_Reset", "Reset", true), new ToolTip(_locFile.Get("Button_Reset_Tip", "Reset the scuttling points", true), 200f),
                    z => { if (z.IsPlayerTeam()) _focus.Reset(); }));

            // Grey for a non-player team, where a click has no effect.
            subjectiveButton.Color = M.m<IMainConstructScuttling>(I => I.IsPlayerTeam() ? Color.white : Color.grey);
            subjectiveButton.TextColor = M.m<IMainConstructScuttling>(I => I.IsPlayerTeam() ? Color.white : Color.grey);
            
            
            SubjectiveDisplay<IMainConstructScuttling> subjectiveDisplay =
                current.AddInterpretter(SubjectiveDisplay<IMainConstructScuttling>.Quick(_focus,
                    M.m<IMainConstructScuttling>(I => _locFile.Format("Display_CurrentScuttlingPoints", "Current scuttling points: {0}", I.ScuttlingPoints.ToString())),
                    _locFile.Get("Display_CurrentScuttlingPoints_Tip", "The current number of scuttling points", true)));
            // Turns the current total red while IsScuttling is true.
            subjectiveDisplay.TextColor = M.m<IMainConstructScuttling>(I => I.IsScuttling ? Color.red : Color.white);
            
            
            // Each rule adds its own controls to this screen, in AllScuttlingRules order, after
            // the totals.
            foreach (ScuttlingRule scuttlingRule in _focus.AllScuttlingRules)
            {
                scuttlingRule.AddInterpretters(this);
            }

            CreateSpace(0);

            // Holds the copy and paste buttons, with 30 units of space below it.
            ScreenSegmentTable copyPasteTable = CreateTableSegment(2, 2);
            copyPasteTable.SpaceBelow = 30f;
            // Copy has no team check, so any construct's settings can be copied.
            copyPasteTable.AddInterpretter(SubjectiveButton<IMainConstructScuttling>.Quick(_focus, _locFile.Get("Button_CopySettings", "Copy settings", true), new ToolTip(_locFile.Get("Button_CopySettings_Tip", "Copy settings to clipboard", true), 200f),
                z => CopyPaster.Copy(z.Data)));
            
            // Paste is team-checked like reset, so only a player-team construct's settings can be
            // overwritten.
            SubjectiveButton<IMainConstructScuttling> pasteButton =
                copyPasteTable.AddInterpretter(SubjectiveButton<IMainConstructScuttling>.Quick(_focus, _locFile.Get("Button_PasteSettings", "Paste settings", true), new ToolTip(_locFile.Get("Button_PasteSettings_Tip", "Paste settings to clipboard", true), 200f),
                    z => { if (z.IsPlayerTeam()) CopyPaster.Paste(z.Data); }));

            // The paste button fades while CopyPaster reports nothing ready to paste for this
            // data.
            pasteButton.FadeOut = M.m<IMainConstructScuttling>(I => !CopyPaster.ReadyToPaste(I.Data));
        }
    }
}
