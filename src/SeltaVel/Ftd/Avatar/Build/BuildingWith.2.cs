using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Miscellaneous.Prefab;
using SeltaVel.Ftd.Avatar.Build;

namespace SeltaVel.Ftd.Avatar.Build
{
    /// <summary>
    /// What is the construct being placed. It might be a standard block, a sub-construct, a prefab or
    /// it may be in free-paint mode.
    /// 
    /// Where is it being placed and what is the colour? The first two come as a result of this class.
    /// We set these in come of the outer layers.
    /// </summary>
    public class BuildingWith
    {
        /// <summary>
        /// Only the mode, item and sub-object are saved. The prefab and the pending blueprint are
        /// left out.
        /// </summary>
        public BuildingWithMode Mode { get; set; } = BuildingWithMode.Item;

        public ItemDefinition Item { get; set; } = null;

        /// <summary>
        /// A subconstructable that is loaded by the user ready for placement
        /// </summary>
        public SavedSubObject SubconstructableToLoad { get; set; } = null;

        /// <summary>
        /// What subconstructable is being worked on. Either placed or in the paste process.
        /// </summary>
        public Blueprint SubobjectToPlaceBp { get; set; } = null;

        /// <summary>
        /// What prefab is being worked on. Either the one to be placed or where its a capture for later saving,
        /// there will be no Blueprint in this prefab yet.
        /// </summary>
        public SavedSubObject Prefab { get; set; } = null;

        public void PlacingPrefabNow()
        {
            SubobjectToPlaceBp = Prefab.Blueprint;
        }

        public void PlacingSubObjectNow()
        {
            SubobjectToPlaceBp = this.SubconstructableToLoad.Blueprint;
        }

        public void Save(Packet state)
        {
            state.Set<BuildingWithMode>("BWM", this.Mode);
            state.Set<ItemDefinition>("BWI", this.Item);
            state.Set<SavedSubObject>("BWS", this.SubconstructableToLoad);
        }

        public void Load(Packet state)
        {
            this.Mode = state.Get<BuildingWithMode>("BWM", BuildingWithMode.Item);
            // If a saved item cannot be read, the wood block is used instead of null, so the
            // builder has an item after loading.
            this.Item = state.Get<ItemDefinition>("BWI", delegate(string cause)
            {
                AdvLogger.LogFileSystemError("Save file read of BWI was not correct|(" + cause + ")");
                return Configured.i.Get<ModificationComponentContainerItem>().Find(ItemIdentifiers.woodBlock);
            });
            this.SubconstructableToLoad = state.Get<SavedSubObject>("BWS", delegate(string cause)
            {
                AdvLogger.LogFileSystemError("Save file read of BWI was not correct|(" + cause + ")");
                return new SavedSubObject(null);
            });
        }
    }
}
