using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Fleets.Forces
{
    /// <summary>
    /// Stores data about a force.
    /// </summary>
    public class ForceData
    {
        public FactionObjectId DesignId { get; set; }

        public WorldSpecificationFactionDesign GetFactionDesign() => WorldSpecificationFactionDesigns.GetDesignOfFaction(DesignId);

        public bool DesignIdValid => WorldSpecificationFactionDesigns.GetDesignOfFaction(DesignId) != null;

        /// <summary>
        /// Provides information about the constructable, such as mass, volume, height, ect.
        /// </summary>
        public ConstructableSpecialInfo ZENLELIX { get; } = new ConstructableSpecialInfo();

        /// <summary>
        /// A bounding box that keeps track of the size of the force.
        /// </summary>
        public int minx = 1000;

        /// <summary>
        /// Starts inverted so the first real block widens each bound.
        /// </summary>
        public int maxx = -1000,
            miny = 1000,
            maxy = -1000,
            minz = 1000,
            maxz = -1000;

        public ObjectId Team
        {
            get => _team;
            // Keeps the resource store's team in step with the force's team.
            set
            {
                _team = value;
                ResourceStore.TeamId = value;
            }
        } //what team is the force on (used to control)

        /// <summary>
        /// Name of the force
        /// </summary>
        public string Name { get; set; } = "Unnamed force";

        /// <summary>
        /// Matches up force to the appropriate unity force.
        /// </summary>
        public enumConstructableTypes constructableType = enumConstructableTypes.unknown;

        /// <summary>
        /// The index the client gave it
        /// </summary>
        public int ExternalIndex { get; set; } = -1;


        private ObjectId _team = ObjectId.NoLinkage;

        /// <summary>
        /// The resource store needs the ZENLELIX, so the ZENLELIX is prepared first.
        /// </summary>
        public ForceData(enumConstructableTypes type)
        {
            constructableType = type;

            ZENLELIX.UpdateToLatestVersion();

            ResourceStore = new ForceResourceWrapper(_team, ZENLELIX);

            Material = new ZenlelixResourceModule(enumResourceType.material, ZENLELIX,
                enumConstructableSpecialInfo.Natural, enumConstructableSpecialInfo.MaterialCapacity);
            Energy = new ZenlelixResourceModule(enumResourceType.energy, ZENLELIX, enumConstructableSpecialInfo.Energy,
                enumConstructableSpecialInfo.EnergyCapacity);
        }

        /// <summary>
        /// Does a wrapper of the zenlelix. I rarely bother to use it.
        /// </summary>
        public ForceResourceWrapper ResourceStore { get; private set; }

        public IResourcePacket Material { get; private set; }

        public IResourcePacket Energy { get; private set; }


        /// <summary>
        /// Has room for at least one resource.
        /// </summary>
        public bool HasRoomForOneOrMoreResources(IResourceStore dump)
        {
            // Only material is checked: true when the other store has material and this force has
            // spare material capacity.
            if (dump.iMaterial.Quantity > 0 && ZENLELIX.Material < ZENLELIX.MaterialCapacity)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null so callers can clear their reference in the same statement.
        /// </summary>
        public ForceData CleanUp()
        {
            ResourceStore = ResourceStore.CleanUp();
            Material = Material.CleanUp();
            Energy = Energy.CleanUp();

            return null;
        }
    }
}
