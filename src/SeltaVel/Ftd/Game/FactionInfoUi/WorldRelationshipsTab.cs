/*
 * Builds a triangular grid of relationships among every faction whose role is Present. Faction
 * emblems head the columns and rows, and each cell on or below the diagonal is a button showing
 * that pair's relationship text, coloured by its value. Clicking a cell opens RelationshipEditorUi
 * for that pair on top of other windows. Cells left empty are filled with blanks of the same size
 * so the grid stays aligned.
 */
using System.Linq;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Tips;
using UnityEngine;
using static SeltaVel.Ui.Consoles.Getters.M;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    public class WorldRelationshipsTab : SuperScreen<ForceFleetFaction>
    {
        // Stores locfile for experimental localisation tool.
        public static ILocFile _locFile = Localisation.Loc.GetFile("Game_FactionInfoUI_WorldRelationshipsTab");

        #region Constructors

        public WorldRelationshipsTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Tab_WorldRelationships", "Relationships"),
                new ToolTip(_locFile.Get("Tab_WorldEconomy_Tip", "View the relationships with and between all the different factions")));
        }

        #endregion

        #region Public Methods and Operators

        public override void Build()
        {
            var instances = InstanceSpecification.i.Factions.Factions.Where(t => t.Role == FactionRoleInInstance.Present).ToList();
            var factionCount = instances.Count;

            // This one pixel size is shared by the emblems, the relationship buttons and the
            // blanks, which keeps every table cell the same size.
            var size = 120;

            // With zero or one present faction none of the loops below run, and the table ends up
            // holding only blanks.
            var table = CreateTableSegment(factionCount, factionCount + 1);

            // Emblems of factions 0..factionCount-2 head the columns and 1..factionCount-1 head the rows, so a
            // faction is never paired with itself. With 4 factions, columns 1-3 show factions 0-2
            // and rows 1-3 show factions 1-3.
            for (var q = 0; q < factionCount - 1; q++)
            {
                var mInstanceFaction = instances[q];

                table.AddInterpretter(new TextureDisplay(m(mInstanceFaction.FactionSpec.Art.EmblemLarge), size, size,
                        m(new ToolTip(mInstanceFaction.FactionSpec.Name, 200f))), 0, q + 1);
            }

            for (var w = 1; w < factionCount; w++)
            {
                var mInstanceFaction = instances[w];

                table.AddInterpretter(new TextureDisplay(m(mInstanceFaction.FactionSpec.Art.EmblemLarge), size, size,
                        m(new ToolTip(mInstanceFaction.FactionSpec.Name, 200f))), w, 0);
            }


            for (var c = 0; c < factionCount - 1; c++)
            {
                for (var r = 1; r < factionCount; r++)
                {
                    // The cell for the column faction c and the row faction r sits at row r and
                    // column c + 1, which matches the header placement above.
                    var q = c + 1;

                    var w = r;

                    // Cells above the diagonal are skipped, so each unordered pair appears once.
                    // With 3 factions the kept cells are (1,1), (2,1) and (2,2), for the pairs
                    // 1–0, 2–0 and 2–1, and (1,2) is skipped.
                    if (w < q) continue;

                    // A new Relationship is built for each cell at build time from the column
                    // faction and the row faction.
                    var value = new Relationship(instances[c], instances[r]);


                    var mSubjectiveButton = table.AddInterpretter(new SubjectiveButton<Relationship>(value,
                            m<Relationship>(I => I.RelationshipString), m<Relationship>(new ToolTip(value.Name, 200f)), null, 
                            I => PullUpRelationshipUi(I)),
                        w, q);

                    mSubjectiveButton.Style = m<Relationship>(SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Display.DisplayText);

                    mSubjectiveButton.PrescribedWidth = new PixelSizing(size, Dimension.Width);
                    mSubjectiveButton.PrescribedHeight = new PixelSizing(size, Dimension.Height);

                    // The colour comes from a getter on Value, so it follows changes to the
                    // relationship while the tab is open.
                    mSubjectiveButton.TextColor = m<Relationship>(I => RelationshipColors.GetColor(I.Value, 1f));
                    mSubjectiveButton.WrapText = true;
                }
            }

            // This fills the top-left corner, the skipped upper triangle and any other unused
            // cells.
            table.FillEmpty(new Ui.Consoles.Interpretters.Blank(size));
        }

        #endregion

        #region Methods

        private void PullUpRelationshipUi(Relationship relationship)
        {
            // The editor opens always on top, so it appears over this faction screen rather than
            // replacing it.
            new RelationshipEditorUi(relationship).ActivateGui(Ui.Displayer.GuiActivateType.AlwaysOnTop);
        }

        #endregion
    }
}
