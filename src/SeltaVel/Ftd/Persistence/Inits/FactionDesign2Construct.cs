/*
 * Builds a construct from a faction design's blueprint, stamping the design id onto the force
 * before the usual blueprint conversion and naming the force after the design rather than the
 * blueprint.
 */
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.FromTheDepths.Game;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class FactionDesign2Construct : Blueprint2Construct
    {
        private readonly WorldSpecificationFactionDesign _design;

        public FactionDesign2Construct(WorldSpecificationFactionDesign design, Blueprint blueprint, SpawnInstructions instruction)
            : base(blueprint, instruction)
        {
            _design = design;
        }

        public override MainConstruct GetConstruct(Force force, bool forceIsNew)
        {
            force.Data.DesignId = _design.Id;
            var theConstructable = base.GetConstruct(force, forceIsNew);
            return theConstructable;
        }

        /// <summary>
        /// A failed checksum only sets a flag and loading continues, while a missing blueprint file
        /// gives null. The faction blueprint cache is readied for the design id and checked first,
        /// and the file is loaded only on a cache miss.
        /// </summary>
        public static FactionDesign2Construct MakeOne(WorldSpecificationFactionDesign FD, SpawnInstructions instructions)
        {
            if (!FD.GetChecksum(false))
                GameProgression.Instance.ChecksumErrorRecordedInThisInstance = true;

            BlueprintFile blueprintFile = FD.GetBlueprintFile(true);
            if (!blueprintFile.Exists)
                return null;

            new FactionBlueprintCache().ReadyTheCache(FD.Id);
            Blueprint blueprint = new FactionBlueprintCache().CheckCache(FD.Id);
            if (blueprint == null)
                blueprint = blueprintFile.Load(true);

            return new FactionDesign2Construct(FD, blueprint, instructions);
        }

        public override string GetNameForForce()
        {
            return _design.Name;
        }
    }
}
