/*
 * Plain data holder for one variant to produce from a copied item, keyed by its target geometry;
 * ItemCreated holds the duplicate definition once one has been made.
 */
using SeltaVel.Modding.Types;

namespace SeltaVel.Modding.StructuralGeneration
{
    public class CopyToMake
    {
        public BlockGeometry Geometry;
        public string Name;
        public string Description;
        public int X;
        public int Y;
        public bool Inventory = true;
        /// <summary>
        /// Both geometry fields start as Structural unless a caller sets them.
        /// </summary>
        public BlockGeometry MirrorReplacement = BlockGeometry.Structural;
        public BlockGeometry InventoryTabToUse = BlockGeometry.Structural;
        public string CategoryOverride = "";

        public CopyToMake(BlockGeometry geometry)
        {
            Geometry = geometry;
        }

        public ItemDuplicateAndChangeDefinition ItemCreated { get; set; }
    }
}
