/*
 * Lists one faction's designs as toggles in a three-column table, so a player can assign one of
 * them to the force being edited. Build walks the faction's design list and keeps the designs this
 * force may use. Each toggle is wired to ChangeDesign, but only when IsOkay passes. Designs that
 * fail IsOkay stay listed but faded.
 */
using SeltaVel.Ftd.Multiplayer.Lobby.Strategy;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy
{
    public class FactionTab : BaseTab
    {
        private readonly FactionSpecificationFaction _faction;
        public new static ILocFile _locFile;
        public FactionTab(ConsoleWindow window, UnitSelector focus, FactionSpecificationFaction faction) : base(window, focus)
        {
            this._faction = faction;
            this.Name = new Content(faction.AbreviatedName, _locFile.Get("Tab_SelectDesigns", "Select designs from this faction", true));
        }

        public override void Build()
        {
            ScreenSegmentTable table = base.CreateTableSegment(3, 100);
            for (int i = 0; i < this._faction.Designs.Designs.Count; i++)
            {
                WorldSpecificationFactionDesign worldSpecificationFactionDesign = this._faction.Designs.Designs[i];
                // A force whose mandate is optional accepts designs of any constructable type. Any
                // other mandate keeps only designs whose type equals the force's own.
                if (this._focus.Force.Mandate == enumForceMandate.optional || this._focus.Force.ConstructableType == worldSpecificationFactionDesign.ConstructableType)
                {
                    // Designs with any other visibility value are left out of the table entirely.
                    if (worldSpecificationFactionDesign.Visibility == FactionDesignVisibility.AlwaysVisible)
                    {
                        SubjectiveToggle<WorldSpecificationFactionDesign> subfact = table.AddInterpretter<SubjectiveToggle<WorldSpecificationFactionDesign>>(new SubjectiveToggle<WorldSpecificationFactionDesign>(worldSpecificationFactionDesign, M.m<WorldSpecificationFactionDesign>((WorldSpecificationFactionDesign I) =>
                        {
                            return this.NameForOption(I);
                        }), M.m<WorldSpecificationFactionDesign>((WorldSpecificationFactionDesign I) => new ToolTip(I.Description.ToString(), 200f)), delegate (WorldSpecificationFactionDesign I, bool b)
                        {
                            // The click handler repeats the IsOkay check, so a faded design can be
                            // clicked without changing anything.
                            if (this.IsOkay(I))
                            {
                                this.ChangeDesign(I.Id);
                            }
                        }, null, (WorldSpecificationFactionDesign I) => I.Id == this._focus.Force.DesignId));
                        subfact.FadeOut = M.m((WorldSpecificationFactionDesign I) => !this.IsOkay(I));
                    }
                }
            }
        }

        static FactionTab()
        {
            _locFile = Loc.GetFile("Multiplayer_UnitSelectorUI_FactionTab");
        }
    }
}
