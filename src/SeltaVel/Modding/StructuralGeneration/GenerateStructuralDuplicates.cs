/*
 * Builds shaped duplicates (beams, slopes, corners, wedges, transitions and more) of a fixed set
 * of source items inside a selected modification. The constructor fills two lists: the source
 * items, and one template per shape. Each template holds a name and description pattern, an
 * inventory grid position and optional mirror or tab partners. GenerateEverything walks the items,
 * and for each valid one GenerateOneSet runs GenerateOne over every template, finding or creating
 * the duplicator and filling its names, size, drag, health and inventory data. A second pass then
 * links mirror partners and inventory tabs through the duplicators just stored on the templates.
 * The templates are shared by all items, so their ItemCreated values are overwritten on each
 * item's pass.
 */
namespace SeltaVel.Modding.StructuralGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Types;
    using SeltaVel.Modding.Shapes;
    using SeltaVel.Modding.Types;

    /// <summary>
    /// Keeps its state between construction and GenerateEverything. Callers may edit the two public
    /// lists before running, since every pass reads them as they stand at that moment.
    /// </summary>
    public class GenerateStructuralDuplicates
    {
        /// <summary>
        /// Passed to MakeDuplicator whenever an item has no existing duplicator for a shape, and
        /// used on no other path.
        /// </summary>
        private readonly Modification _selectedMod;
        /// <summary>
        /// Source items to duplicate. GenerateEverything processes them in list order, and
        /// GenerateOneSet skips any whose Valid is false.
        /// </summary>
        public List<ItemToCopy> ItemsToCopy = new List<ItemToCopy>();
        /// <summary>
        /// Shape templates applied in turn to every source item. Their order sets the order in
        /// which duplicators are made. It also sets the search order of the mirror and tab lookups,
        /// which take the first template whose Geometry matches, so a geometry listed twice would
        /// only ever be linked to its earlier entry.
        /// </summary>
        public List<CopyToMake> CopiesToMake = new List<CopyToMake>();

        /// <summary>
        /// Only records the modification and fills the two lists; nothing is looked up, created or
        /// changed until GenerateEverything is called.
        /// </summary>
        public GenerateStructuralDuplicates(Modification selectedMod)
        {
            // Kept for GenerateOne, which hands it to MakeDuplicator only when a duplicator has to
            // be created.
            _selectedMod = selectedMod;

            // Eight source items, each given as a fixed Guid with a name; how the Guid is resolved
            // and what Valid and DescriptionPrefix hold is decided inside ItemToCopy.
            ItemsToCopy.Add(new ItemToCopy(new Guid("710ee212-563b-42f8-acd1-57515479524d"), "Stone"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("ab699540-efc8-4592-bc97-204f6a874b3a"), "Metal"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("3cc75979-18ac-46c4-9a5b-25b327d99410"), "Alloy"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("6c0bab88-aa88-4825-9cf5-55df36aa12b8"), "Rubber"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("e71e6f97-fbe8-4bf5-9645-d15179ba0c17"), "Lead"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("0c03433e-8947-4e7d-9dec-793526fe06d1"), "Heavy armour"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("2d519ca8-1f12-4a8e-9340-aa6648b5e799"), "Glass"));
            ItemsToCopy.Add(new ItemToCopy(new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), "Wood"));

            // Placeholder filled by string.Format in GenerateOne with the item's
            // DescriptionPrefix, and removed by text replacement to form the inventory label. A
            // literal brace elsewhere in a Name or Description would make string.Format throw a
            // FormatException.
            const string behind = "{0}";
            // X and Y are copied into InventoryXPosition and InventoryYPosition by GenerateOne;
            // beams share column 0 with Y equal to the length in metres. For a prefix of Stone,
            // this Name becomes "Stone beam (2m)" as display name and "Beam (2m)" as inventory
            // label.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.square1X1)
            {
                Name = behind + " beam (2m)",
                Description = behind + " beam of length 2m. 2m beams receive an extra 25% health due to their increased structural integrity.",
                X = 0,
                Y = 2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.square1X2)
            {
                Name = behind + " beam (3m)",
                Description = behind + " beam of length 3m. 3m beams receive an extra 37% health due to their increased structural integrity.",
                X = 0,
                Y = 3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.square1X3)
            {
                Name = behind + " beam (4m)",
                Description = behind + " beam of length 4m. 4m beams receive an extra 50% health due to their increased structural integrity.",
                X = 0,
                Y = 4
            });
            // Slopes take column 1, again with Y equal to the length, so each slope sits in the
            // same row as the beam of equal length.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.slope1X1)
            {
                Name = behind + " slope (1m)",
                Description = behind + " slope of length 1m.",
                X = 1,
                Y = 1
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.slope1X2)
            {
                Name = behind + " slope (2m)",
                Description = behind + " slope of length 2m.",
                X = 1,
                Y = 2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.slope1X3)
            {
                Name = behind + " slope (3m)",
                Description = behind + " slope of length 3m.",
                X = 1,
                Y = 3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.slope1X4)
            {
                Name = behind + " slope (4m)",
                Description = behind + " slope of length 4m.",
                X = 1,
                Y = 4
            });
            // These right-hand inverted pieces set Inventory to false, so GenerateOne clears their
            // tab reference, and they leave X and Y at the CopyToMake defaults. They are tied to
            // the left-hand pieces below only through the mirror links made in GenerateOneSet.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X1)
            {
                Name = behind + " inverted (R 1m)",
                Description = behind + " 1m cube with a 1m triangle-based corner piece removed.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.InvertedSlope1X1Left,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X2)
            {
                Name = behind + " inverted (R 2m)",
                Description = behind + " 2m beam with a 2m triangle-based corner piece removed.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.InvertedSlope1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X3)
            {
                Name = behind + " inverted (R 3m)",
                Description = behind + " 3m beam with a 3m triangle-based corner piece removed.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.InvertedSlope1X3Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X4)
            {
                Name = behind + " inverted (R 4m)",
                Description = behind + " 4m beam with a 4m triangle-based corner piece removed.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.InvertedSlope1X4Left
            });
            // Each left-hand piece names the matching right-hand piece as its mirror, and the
            // right-hand piece names it back. GenerateOneSet therefore sets the same pair of
            // references twice, once from each entry, with identical results.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X1Left)
            {
                Name = behind + " inverted (L 1m)",
                Description = behind + " 1m cube with a 1m triangle-based corner piece removed.",
                X = 5,
                Y = 1,
                MirrorReplacement = BlockGeometry.InvertedSlope1X1
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X2Left)
            {
                Name = behind + " inverted (L 2m)",
                Description = behind + " 2m beam with a 2m triangle-based corner piece removed.",
                X = 5,
                Y = 2,
                MirrorReplacement = BlockGeometry.InvertedSlope1X2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X3Left)
            {
                Name = behind + " inverted (L 3m)",
                Description = behind + " 3m beam with a 3m triangle-based corner piece removed.",
                X = 5,
                Y = 3,
                MirrorReplacement = BlockGeometry.InvertedSlope1X3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InvertedSlope1X4Left)
            {
                Name = behind + " inverted (L 4m)",
                Description = behind + " 4m beam with a 4m triangle-based corner piece removed.",
                X = 5,
                Y = 4,
                MirrorReplacement = BlockGeometry.InvertedSlope1X4
            });
            // This Description begins with a fixed word, so the lowercased prefix lands in the
            // middle. For a prefix of Stone it reads "Rounded stone beam of length 1m."; raising
            // the first letter then changes nothing.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareRounded1X1)
            {
                Name = behind + " pole (1m)",
                Description = "Rounded " + behind + " beam of length 1m.",
                X = 7,
                Y = 1,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareRounded1X2)
            {
                Name = behind + " pole (2m)",
                Description = "Rounded " + behind + " beam of length 2m.",
                X = 7,
                Y = 2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareRounded1X3)
            {
                Name = behind + " pole (3m)",
                Description = "Rounded " + behind + " beam of length 3m.",
                X = 7,
                Y = 3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareRounded1X4)
            {
                Name = behind + " pole (4m)",
                Description = "Rounded " + behind + " beam of length 4m.",
                X = 7,
                Y = 4
            });

            // Corners - Square
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X1Right)
            {
                Name = behind + " square corner (L 1m)",
                Description = behind + " square-based corner 1m piece.",
                X = 2,
                Y = 1,
                MirrorReplacement = BlockGeometry.SquareCorner1X1
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X2Right)
            {
                Name = behind + " square corner (L 2m)",
                Description = behind + " square-based corner 2m piece.",
                X = 2,
                Y = 2,
                MirrorReplacement = BlockGeometry.SquareCorner1X2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X3Right)
            {
                Name = behind + " square corner (L 3m)",
                Description = behind + " square-based corner 3m piece.",
                X = 2,
                Y = 3,
                MirrorReplacement = BlockGeometry.SquareCorner1X3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X4Right)
            {
                Name = behind + " square corner (L 4m)",
                Description = behind + " square-based corner 4m piece.",
                X = 2,
                Y = 4,
                MirrorReplacement = BlockGeometry.SquareCorner1X4
            });
            // These R pieces sit in column 3 and mirror the column 2 pieces above. Unlike the
            // inverted and triangle corner pairs, both halves of this pair have a grid position
            // and keep their tab reference.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X1)
            {
                Name = behind + " square corner (R 1m)",
                Description = behind + " square-based corner 1m piece.",
                X = 3,
                Y = 1,
                MirrorReplacement = BlockGeometry.SquareCorner1X1Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X2)
            {
                Name = behind + " square corner (R 2m)",
                Description = behind + " square-based corner 2m piece.",
                X = 3,
                Y = 2,
                MirrorReplacement = BlockGeometry.SquareCorner1X2Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X3)
            {
                Name = behind + " square corner (R 3m)",
                Description = behind + " square-based corner 3m piece.",
                X = 3,
                Y = 3,
                MirrorReplacement = BlockGeometry.SquareCorner1X3Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareCorner1X4)
            {
                Name = behind + " square corner (R 4m)",
                Description = behind + " square-based corner 4m piece.",
                X = 3,
                Y = 4,
                MirrorReplacement = BlockGeometry.SquareCorner1X4Right
            });

            // Corners - triangle
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X1Right)
            {
                Name = behind + " triangle corner (L 1m)",
                Description = behind + " triangle-based corner 1m piece.",
                X = 4,
                Y = 1,
                MirrorReplacement = BlockGeometry.TriangleCorner1X1
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X2Right)
            {
                Name = behind + " triangle corner (L 2m)",
                Description = behind + " triangle-based corner 2m piece.",
                X = 4,
                Y = 2,
                MirrorReplacement = BlockGeometry.TriangleCorner1X2
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X3Right)
            {
                Name = behind + " triangle corner (L 3m)",
                Description = behind + " triangle-based corner 3m piece.",
                X = 4,
                Y = 3,
                MirrorReplacement = BlockGeometry.TriangleCorner1X3
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X4Right)
            {
                Name = behind + " triangle corner (L 4m)",
                Description = behind + " triangle-based corner 4m piece.",
                X = 4,
                Y = 4,
                MirrorReplacement = BlockGeometry.TriangleCorner1X4
            });
            // As with the inverted pieces, these R triangle corners have Inventory set to false
            // and no grid position. They get their place only through the mirror links to the
            // column 4 pieces above.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X1)
            {
                Name = behind + " triangle corner (R 1m)",
                Description = behind + " triangle-based corner 1m piece.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.TriangleCorner1X1Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X2)
            {
                Name = behind + " triangle corner (R 2m)",
                Description = behind + " triangle-based corner 2m piece.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.TriangleCorner1X2Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X3)
            {
                Name = behind + " triangle corner (R 3m)",
                Description = behind + " triangle-based corner 3m piece.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.TriangleCorner1X3Right
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.TriangleCorner1X4)
            {
                Name = behind + " triangle corner (R 4m)",
                Description = behind + " triangle-based corner 4m piece.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.TriangleCorner1X4Right
            });

            // Wedges
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X1)
            {
                Name = behind + " wedge (1m)",
                Description = behind + " wedge with two 1m side sloping to a center point.",
                X = 6,
                Y = 1,
            });
            // Wedges use column 6 with Y equal to the length, continuing the main grid after the
            // inverted pieces in column 5.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X2)
            {
                Name = behind + " wedge (2m)",
                Description = behind + " wedge with two 2m side sloping to a center point.",
                X = 6,
                Y = 2,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X3)
            {
                Name = behind + " wedge (3m)",
                Description = behind + " wedge with two 3m side sloping to a center point.",
                X = 6,
                Y = 3,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X4)
            {
                Name = behind + " wedge (4m)",
                Description = behind + " wedge with two 4m side sloping to a center point.",
                X = 6,
                Y = 4,
            });
            // The front and back pieces of each length share one column, X running from 2 to 5 for
            // 1m to 4m, with Y 6 and Y 5 as their two rows.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X1Front)
            {
                Name = behind + " wedge back (1m)",
                Description = "The back of a 1m " + behind + " wedge.",
                X = 2,
                Y = 6,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X1Back)
            {
                Name = behind + " wedge front (1m)",
                Description = "The front of a 1m " + behind + " wedge.",
                X = 2,
                Y = 5,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X2Front)
            {
                Name = behind + " wedge back (2m)",
                Description = "The back of a 2m " + behind + " wedge.",
                X = 3,
                Y = 6,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X2Back)
            {
                Name = behind + " wedge front (2m)",
                Description = "The front of a 2m " + behind + " wedge.",
                X = 3,
                Y = 5,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X3Front)
            {
                Name = behind + " wedge back (3m)",
                Description = "The back of a 3m " + behind + " wedge.",
                X = 4,
                Y = 6,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X3Back)
            {
                Name = behind + " wedge front (3m)",
                Description = "The front of a 3m " + behind + " wedge.",
                X = 4,
                Y = 5,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X4Front)
            {
                Name = behind + " wedge back (4m)",
                Description = "The back of a 4m " + behind + " wedge.",
                X = 5,
                Y = 6,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeWedge1X4Back)
            {
                Name = behind + " wedge front (4m)",
                Description = "The front of a 4m " + behind + " wedge.",
                X = 5,
                Y = 5,
            });



            // Beam slopes
            CopiesToMake.Add(new CopyToMake(BlockGeometry.HalfSquareCornered1X4)
            {
                Name = behind + " beam slope (4m)",
                Description = "A 4 meter long " + behind + " beam cut diagonally from opposite square corners.",
                X = 0,
                Y = 6,
                MirrorReplacement = BlockGeometry.HalfSquareCornered1X4Left,
            });
            // The mirrored beam slope has Inventory set to false, so only the entry above occupies
            // a grid slot (column 0, row 6). Flipping that entry leads to this one through the
            // references set in GenerateOneSet.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.HalfSquareCornered1X4Left)
            {
                Name = behind + " beam slope (4m mirrored)",
                Description = "A 4 meter long " + behind + " beam cut diagonally from opposite square corners.",
                Inventory = false,
                MirrorReplacement = BlockGeometry.HalfSquareCornered1X4,
            });

            // Transitions
            ////1m to 2m
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X2Left)
            {
                Name = behind + " 1m to 2m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 2m slopes.",
                X = 0,
                Y = 1,
                MirrorReplacement = BlockGeometry.SlopeTransition1X2,
                CategoryOverride = "Transitions" // reassign here, and it gets a new category in the inventory and save game
            });
            // Every other transition, offset and inverse transition template names
            // SlopeTransition1X2Left as its InventoryTabToUse. After the second pass in
            // GenerateOneSet, their InventoryTabOrVariantId points at the duplicator made from
            // that template for the same source item, replacing what GenerateOne set from
            // Inventory.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X2)
            {
                Name = behind + " 1m to 2m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 2m slopes.",
                X = 1,
                Y = 1,
                MirrorReplacement = BlockGeometry.SlopeTransition1X2Left,

                // you don't ever see this, as it gets a new category in the inventory and save game
                // but you may as well.
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            //1m to 3m
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X3Left)
            {
                Name = behind + " 1m to 3m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 3m slopes.",
                X = 0,
                Y = 2,
                MirrorReplacement = BlockGeometry.SlopeTransition1X3,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            // Within the shared tab, left transitions take column 0 and right ones column 1, with
            // Y counting the pairs in order: 1m to 2m is row 1 and 3m to 4m is row 6.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X3)
            {
                Name = behind + " 1m to 3m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 3m slopes.",
                X = 1,
                Y = 2,
                MirrorReplacement = BlockGeometry.SlopeTransition1X3Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X4Left)
            {
                Name = behind + " 1m to 4m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 4m slopes.",
                X = 0,
                Y = 3,
                MirrorReplacement = BlockGeometry.SlopeTransition1X4,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition1X4)
            {
                Name = behind + " 1m to 4m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 1m slopes to 4m slopes.",
                X = 1,
                Y = 3,
                MirrorReplacement = BlockGeometry.SlopeTransition1X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            //2m to 3m
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition2X3Left)
            {
                Name = behind + " 2m to 3m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 2m slopes to 3m slopes.",
                X = 0,
                Y = 4,
                MirrorReplacement = BlockGeometry.SlopeTransition2X3,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition2X3)
            {
                Name = behind + " 2m to 3m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 2m slopes to 3m slopes.",
                X = 1,
                Y = 4,
                MirrorReplacement = BlockGeometry.SlopeTransition2X3Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            //2m to 4m
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition2X4Left)
            {
                Name = behind + " 2m to 4m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 2m slopes to 4m slopes.",
                X = 0,
                Y = 5,
                MirrorReplacement = BlockGeometry.SlopeTransition2X4,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition2X4)
            {
                Name = behind + " 2m to 4m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 2m slopes to 4m slopes.",
                X = 1,
                Y = 5,
                MirrorReplacement = BlockGeometry.SlopeTransition2X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            //3m to 4m
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition3X4Left)
            {
                Name = behind + " 3m to 4m slope transition left",
                Description = "A " + behind + " slope that allows a smooth transition from 3m slopes to 4m slopes.",
                X = 0,
                Y = 6,
                MirrorReplacement = BlockGeometry.SlopeTransition3X4,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeTransition3X4)
            {
                Name = behind + " 3m to 4m slope transition right",
                Description = "A " + behind + " slope that allows a smooth transition from 3m slopes to 4m slopes.",
                X = 1,
                Y = 6,
                MirrorReplacement = BlockGeometry.SlopeTransition3X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left 
            });

            //Offsets
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom1X2Left)
            {
                Name = behind + " 1m offset left",
                Description = "A " + behind + " 2m slope that offsets 1m slopes.",
                X = 2,
                Y = 1,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom1X2,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            // Offsets continue the transition grid in columns 2 and 3, left then right, with Y
            // rising by pair. They share the same tab through InventoryTabToUse.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom1X2)
            {
                Name = behind + " 1m offset right",
                Description = "A " + behind + " 2m slope that offsets 1m slopes.",
                X = 3,
                Y = 1,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom1X2Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom2X3Left)
            {
                Name = behind + " 2m offset left",
                Description = "A " + behind + " 3m slope that offsets 2m slopes.",
                X = 2,
                Y = 2,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom2X3,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom2X3)
            {
                Name = behind + " 2m offset right",
                Description = "A " + behind + " 3m slope that offsets 2m slopes.",
                X = 3,
                Y = 2,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom2X3Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom3X4Left)
            {
                Name = behind + " 3m offset left",
                Description = "A " + behind + " 4m slope that offsets 3m slopes.",
                X = 2,
                Y = 3,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom3X4,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom3X4)
            {
                Name = behind + " 3m offset right",
                Description = "A " + behind + " 4m slope that offsets 3m slopes.",
                X = 3,
                Y = 3,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom3X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom4X5Left)
            {
                Name = behind + " 4m offset left",
                Description = "A " + behind + " 5m slope that offsets 4m slopes.",
                X = 2,
                Y = 4,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom4X5,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SlopeOffsetFrom4X5)
            {
                Name = behind + " 4m offset right",
                Description = "A " + behind + " 5m slope that offsets 4m slopes.",
                X = 3,
                Y = 4,
                MirrorReplacement = BlockGeometry.SlopeOffsetFrom4X5Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });

            // Inverse transitions
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X2Right)
            {
                Name = behind + " 1m to 2m inverse transition right",
                Description = "A " + behind + " inverse transition from 1m to 2m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 1,
                MirrorReplacement = BlockGeometry.InverseTransition1X2Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            // Inverse transitions fill columns 4 (left) and 5 (right) of the same tab. Their rows
            // match the ordinary transitions of the same sizes; for example, 2m to 4m is row 5 in
            // both.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X2Left)
            {
                Name = behind + " 1m to 2m inverse transition left",
                Description = "A " + behind + " inverse transition from 1m to 2m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 1,
                MirrorReplacement = BlockGeometry.InverseTransition1X2Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X3Right)
            {
                Name = behind + " 1m to 3m inverse transition right",
                Description = "A " + behind + " inverse transition from 1m to 3m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 2,
                MirrorReplacement = BlockGeometry.InverseTransition1X3Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X3Left)
            {
                Name = behind + " 1m to 3m inverse transition left",
                Description = "A " + behind + " inverse transition from 1m to 3m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 2,
                MirrorReplacement = BlockGeometry.InverseTransition1X3Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X4Right)
            {
                Name = behind + " 1m to 4m inverse transition right",
                Description = "A " + behind + " inverse transition from 1m to 4m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 3,
                MirrorReplacement = BlockGeometry.InverseTransition1X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition1X4Left)
            {
                Name = behind + " 1m to 4m inverse transition left",
                Description = "A " + behind + " inverse transition from 1m to 4m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 3,
                MirrorReplacement = BlockGeometry.InverseTransition1X4Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition2X3Right)
            {
                Name = behind + " 2m to 3m inverse transition right",
                Description = "A " + behind + " inverse transition from 2m to 3m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 4,
                MirrorReplacement = BlockGeometry.InverseTransition2X3Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition2X3Left)
            {
                Name = behind + " 2m to 3m inverse transition left",
                Description = "A " + behind + " inverse transition from 2m to 3m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 4,
                MirrorReplacement = BlockGeometry.InverseTransition2X3Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition2X4Right)
            {
                Name = behind + " 2m to 4m inverse transition right",
                Description = "A " + behind + " inverse transition from 2m to 4m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 5,
                MirrorReplacement = BlockGeometry.InverseTransition2X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition2X4Left)
            {
                Name = behind + " 2m to 4m inverse transition left",
                Description = "A " + behind + " inverse transition from 2m to 4m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 5,
                MirrorReplacement = BlockGeometry.InverseTransition2X4Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition3X4Right)
            {
                Name = behind + " 3m to 4m inverse transition right",
                Description = "A " + behind + " inverse transition from 3m to 4m slopes that starts from the tip of the slope.",
                X = 5,
                Y = 6,
                MirrorReplacement = BlockGeometry.InverseTransition3X4Left,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.InverseTransition3X4Left)
            {
                Name = behind + " 3m to 4m inverse transition left",
                Description = "A " + behind + " inverse transition from 3m to 4m slopes that starts from the tip of the slope.",
                X = 4,
                Y = 6,
                MirrorReplacement = BlockGeometry.InverseTransition3X4Right,
                InventoryTabToUse = BlockGeometry.SlopeTransition1X2Left
            });

            // Square backed corners
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom1X2Left)
            {
                Name = behind + " 2m square backed corner left",
                Description = "A " + behind + " square backed corner slope.",
                X = 8,
                Y = 1,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom1X2,
            });
            // Square backed corners name no InventoryTabToUse, so their tab reference comes only
            // from the Inventory default applied in GenerateOne. Left pieces take column 8 and
            // right pieces column 9.
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom1X2)
            {
                Name = behind + " 2m square backed corner right",
                Description = "A " + behind + " square backed corner slope.",
                X = 9,
                Y = 1,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom1X2Left,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom2X3Left)
            {
                Name = behind + " 3m square backed corner left",
                Description = "A " + behind + " square backed corner slope.",
                X = 8,
                Y = 2,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom2X3,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom2X3)
            {
                Name = behind + " 3m square backed corner right",
                Description = "A " + behind + " square backed corner slope.",
                X = 9,
                Y = 2,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom2X3Left,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom3X4Left)
            {
                Name = behind + " 4m square backed corner left",
                Description = "A " + behind + " square backed corner slope.",
                X = 8,
                Y = 3,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom3X4,
            });
            CopiesToMake.Add(new CopyToMake(BlockGeometry.SquareBackSlopeCornerFrom3X4)
            {
                Name = behind + " 4m square backed corner right",
                Description = "A " + behind + " square backed corner slope.",
                X = 9,
                Y = 3,
                MirrorReplacement = BlockGeometry.SquareBackSlopeCornerFrom3X4Left,
            });
        }

        /// <summary>
        /// Runs GenerateOneSet for every source item in order, with the same allowNew for all.
        /// Nothing is rolled back: if any call throws, earlier items keep their changes and later
        /// items are never reached.
        /// </summary>
        public void GenerateEverything(bool allowNew)
        {
            foreach (ItemToCopy itemToCopy in ItemsToCopy)
            {
                // Console.Write adds no newline, so consecutive messages run together on one line;
                // the text comes from ItemToCopy's string conversion.
                Console.Write("Generating " + itemToCopy);
                GenerateOneSet(itemToCopy, allowNew);
            }
        }

        /// <summary>
        /// Two passes are needed because linking reads ItemCreated from other templates, and those
        /// only hold this item's duplicators once GenerateOne has run for every template. Both
        /// passes must finish before the next item begins, since its GenerateOne calls overwrite
        /// ItemCreated on every template.
        /// </summary>
        private void GenerateOneSet(ItemToCopy item, bool allowNew)
        {
            // Invalid items are skipped without any message beyond the progress text already
            // written.
            if (!item.Valid)
            {
                return;
            }

            // Generate all
            foreach (CopyToMake geometry in CopiesToMake)
            {
                // Each call stores its duplicator in geometry.ItemCreated, which the post-process
                // loop below reads for both this template and its partners.
                GenerateOne(geometry, item, allowNew);
            }

            // Post process
            foreach (CopyToMake geometry in CopiesToMake)
            {
                // Templates whose MirrorReplacement equals BlockGeometry.inUse get no mirror link.
                if (geometry.MirrorReplacement != BlockGeometry.inUse)
                {
                    // Searches all templates for the partner by geometry. The first loop has
                    // already run every template, so the partner's ItemCreated belongs to the
                    // current item.
                    var m = CopiesToMake.FirstOrDefault(tt => tt.Geometry == geometry.MirrorReplacement);
                    if (m != null)
                    {
                        // We set the original's mirror replacement to the original too, to make sure it bounces between them on repeated flips
                        m.ItemCreated.MirrorLaterialFlipReplacementReference.Set(geometry.ItemCreated.ComponentId);
                        m.ItemCreated.MirrorVerticalFlipReplacementReference.Set(geometry.ItemCreated.ComponentId);

                        // Both the lateral and the vertical flip references point at the partner.
                        // For example, InvertedSlope1X1 names InvertedSlope1X1Left and that entry
                        // names InvertedSlope1X1 back, so each side ends up referring to the
                        // other.
                        geometry.ItemCreated.MirrorLaterialFlipReplacementReference.Set(m.ItemCreated.ComponentId);
                        geometry.ItemCreated.MirrorVerticalFlipReplacementReference.Set(m.ItemCreated.ComponentId);
                    }
                    else
                    {
                        // A missing partner is only logged. The run continues, and this template's
                        // flip references keep whatever values the duplicator already had.
                        AdvLogger.LogWarning("Did not find a geometry to use as the mirror replacement.", LogOptions.WriteToLines);
                    }
                }

                // Uses the same BlockGeometry.inUse check as the mirror step, so a tab template is
                // optional.
                if (geometry.InventoryTabToUse != BlockGeometry.inUse)
                {
                    var m = CopiesToMake.FirstOrDefault(tt => tt.Geometry == geometry.InventoryTabToUse);
                    if (m != null)
                    {
                        // Overrides the value GenerateOne chose from Inventory, so a template with
                        // InventoryTabToUse ends up under its partner's tab even when Inventory
                        // cleared the reference. If no template matches, nothing is logged and
                        // GenerateOne's value stays.
                        geometry.ItemCreated.InventoryTabOrVariantId.Set(m.ItemCreated.ComponentId);
                    }
                }
            }
        }

        /// <summary>
        /// Finds or creates the duplicator for one source item and one shape, then rewrites all its
        /// generated fields. Running it again over an existing duplicator refreshes that duplicator
        /// instead of making a second one.
        /// </summary>
        private void GenerateOne(CopyToMake geometry, ItemToCopy itemToCopy, bool allowNew)
        {
            ItemDuplicateAndChangeDefinition d;

            // The lookup is by geometry; when it fails, d has to be created here.
            if (!itemToCopy.GetExistingDuplicator(geometry.Geometry, out d))
            {
                // With allowNew false, a missing duplicator is an error. The exception aborts this
                // item's set and, through GenerateEverything, the whole run.
                if (!allowNew)
                {
                    throw new Exception($"We are not supposed to be making new ones. {geometry.Geometry} {itemToCopy.Item.ComponentId.Name}");
                }

                // This is the only place the selected modification is used.
                d = itemToCopy.MakeDuplicator(_selectedMod);
                // The component name is set only at creation. A later change to a template's Name
                // alters the display name and inventory label, but not the component names of
                // duplicators that already exist.
                d.ComponentId.Name = string.Format(geometry.Name, itemToCopy.DescriptionPrefix);
            }

            // For example, Name "{0} wedge (3m)" with a prefix of Lead gives "Lead wedge (3m)";
            // unlike the description, the prefix keeps its case.
            d.DisplayName.ScrapableEnglish = string.Format(geometry.Name, itemToCopy.DescriptionPrefix);
            // Copied on every run, so a template's CategoryOverride replaces whatever the
            // duplicator held. Of the templates here, only SlopeTransition1X2Left sets one.
            d.CategoryNameOverride.ScrapableEnglish = geometry.CategoryOverride;
            // Points the duplicator at the source item it copies, refreshed even for reused
            // duplicators.
            d.IdToDuplicate.Set(itemToCopy.Item.ComponentId);

            // With Inventory set, the tab reference is the source item itself; otherwise it is
            // cleared. GenerateOneSet may replace either result afterwards through
            // InventoryTabToUse.
            if (geometry.Inventory)
            {
                d.InventoryTabOrVariantId.Set(itemToCopy.Item.ComponentId);
            }
            else
            {
                d.InventoryTabOrVariantId.ClearReference();
            }

            // Marks drag and size as changed and installs fresh objects, so nothing from a
            // previous run carries over before the preset and the size fields below fill them.
            d.change_DragSettings = true;
            d.change_SizeInfo = true;
            d.DragSettings = new ItemDefinitionDrag();

            d.SizeInfo = new ItemDefinitionSize();
            Vector3i positionSizePos, positionSizeNeg;
            float volumeFactor;
            string inventoryName; // ignored. it's a dup

            // ApplyPreset writes the mesh reference and drag settings in place. It returns the
            // positive and negative extents, a volume factor and an inventory name; the name is
            // discarded because labels come from the template.
            new ShapePresets().ApplyPreset(
                geometry.Geometry,
                d.MeshReference,
                d.DragSettings,
                out positionSizePos,
                out positionSizeNeg,
                out volumeFactor,
                out inventoryName);

            // Both extents come straight from the preset's outputs.
            d.SizeInfo.SizePos = positionSizePos;
            d.SizeInfo.SizeNeg = positionSizeNeg;
            // Called after both extents are set and before ArrayPositionsUsed and Dimensions are
            // read below, so those reads see the new size.
            d.SizeInfo.SizeChangedRecalculate();
            // VolumeFactor is stored per used position, while CostWeightHealthScaling keeps the
            // total. For example, a preset volume factor of 1.5 over 3 used positions gives 0.5
            // here and 1.5 below, each before Rounding.R2.
            d.SizeInfo.VolumeFactor = Rounding.R2(volumeFactor / d.SizeInfo.ArrayPositionsUsed);
            d.CostWeightHealthScaling = Rounding.R2(volumeFactor);

            // Health scaling depends only on the largest extent of the preset size applied above.
            // Example: a 1x1x3 size gives a maximum of 3 and a scaling of 1.15. A largest extent
            // of zero, or above five, throws and stops the whole run.
            switch (Vectors.Max(d.SizeInfo.Dimensions))
            {
                case 0:
                    throw new ArithmeticException("Did not expect a size of " + d.SizeInfo.Dimensions);
                case 1:
                    d.HealthScaling = 1.0f;
                    break;
                case 2:
                    d.HealthScaling = 1.1f;
                    break;
                case 3:
                    d.HealthScaling = 1.15f;
                    break;
                case 4:
                    d.HealthScaling = 1.2f;
                    break;
                case 5:
                    d.HealthScaling = 1.25f;
                    break;
                default:
                    throw new ArithmeticException($"Did not expect a size of {d.SizeInfo.Dimensions} for {d.DisplayName}");
            }

            // Removes the placeholder and the surrounding spaces but keeps the rest of the shape
            // text. "{0} square corner (L 2m)" becomes "square corner (L 2m)", and the next line
            // turns it into "Square corner (L 2m)".
            var invShapeName = geometry.Name.Replace("{0}", "").Trim(); // extract the "(1m)" part
            d.InventoryNameOverride.ScrapableEnglish = UpperCaseFirstLetter(invShapeName);
            // The prefix is lowercased before formatting, and only the first character of the
            // result is raised. A prefix of Heavy armour therefore yields "Heavy armour beam of
            // length 2m..." for a beam but "The back of a 1m heavy armour wedge." for a wedge
            // back.
            d.Description.ScrapableEnglish = UpperCaseFirstLetter(string.Format(
                geometry.Description,
                itemToCopy.DescriptionPrefix.ToLower()));

            // Stored for the linking pass in GenerateOneSet, and replaced when the next source
            // item reaches this template.
            geometry.ItemCreated = d;

            // Templates that set no X or Y pass the CopyToMake defaults through unchanged, as with
            // the pieces whose Inventory is false.
            d.InventoryXPosition = geometry.X;
            d.InventoryYPosition = geometry.Y;

            // Any material reference is cleared on every run, whether the duplicator was just made
            // or reused.
            d.MaterialReference.ClearReference();
        }

        /// <summary>
        /// Raises only the first character, using the current culture's ToUpper, and keeps the rest
        /// as given. An empty string makes Enumerable.First throw InvalidOperationException, and
        /// null makes it throw ArgumentNullException. Every Name and Description built here is
        /// non-empty after formatting and trimming.
        /// </summary>
        private string UpperCaseFirstLetter(string str)
        {
            return str.First().ToString().ToUpper() + str.Substring(1);
        }
    }
}
