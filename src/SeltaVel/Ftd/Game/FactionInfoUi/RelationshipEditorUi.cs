/*
 * Shows a small, centred popup for one Relationship with its name and description and, for
 * relationships involving the player, a declare-war button. SetGuiSettings keeps the base settings
 * and then adds blur, a pause of play and a block on mouse control. BuildInterface then lays out
 * one display segment and one horizontal button segment in a single window. The relationship given
 * to the constructor is the only state the popup reads.
 */
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using UnityEngine;
using static SeltaVel.Ui.Consoles.Getters.M;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    public class RelationshipEditorUi : ConsoleUi<Relationship>
    {
        // Stores locfile for experimental localisation tool.
        public static ILocFile _locFile = Localisation.Loc.GetFile("Game_FactionInfoUI_HQTab");

        #region Constructors

        public RelationshipEditorUi(Relationship focus) : base(focus)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.DisallowMouseControl = true;
            GuiSettings.ApplyBlur = true;
            GuiSettings.PausesPlay = true;
        }

        #endregion

        #region Methods

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Relationship details"), WindowSizing.GetCentralSmall());

            window.DisplayTextPrompt = false;

            var standard = window.Screen.CreateStandardSegment();
            standard.SpaceBelow = 30f;
            standard.SpaceAbove = 30f;

            // The name is read through a getter, so it stays current, while the description is
            // fetched once here at build time and stays fixed for this window.
            standard.AddInterpretter(SubjectiveDisplay<Relationship>.Quick(_focus,
                m(I => I.Name), _focus.GetDescription()));

            var bottom = window.Screen.CreateStandardHorizontalSegment();
            bottom.SpaceBelow = 30f;
            bottom.SpaceAbove = 30f;

            // Relationships that do not involve the player never get the button at all, rather
            // than getting a hidden one.
            if (_focus.IsPlayerRelationship)
            {
                var declarewar = bottom.AddInterpretter(SubjectiveButton<Relationship>.Quick(_focus, _locFile.Get("Button_DeclareWar", "Declare war"),
                    new ToolTip(_locFile.Get("Button_DeclareWar_Tip", "Declare war on this faction")), 
                    I => I.DeclareWar()));

                // The condition is checked while the window is shown, so the button disappears
                // once Value drops to zero or below, for example after the war declaration lowers
                // it.
                declarewar.SetConditionalDisplayFunction(() => _focus.Value > 0);
            }

            return window;
        }

        #endregion
    }
}
