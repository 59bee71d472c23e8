/*
 * Wiki content that renders a component's details. Its name and description go on one row,
 * followed by a table of armour class, health and weight, each with a tooltip.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System;
    using Localisation;
    using Localisation.Runtime.FileManagers.Files;
    using Modding.Types;
    using Ui.Consoles.Interpretters.Simple;

    public class Block : IContent
    {
        public static ILocFile _locFile;
        private ItemDefinition _item;

        static Block()
        {
            _locFile = Loc.GetFile("Wiki_Block");
        }

        public Block(Guid blockId)
        {
            // Only the empty id creates a default ItemDefinition. Any other id leaves _item
            // unassigned.
            if (blockId == Guid.Empty)
            {
                _item = new ItemDefinition();
            }
        }

        public void Draw(WikiTab wikiTab)
        {
            var construct = _item.GetOneOffSemiConstructedClass();

            var s = wikiTab.CreateStandardHorizontalSegment();
            // Name and description share one horizontal row, separated by a zero-width Blank.
            s.AddInterpretter(StringDisplay.Quick($"{_item.DisplayName}"));
            s.AddInterpretter(new Ui.Consoles.Interpretters.Blank(0));

            var sd = s.AddInterpretter(StringDisplay.Quick($"{_item.Description}"));
            // Wrapping keeps a long description inside its row.
            sd.WrapText = true;

            // The table has three columns and three rows, and three cells are filled below.
            var table = wikiTab.CreateTableSegment(3, 3);

            table.SqueezeTable = false;

            // Format inserts the value at {0}. With the English pattern, a health of 100 reads
            // "Health 100".
            table.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_ArmourClass", "Armour class {0}", _item.ArmourClass), _locFile.Get("Display_ArmourClass_Tip", "The armour class of the component.")));
            table.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_Health", "Health {0}", _item.Health), _locFile.Get("Display_Health_Tip", "The health of the component.")));
            table.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_Weight", "Weight {0}", _item.Weight), _locFile.Get("Display_Weight_Tip", "The weight of the component.")));
        }
    }
}
